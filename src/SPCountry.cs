/*
 * Adapts the country to a data object meant for the native core: every overridden property, from
 * population counts and climate flags to fort, ape and lab state, reads and writes the field of
 * the same name on mData and keeps no copy of its own. Initialise resets the figures a new game
 * starts from. GameUpdate sums the positive public order effects of the country's local diseases
 * and passes them, with the first world disease's difficulty, to the external public order update.
 * Because the properties only forward, a value set through one is at once visible through mData,
 * and the other way round.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Single player country. Its figures live in mData, which SPDisease hands to the native core with
/// each country update.
/// </summary>
public class SPCountry : Country
{
	/// <summary>
	/// The single store for this country's figures. It is public and can be replaced, and the
	/// properties then read and write the new object. A null here makes every property and
	/// Initialise throw.
	/// </summary>
	public SPCountryData mData;

	public SPCountry()
	{
		// Created here, before anything can read a property, so a fresh country starts with the
		// data object's defaults: zeros, false flags and each enum's zero value.
		this.mData = new SPCountryData();
	}

	public override int countryNumber
	{
		get { return this.mData.countryNumber; }
		set { this.mData.countryNumber = value; }
	}

	public override float closedBorderOpacity
	{
		get { return this.mData.closedBorderOpacity; }
		set { this.mData.closedBorderOpacity = value; }
	}

	/// <summary>
	/// Flag properties like this one pass through the data object's bool property, which stores the
	/// flag as an int: true is written as 1, and any nonzero int read back counts as true.
	/// </summary>
	public override bool airport
	{
		get { return this.mData.airport; }
		set { this.mData.airport = value; }
	}

	public override int startCountryEvoBonus
	{
		get { return this.mData.startCountryEvoBonus; }
		set { this.mData.startCountryEvoBonus = value; }
	}

	/// <summary>
	/// Population figures are longs in mData, so a count above the int range, such as
	/// 8,000,000,000, is held without overflow. No property checks that the healthy, dead and
	/// infected counts add up to the current population.
	/// </summary>
	public override long currentPopulation
	{
		get { return this.mData.currentPopulation; }
		set { this.mData.currentPopulation = value; }
	}

	public override long originalPopulation
	{
		get { return this.mData.originalPopulation; }
		set { this.mData.originalPopulation = value; }
	}

	public override long healthyPopulation
	{
		get { return this.mData.healthyPopulation; }
		set { this.mData.healthyPopulation = value; }
	}

	public override long deadPopulation
	{
		get { return this.mData.deadPopulation; }
		set { this.mData.deadPopulation = value; }
	}

	public override float publicOrder
	{
		get { return this.mData.publicOrder; }
		set { this.mData.publicOrder = value; }
	}

	public override float importance
	{
		get { return this.mData.importance; }
		set { this.mData.importance = value; }
	}

	public override float medicalBudget
	{
		get { return this.mData.medicalBudget; }
		set { this.mData.medicalBudget = value; }
	}

	public override float basePopulationDensity
	{
		get { return this.mData.basePopulationDensity; }
		set { this.mData.basePopulationDensity = value; }
	}

	public override bool isDestroyed
	{
		get { return this.mData.isDestroyed; }
		set { this.mData.isDestroyed = value; }
	}

	public override bool wealthy
	{
		get { return this.mData.wealthy; }
		set { this.mData.wealthy = value; }
	}

	public override bool poverty
	{
		get { return this.mData.poverty; }
		set { this.mData.poverty = value; }
	}

	public override bool urban
	{
		get { return this.mData.urban; }
		set { this.mData.urban = value; }
	}

	public override bool rural
	{
		get { return this.mData.rural; }
		set { this.mData.rural = value; }
	}

	public override bool hot
	{
		get { return this.mData.hot; }
		set { this.mData.hot = value; }
	}

	public override bool cold
	{
		get { return this.mData.cold; }
		set { this.mData.cold = value; }
	}

	public override bool humid
	{
		get { return this.mData.humid; }
		set { this.mData.humid = value; }
	}

	public override bool arid
	{
		get { return this.mData.arid; }
		set { this.mData.arid = value; }
	}

	public override float localHumanCombatStrength
	{
		get { return this.mData.localHumanCombatStrength; }
		set { this.mData.localHumanCombatStrength = value; }
	}

	public override float localHumanCombatStrengthMax
	{
		get { return this.mData.localHumanCombatStrengthMax; }
		set { this.mData.localHumanCombatStrengthMax = value; }
	}

	public override float battleVictoryCount
	{
		get { return this.mData.battleVictoryCount; }
		set { this.mData.battleVictoryCount = value; }
	}

	public override bool fortWasDestroyed
	{
		get { return this.mData.fortWasDestroyed; }
		set { this.mData.fortWasDestroyed = value; }
	}

	public override bool fortPlaneSpawned
	{
		get { return this.mData.fortPlaneSpawned; }
		set { this.mData.fortPlaneSpawned = value; }
	}

	/// <summary>
	/// Enum state such as the fort state is forwarded as is; its field in the data object has the
	/// enum's own type.
	/// </summary>
	public override EFortState fortState
	{
		get { return this.mData.fortState; }
		set { this.mData.fortState = value; }
	}

	public override float govLocalInfectiousness
	{
		get { return this.mData.govLocalInfectiousness; }
		set { this.mData.govLocalInfectiousness = value; }
	}

	public override float govLocalCorpseTransmission
	{
		get { return this.mData.govLocalCorpseTransmission; }
		set { this.mData.govLocalCorpseTransmission = value; }
	}

	public override float govLocalLethality
	{
		get { return this.mData.govLocalLethality; }
		set { this.mData.govLocalLethality = value; }
	}

	public override float govLocalSeverity
	{
		get { return this.mData.govLocalSeverity; }
		set { this.mData.govLocalSeverity = value; }
	}

	public override float govPublicOrder
	{
		get { return this.mData.govPublicOrder; }
		set { this.mData.govPublicOrder = value; }
	}

	public override bool borderStatus
	{
		get { return this.mData.borderStatus; }
		set { this.mData.borderStatus = value; }
	}

	public override bool airportStatus
	{
		get { return this.mData.airportStatus; }
		set { this.mData.airportStatus = value; }
	}

	public override bool portStatus
	{
		get { return this.mData.portStatus; }
		set { this.mData.portStatus = value; }
	}

	public override bool govActionsAllowed
	{
		get { return this.mData.govActionsAllowed; }
		set { this.mData.govActionsAllowed = value; }
	}

	/// <summary>
	/// Percentages are stored exactly as set. No property here clamps them to a range or derives
	/// them from the population counts.
	/// </summary>
	public override float deadPercent
	{
		get { return this.mData.deadPercent; }
		set { this.mData.deadPercent = value; }
	}

	public override float infectedPercent
	{
		get { return this.mData.infectedPercent; }
		set { this.mData.infectedPercent = value; }
	}

	public override float zombiePercent
	{
		get { return this.mData.zombiePercent; }
		set { this.mData.zombiePercent = value; }
	}

	public override float healthyPercent
	{
		get { return this.mData.healthyPercent; }
		set { this.mData.healthyPercent = value; }
	}

	public override bool hasPorts
	{
		get { return this.mData.hasPorts; }
		set { this.mData.hasPorts = value; }
	}

	public override long totalZombie
	{
		get { return this.mData.totalZombie; }
		set { this.mData.totalZombie = value; }
	}

	public override long totalInfected
	{
		get { return this.mData.totalInfected; }
		set { this.mData.totalInfected = value; }
	}

	public override long healthyPopulationSusceptible
	{
		get { return this.mData.healthyPopulationSusceptible; }
		set { this.mData.healthyPopulationSusceptible = value; }
	}

	public override long healthyPopulationImmune
	{
		get { return this.mData.healthyPopulationImmune; }
		set { this.mData.healthyPopulationImmune = value; }
	}

	public override long apeOriginalPopulation
	{
		get { return this.mData.apeOriginalPopulation; }
		set { this.mData.apeOriginalPopulation = value; }
	}

	public override EApeLabState apeLabStatus
	{
		get { return this.mData.apeLabStatus; }
		set { this.mData.apeLabStatus = value; }
	}

	public override EApeColonyState apeColonyStatus
	{
		get { return this.mData.apeColonyStatus; }
		set { this.mData.apeColonyStatus = value; }
	}

	public override int apeNumDestroyedLabs
	{
		get { return this.mData.apeNumDestroyedLabs; }
		set { this.mData.apeNumDestroyedLabs = value; }
	}

	public override int apeNumDestroyedColonies
	{
		get { return this.mData.apeNumDestroyedColonies; }
		set { this.mData.apeNumDestroyedColonies = value; }
	}

	public override bool apeHordeMoving
	{
		get { return this.mData.apeHordeMoving; }
		set { this.mData.apeHordeMoving = value; }
	}

	public override float labDayCount
	{
		get { return this.mData.labDayCount; }
		set { this.mData.labDayCount = value; }
	}

	public override float labCapacity
	{
		get { return this.mData.labCapacity; }
		set { this.mData.labCapacity = value; }
	}

	public override float labDailyResearch
	{
		get { return this.mData.labDailyResearch; }
		set { this.mData.labDailyResearch = value; }
	}

	public override float govLocalApeInfectiousness
	{
		get { return this.mData.govLocalApeInfectiousness; }
		set { this.mData.govLocalApeInfectiousness = value; }
	}

	public override float govLocalApeLethality
	{
		get { return this.mData.govLocalApeLethality; }
		set { this.mData.govLocalApeLethality = value; }
	}

	public override float localDanger
	{
		get { return this.mData.localDanger; }
		set { this.mData.localDanger = value; }
	}

	public override int infectBoostCount
	{
		get { return this.mData.infectBoostCount; }
		set { this.mData.infectBoostCount = value; }
	}

	public override int lethalBoostCount
	{
		get { return this.mData.lethalBoostCount; }
		set { this.mData.lethalBoostCount = value; }
	}

	public override bool doubleInfected
	{
		get { return this.mData.doubleInfected; }
		set { this.mData.doubleInfected = value; }
	}

	public override ECoopLabState coopLabStatus
	{
		get { return this.mData.coopLabStatus; }
		set { this.mData.coopLabStatus = value; }
	}

	public override int coopLabDiseaseId
	{
		get { return this.mData.coopLabDiseaseId; }
		set { this.mData.coopLabDiseaseId = value; }
	}

	public override bool isNuclear
	{
		get { return this.mData.isNuclear; }
		set { this.mData.isNuclear = value; }
	}


	public override void Initialise()
	{
		// The base reset runs first, so whatever the base sets, the assignments below are the
		// values left in place for public order, healthy population and the three travel statuses.
		base.Initialise();

		// Removes every local disease record, so a country starts with no diseases and
		// GameUpdate's sum starts at zero.
		this.localDiseases.Clear();
		// Healthy population starts equal to the original population, so originalPopulation must
		// already be set before Initialise. For example, 50,000,000 original gives 50,000,000
		// healthy, while an unset original of 0 leaves 0 healthy.
		this.mData.healthyPopulation = this.mData.originalPopulation;
		// Public order starts at 1.0, and government actions start allowed.
		this.mData.publicOrder = 1.0f;
		this.mData.govActionsAllowed = true;
		// The chained assignment sets the border, airport and port statuses all to true, each
		// stored as 1 in its int field.
		this.mData.borderStatus = this.mData.airportStatus = this.mData.portStatus = true;
	}

	public override void GameUpdate()
	{
		// Public order falls with the summed effect of every disease here; negative effects count
		// as none.
		float totalLocalDiseasePublicOrder = 0;
		// Every local disease is asked once per update; with none, the sum stays 0.
		for (int i = 0; i < localDiseases.Count; ++i)
		{
			// Worked example: effects of 0.2, -0.1 and 0.05 add as 0.2 + 0 + 0.05 = 0.25.
			totalLocalDiseasePublicOrder += Mathf.Max(0.0f, localDiseases[i].GetPublicOrderEffect());
		}
		// The sum goes out with mData and the difficulty of the first world disease only.
		// diseases[0] must exist, since indexing an empty collection throws before the call is
		// made.
		SPCountryExternal.UpdatePublicOrder(mData, totalLocalDiseasePublicOrder, World.instance.diseases[0].difficultyVariable);
	}
}
