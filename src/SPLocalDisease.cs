/*
 * Backs a local disease with a data object meant for the native core. Every overridden property
 * forwards to the field of the same name on mData, covering the disease and country ids, human and
 * ape population counts, rates and their overrides, cure research, and drone and flask counters.
 * The turn's work is not done here: GameUpdate is empty, and GetPublicOrderEffect asks the
 * external code to compute the effect from mData. SPCountry.GameUpdate then sums those effects
 * across the country's diseases.
 */
using UnityEngine;
using System;

/// <summary>
/// Single player local disease. Its figures live in mData, which SPDisease hands to the native core
/// with each country update.
/// </summary>
public class SPLocalDisease : LocalDisease
{
	/// <summary>
	/// The only store for these figures. Reassigning it redirects every property; with a null here,
	/// every property throws and GetPublicOrderEffect passes null on.
	/// </summary>
	public SPLocalDiseaseData mData;

	public SPLocalDisease() : base()
	{
		// The base constructor runs before this line, so mData is still null while it runs. No
		// property may be read or written until this assignment, after which the data object
		// starts at its defaults.
		mData = new SPLocalDiseaseData();
	}

	/// <summary>
	/// The disease id and country number are stored as given, with no check that they match an
	/// existing disease or country.
	/// </summary>
	public override int diseaseID
	{
		get { return mData.diseaseID; }
		set { mData.diseaseID = value; }
	}

	public override int countryNumber
	{
		get { return mData.countryNumber; }
		set { mData.countryNumber = value; }
	}

	/// <summary>
	/// Counts are longs, so figures past the int range are held without overflow.
	/// </summary>
	public override long killedPopulation
	{
		get { return mData.killedPopulation; }
		set { mData.killedPopulation = value; }
	}

	public override long _controlledInfected
	{
		get { return mData._controlledInfected; }
		set { mData._controlledInfected = value; }
	}

	public override long zombie
	{
		get { return mData.zombie; }
		set { mData.zombie = value; }
	}

	public override long uncontrolledInfected
	{
		get { return mData.uncontrolledInfected; }
		set { mData.uncontrolledInfected = value; }
	}

	/// <summary>
	/// The prev figures are separate fields that change only when set; nothing here copies the
	/// current counts into them.
	/// </summary>
	public override long prevKilled
	{
		get { return mData.prevKilled; }
		set { mData.prevKilled = value; }
	}

	public override long prevInfected
	{
		get { return mData.prevInfected; }
		set { mData.prevInfected = value; }
	}

	public override long prevZombie
	{
		get { return mData.prevZombie; }
		set { mData.prevZombie = value; }
	}

	public override long prevInfectedApes
	{
		get { return mData.prevInfectedApes; }
		set { mData.prevInfectedApes = value; }
	}

	/// <summary>
	/// Priority, bonus priority and their counter are separate floats; none is derived from another
	/// here.
	/// </summary>
	public override float localPriority
	{
		get { return mData.localPriority; }
		set { mData.localPriority = value; }
	}

	public override float localBonusPriority
	{
		get { return mData.localBonusPriority; }
		set { mData.localBonusPriority = value; }
	}

	/// <summary>
	/// Cure research figures are stored as given. The share of research and the local total are not
	/// kept in step by this class.
	/// </summary>
	public override float localCureResearch
	{
		get { return mData.localCureResearch; }
		set { mData.localCureResearch = value; }
	}

	public override float cureResearchAllocation
	{
		get { return mData.cureResearchAllocation; }
		set { mData.cureResearchAllocation = value; }
	}

	public override float localPriorityCounter
	{
		get { return mData.localPriorityCounter; }
		set { mData.localPriorityCounter = value; }
	}

	public override float localInfectiousness
	{
		get { return mData.localInfectiousness; }
		set { mData.localInfectiousness = value; }
	}

	public override float localSeverity
	{
		get { return mData.localSeverity; }
		set { mData.localSeverity = value; }
	}

	public override float localLethality
	{
		get { return mData.localLethality; }
		set { mData.localLethality = value; }
	}

	public override float localCorpseTransmission
	{
		get { return mData.localCorpseTransmission; }
		set { mData.localCorpseTransmission = value; }
	}

	public override float localInfectedPercent
	{
		get { return mData.localInfectedPercent; }
		set { mData.localInfectedPercent = value; }
	}

	public override float deadPercent
	{
		get { return mData.deadPercent; }
		set { mData.deadPercent = value; }
	}

	public override float infectedPercent
	{
		get { return mData.infectedPercent; }
		set { mData.infectedPercent = value; }
	}

	public override float zombiePercent
	{
		get { return mData.zombiePercent; }
		set { mData.zombiePercent = value; }
	}

	/// <summary>
	/// Each override value is its own field beside the value it is named after. The properties
	/// store both and pick neither, so which one is used is decided outside this class.
	/// </summary>
	public override float infectedPopulationOverride
	{
		get { return mData.infectedPopulationOverride; }
		set { mData.infectedPopulationOverride = value; }
	}

	public override float deadPopulationOverride
	{
		get { return mData.deadPopulationOverride; }
		set { mData.deadPopulationOverride = value; }
	}

	public override float maxDeadChangePerTurn
	{
		get { return mData.maxDeadChangePerTurn; }
		set { mData.maxDeadChangePerTurn = value; }
	}

	/// <summary>
	/// Rates like this one are floats stored exactly as set, with no clamping to a range.
	/// </summary>
	public override float H2I
	{
		get { return mData.H2I; }
		set { mData.H2I = value; }
	}

	public override float I2D
	{
		get { return mData.I2D; }
		set { mData.I2D = value; }
	}

	public override float D2Z
	{
		get { return mData.D2Z; }
		set { mData.D2Z = value; }
	}

	public override float I2Z
	{
		get { return mData.I2Z; }
		set { mData.I2Z = value; }
	}

	public override float H2Z
	{
		get { return mData.H2Z; }
		set { mData.H2Z = value; }
	}

	public override float H2D
	{
		get { return mData.H2D; }
		set { mData.H2D = value; }
	}

	public override float Z2D
	{
		get { return mData.Z2D; }
		set { mData.Z2D = value; }
	}

	public override float D2ZOverride
	{
		get { return mData.D2ZOverride; }
		set { mData.D2ZOverride = value; }
	}

	public override float I2ZOverride
	{
		get { return mData.I2ZOverride; }
		set { mData.I2ZOverride = value; }
	}

	public override float H2ZOverride
	{
		get { return mData.H2ZOverride; }
		set { mData.H2ZOverride = value; }
	}

	public override float H2DOverride
	{
		get { return mData.H2DOverride; }
		set { mData.H2DOverride = value; }
	}

	public override float Z2DOverride
	{
		get { return mData.Z2DOverride; }
		set { mData.Z2DOverride = value; }
	}

	public override float cureRollout
	{
		get { return mData.cureRollout; }
		set { mData.cureRollout = value; }
	}

	/// <summary>
	/// This float is separate from the country's int-backed border flag; setting one does not
	/// change the other.
	/// </summary>
	public override float borderStatusValue
	{
		get { return mData.borderStatusValue; }
		set { mData.borderStatusValue = value; }
	}

	/// <summary>
	/// Turn and day counters are ints that change only when set; nothing here increments them.
	/// </summary>
	public override int turnsSinceBluePlane
	{
		get { return mData.turnsSinceBluePlane; }
		set { mData.turnsSinceBluePlane = value; }
	}

	/// <summary>
	/// Bool properties forward to mData's properties of the same name, so the data class decides
	/// how the flag is stored.
	/// </summary>
	public override bool isSuperCureCountry
	{
		get { return mData.isSuperCureCountry; }
		set { mData.isSuperCureCountry = value; }
	}

	public override bool isNexus
	{
		get { return mData.isNexus; }
		set { mData.isNexus = value; }
	}

	public override int zombieInactivityCounter
	{
		get { return mData.zombieInactivityCounter; }
		set { mData.zombieInactivityCounter = value; }
	}

	/// <summary>
	/// Strength and its maximum are separate fields, so nothing here keeps the current value at or
	/// below the maximum.
	/// </summary>
	public override float localZombieCombatStrength
	{
		get { return mData.localZombieCombatStrength; }
		set { mData.localZombieCombatStrength = value; }
	}

	public override float localZombieCombatStrengthMax
	{
		get { return mData.localZombieCombatStrengthMax; }
		set { mData.localZombieCombatStrengthMax = value; }
	}

	public override float localZombieDecayMultiplier
	{
		get { return mData.localZombieDecayMultiplier; }
		set { mData.localZombieDecayMultiplier = value; }
	}

	public override float localZombieDecayOverride
	{
		get { return mData.localZombieDecayOverride; }
		set { mData.localZombieDecayOverride = value; }
	}

	public override float maxDecayChangePerTurn
	{
		get { return mData.maxDecayChangePerTurn; }
		set { mData.maxDecayChangePerTurn = value; }
	}

	/// <summary>
	/// A per-disease population figure, separate from the country's originalPopulation; nothing
	/// here keeps the two equal.
	/// </summary>
	public override long originalPopulation
	{
		get { return mData.originalPopulation; }
		set { mData.originalPopulation = value; }
	}

	public override long uninfectedPopulation
	{
		get { return mData.uninfectedPopulation; }
		set { mData.uninfectedPopulation = value; }
	}

	/// <summary>
	/// Flask values and several ape and drone values are plain ints, not bools, so any integer set
	/// here is kept as is.
	/// </summary>
	public override int flaskBroken
	{
		get { return mData.flaskBroken; }
		set { mData.flaskBroken = value; }
	}

	public override int flaskResearched
	{
		get { return mData.flaskResearched; }
		set { mData.flaskResearched = value; }
	}

	public override int flaskEmpty
	{
		get { return mData.flaskEmpty; }
		set { mData.flaskEmpty = value; }
	}

	public override float I2DAdditional
	{
		get { return mData.I2DAdditional; }
		set { mData.I2DAdditional = value; }
	}

	/// <summary>
	/// Ape counts are longs, while the ape percentages below are floats set on their own, so the
	/// percentages do not follow the counts.
	/// </summary>
	public override long apeHealthyPopulation
	{
		get { return mData.apeHealthyPopulation; }
		set { mData.apeHealthyPopulation = value; }
	}

	public override long apeDeadPopulation
	{
		get { return mData.apeDeadPopulation; }
		set { mData.apeDeadPopulation = value; }
	}

	public override long apeInfectedPopulation
	{
		get { return mData.apeInfectedPopulation; }
		set { mData.apeInfectedPopulation = value; }
	}

	public override float healthyImmunePercent
	{
		get { return mData.healthyImmunePercent; }
		set { mData.healthyImmunePercent = value; }
	}

	public override float healthySusceptiblePercent
	{
		get { return mData.healthySusceptiblePercent; }
		set { mData.healthySusceptiblePercent = value; }
	}

	/// <summary>
	/// This population figure is a float, unlike the long counts, so large values keep only about
	/// seven significant digits: 123,456,789 is held as 123,456,792.
	/// </summary>
	public override float apeTotalAlivePopulation
	{
		get { return mData.apeTotalAlivePopulation; }
		set { mData.apeTotalAlivePopulation = value; }
	}

	public override float apeH2I
	{
		get { return mData.apeH2I; }
		set { mData.apeH2I = value; }
	}

	public override float apeI2D
	{
		get { return mData.apeI2D; }
		set { mData.apeI2D = value; }
	}

	public override float apeH2D
	{
		get { return mData.apeH2D; }
		set { mData.apeH2D = value; }
	}

	public override float apePercCaptivity
	{
		get { return mData.apePercCaptivity; }
		set { mData.apePercCaptivity = value; }
	}

	public override float apeHealthyPercent
	{
		get { return mData.apeHealthyPercent; }
		set { mData.apeHealthyPercent = value; }
	}

	public override float apeInfectedPercent
	{
		get { return mData.apeInfectedPercent; }
		set { mData.apeInfectedPercent = value; }
	}

	public override float apeDeadPercent
	{
		get { return mData.apeDeadPercent; }
		set { mData.apeDeadPercent = value; }
	}

	public override float immuneH2D
	{
		get { return mData.immuneH2D; }
		set { mData.immuneH2D = value; }
	}

	public override float susceptibleH2D
	{
		get { return mData.susceptibleH2D; }
		set { mData.susceptibleH2D = value; }
	}

	public override float apePriorityLevelLocal
	{
		get { return mData.apePriorityLevelLocal; }
		set { mData.apePriorityLevelLocal = value; }
	}

	public override float apePriorityLevelLocalRaw
	{
		get { return mData.apePriorityLevelLocalRaw; }
		set { mData.apePriorityLevelLocalRaw = value; }
	}

	public override float apeActivityLevel
	{
		get { return mData.apeActivityLevel; }
		set { mData.apeActivityLevel = value; }
	}

	public override int apeStatusRampage
	{
		get { return mData.apeStatusRampage; }
		set { mData.apeStatusRampage = value; }
	}

	public override int daysSinceLocalDrone
	{
		get { return mData.daysSinceLocalDrone; }
		set { mData.daysSinceLocalDrone = value; }
	}

	public override int apeHiddenCounter
	{
		get { return mData.apeHiddenCounter; }
		set { mData.apeHiddenCounter = value; }
	}

	public override int apeRampageCounter
	{
		get { return mData.apeRampageCounter; }
		set { mData.apeRampageCounter = value; }
	}

	/// <summary>
	/// A done marker held as an int; any integer is accepted.
	/// </summary>
	public override int apeFirstInfectionEffectDone
	{
		get { return mData.apeFirstInfectionEffectDone; }
		set { mData.apeFirstInfectionEffectDone = value; }
	}

	public override float apeSuitability
	{
		get { return mData.apeSuitability; }
		set { mData.apeSuitability = value; }
	}

	public override int masterLabFlag
	{
		get { return mData.masterLabFlag; }
		set { mData.masterLabFlag = value; }
	}

	public override int apeRampageMission
	{
		get { return mData.apeRampageMission; }
		set { mData.apeRampageMission = value; }
	}

	public override float localApeInfectiousness
	{
		get { return mData.localApeInfectiousness; }
		set { mData.localApeInfectiousness = value; }
	}

	public override float localApeLethality
	{
		get { return mData.localApeLethality; }
		set { mData.localApeLethality = value; }
	}

	public override float apePopMod
	{
		get { return mData.apePopMod; }
		set { mData.apePopMod = value; }
	}

	public override float apeInfectionRate
	{
		get { return mData.apeInfectionRate; }
		set { mData.apeInfectionRate = value; }
	}

	public override float humanStrength
	{
		get { return mData.humanStrength; }
		set { mData.humanStrength = value; }
	}

	public override float localApeStrength
	{
		get { return mData.localApeStrength; }
		set { mData.localApeStrength = value; }
	}

	public override float apeActivityImpact
	{
		get { return mData.apeActivityImpact; }
		set { mData.apeActivityImpact = value; }
	}

	public override int apeColonyBubbleCounter
	{
		get { return mData.apeColonyBubbleCounter; }
		set { mData.apeColonyBubbleCounter = value; }
	}

	public override int droneAttackSuccessFlag
	{
		get { return mData.droneAttackSuccessFlag; }
		set { mData.droneAttackSuccessFlag = value; }
	}

	public override float localDroneCounter
	{
		get { return mData.localDroneCounter; }
		set { mData.localDroneCounter = value; }
	}

	/// <summary>
	/// The turn's local update runs in the native core, called by SPDisease for every country.
	/// </summary>
	public override void GameUpdate()
	{
	}

	/// <summary>
	/// Returns whatever the external call computes, negative values included. SPCountry.GameUpdate
	/// treats a negative result as 0, so an effect of -0.3 adds nothing to the country's sum, while
	/// 0.4 adds 0.4.
	/// </summary>
	public override float GetPublicOrderEffect()
	{
		// The call receives this record's data object, so the result reflects the figures mData
		// holds at the moment of the call.
		return SPCountryExternal.GetPublicOrderEffect(mData);
	}
}
