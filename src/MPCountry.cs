/*
 * Keeps a versus-mode country's figures in a single native-readable record and applies the
 * per-disease effects the native core triggers. Every property override reads or writes a field of
 * mData, so the record is the only copy of the country's state, and values the native side writes
 * into it appear on the next property read. Initialise resets the record for a new game.
 * GameUpdate sums the local diseases' public order effects and hands them to the native public
 * order update. The transfer and Country* methods move population between healthy, infected and
 * dead through TransferPopulation, or change the local diseases' research and attack figures.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Versus multiplayer country. Its figures live in mData, the record handed to the native
/// MPLocalDiseaseExternal calls; the native core calls back into the Country* methods through
/// MPPluginManager.
/// </summary>
public class MPCountry : Country
{
	/// <summary>
	/// Public and replaceable: assigning a new record makes every property below read and write
	/// that record instead.
	/// </summary>
	public MPCountryData mData;

	/// <summary>
	/// NonSerialized, so serializers that honour the attribute skip the list; each new instance
	/// starts with an empty one.
	/// </summary>
	[NonSerialized]
	public List<GemEffect> activeGemEffects = new List<GemEffect>();

	public MPCountry()
	{
		// Created here so the property overrides have a record to forward to once construction
		// finishes.
		this.mData = new MPCountryData();
	}

	/// <summary>
	/// Each override below forwards straight to the matching mData field, with no cached copy kept
	/// in this class.
	/// </summary>
	public override int countryNumber
	{
		get { return this.mData.countryNumber; }
		set { this.mData.countryNumber = value; }
	}

	/// <summary>
	/// Float overrides narrow the record's double on read and widen on write. A float set here
	/// reads back unchanged, but precision the native side writes beyond float is dropped on read.
	/// </summary>
	public override float closedBorderOpacity
	{
		get { return (float)this.mData.closedBorderOpacity; }
		set { this.mData.closedBorderOpacity = value; }
	}

	/// <summary>
	/// Bool overrides go through MPCountryData's int-backed flag properties, so any non-zero stored
	/// value reads as true.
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
		get { return (float)this.mData.publicOrder; }
		set { this.mData.publicOrder = value; }
	}

	public override float importance
	{
		get { return (float)this.mData.importance; }
		set { this.mData.importance = value; }
	}

	public override float medicalBudget
	{
		get { return (float)this.mData.medicalBudget; }
		set { this.mData.medicalBudget = value; }
	}

	public override float basePopulationDensity
	{
		get { return (float)this.mData.basePopulationDensity; }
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
		get { return (float)this.mData.localHumanCombatStrength; }
		set { this.mData.localHumanCombatStrength = value; }
	}

	public override float localHumanCombatStrengthMax
	{
		get { return (float)this.mData.localHumanCombatStrengthMax; }
		set { this.mData.localHumanCombatStrengthMax = value; }
	}

	public override float battleVictoryCount
	{
		get { return (float)this.mData.battleVictoryCount; }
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

	public override EFortState fortState
	{
		get { return this.mData.fortState; }
		set { this.mData.fortState = value; }
	}

	public override float govLocalInfectiousness
	{
		get { return (float)this.mData.govLocalInfectiousness; }
		set { this.mData.govLocalInfectiousness = value; }
	}

	public override float govLocalCorpseTransmission
	{
		get { return (float)this.mData.govLocalCorpseTransmission; }
		set { this.mData.govLocalCorpseTransmission = value; }
	}

	public override float govLocalLethality
	{
		get { return (float)this.mData.govLocalLethality; }
		set { this.mData.govLocalLethality = value; }
	}

	public override float govLocalSeverity
	{
		get { return (float)this.mData.govLocalSeverity; }
		set { this.mData.govLocalSeverity = value; }
	}

	public override float govPublicOrder
	{
		get { return (float)this.mData.govPublicOrder; }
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

	public override float deadPercent
	{
		get { return (float)this.mData.deadPercent; }
		set { this.mData.deadPercent = value; }
	}

	public override float infectedPercent
	{
		get { return (float)this.mData.infectedPercent; }
		set { this.mData.infectedPercent = value; }
	}

	public override float zombiePercent
	{
		get { return (float)this.mData.zombiePercent; }
		set { this.mData.zombiePercent = value; }
	}

	public override float healthyPercent
	{
		get { return (float)this.mData.healthyPercent; }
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
		get { return (float)this.mData.labDayCount; }
		set { this.mData.labDayCount = value; }
	}

	public override float labCapacity
	{
		get { return (float)this.mData.labCapacity; }
		set { this.mData.labCapacity = value; }
	}

	public override float labDailyResearch
	{
		get { return (float)this.mData.labDailyResearch; }
		set { this.mData.labDailyResearch = value; }
	}

	public override float govLocalApeInfectiousness
	{
		get { return (float)this.mData.govLocalApeInfectiousness; }
		set { this.mData.govLocalApeInfectiousness = value; }
	}

	public override float govLocalApeLethality
	{
		get { return (float)this.mData.govLocalApeLethality; }
		set { this.mData.govLocalApeLethality = value; }
	}

	public override float localDanger
	{
		get { return (float)this.mData.localDanger; }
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


	/// <summary>
	/// Duplicates are allowed: an effect added twice stays in the list until it is removed twice.
	/// </summary>
	public void AddGem(GemEffect effect)
	{
		this.activeGemEffects.Add(effect);
	}

	public void RemoveGem(GemEffect effect)
	{
		// List.Remove drops only the first matching entry and does nothing when the effect is
		// absent.
		this.activeGemEffects.Remove(effect);
	}

	public override void Initialise()
	{
		// Runs first so that the resets below are the values left in place after base
		// initialisation.
		base.Initialise();

		this.localDiseases.Clear();
		// Everyone starts healthy: with originalPopulation 50,000,000, healthyPopulation is also
		// set to 50,000,000 in the record.
		this.mData.healthyPopulation = this.mData.originalPopulation;
		this.mData.publicOrder = 1.0f;
		this.mData.govActionsAllowed = true;
		this.mData.borderStatus = this.mData.airportStatus = this.mData.portStatus = true;
	}

	public override void GameUpdate()
	{
		double totalLocalDiseasePublicOrder = 0;
		for (int i = 0; i < localDiseases.Count; ++i)
		{
			// Negative public order effects are clamped to zero before summing, so a disease can
			// only add to the total. Effects of 0.3, -0.2 and 0.1 sum to 0.4.
			totalLocalDiseasePublicOrder += ModelUtils.Max(0.0, (double)localDiseases[i].GetPublicOrderEffect());
		}
		// The native update receives the record itself and takes its difficulty from the first
		// disease in the world's list, so that list must hold at least one disease when this runs.
		MPCountryExternal.UpdatePublicOrder(mData, totalLocalDiseasePublicOrder, World.instance.diseases[0].difficultyVariable);
	}

	/// <summary>
	/// Seeds infection from arriving travellers; returns what could not be infected.
	/// </summary>
	public double TransferInfected(double number, Disease acting)
	{
		// If 100 arrive and TransferPopulation reports 70 moved from healthy to infected, 30 is
		// returned to the caller.
		return number - TransferPopulation(number, EPopulationType.HEALTHY, acting, EPopulationType.INFECTED);
	}

	/// <summary>
	/// Kills among the acting disease's infected, as the native core reports them.
	/// </summary>
	public void CountryLethalAttack(double killed, Disease acting)
	{
		// Zero, negative and NaN counts are skipped, since a comparison with NaN is false.
		if (killed > 0)
		{
			TransferPopulation(killed, EPopulationType.INFECTED, acting, EPopulationType.DEAD);
		}
	}

	public void CountryImmuneShock(Disease acting)
	{
		// The cast assumes the local record for acting is an MPLocalDisease; any other type throws
		// InvalidCastException.
		MPLocalDisease localActing = (MPLocalDisease)GetLocalDisease(acting);

		// Deaths grow with the cube of the counter, as in co-op.
		float deaths = 10.0f * Mathf.Pow(localActing.immuneShockCounter, 3.0f) * 0.25f * Mathf.Max(1, Mathf.Pow(acting.globalLethalityMax, 2.0f)) * ModelUtils.FloatRand(0.9f, 1.1f);
		// Worked example: a counter of 2 and globalLethalityMax of 3 give 10 × 8 × 0.25 × 9 = 180,
		// scaled by 0.9–1.1 to 162–198 deaths. With globalLethalityMax 0.5, the square 0.25 is
		// lifted to 1, giving 18–22. A counter of 0 gives 0, and nothing moves.
		if (deaths > 0)
		{
			TransferPopulation(deaths, EPopulationType.INFECTED, acting, EPopulationType.DEAD);
		}
	}

	/// <summary>
	/// Every call stacks +0.1 research allocation on every disease, and +1 non-control attack on
	/// the others. BenignMimicEnd only undoes the attack part.
	/// </summary>
	public void BenignMimic(MPLocalDisease actingLD)
	{
		for (int ii = 0; ii < this.localDiseases.Count; ++ii)
		{
			// The acting disease gets the +0.1 as well, because this line sits outside the
			// identity check; three calls add 0.3 to every allocation.
			this.localDiseases[ii].cureResearchAllocation += 0.1f;
			// Reference comparison: with diseases A, B and C and A acting, B and C each gain one
			// attack and A gains none.
			if (this.localDiseases[ii] != actingLD)
			{
				((MPLocalDisease)this.localDiseases[ii]).LocalNonControlInfectAttack += 1;
			}
		}
	}

	public void BenignMimicEnd(MPLocalDisease actingLD)
	{
		// Only the attack counts are lowered, one per call, so the research allocation added by
		// BenignMimic stays. Attacks return to their earlier level only when End is called once
		// for each BenignMimic call with the same actingLD.
		for (int ii = 0; ii < this.localDiseases.Count; ++ii)
		{
			if (this.localDiseases[ii] != actingLD)
			{
				((MPLocalDisease)this.localDiseases[ii]).LocalNonControlInfectAttack -= 1;
			}
		}
	}

	public void CountryBenignMimic(MPDisease acting)
	{
		MPLocalDisease localActing = (MPLocalDisease)GetLocalDisease(acting);

		// A disease with an active mimic gets its local cure research reset; otherwise a rival's
		// mimic here speeds this disease's cure research.
		if (localActing.benignMimicCounter > 0)
		{
			// The reset happens whenever the acting disease's own counter is positive, and the
			// rival bonus below is then not applied in the same call.
			localActing.localCureResearch = 0;
		}
		else if (deadPercent < 1.0f)
		{
			// The rival bonus is tried only while deadPercent is below 1; at 1 or above, the call
			// changes nothing unless the acting disease's own counter is positive.
			for (int i = 0; i < localDiseases.Count; i++)
			{
				MPLocalDisease ld = (MPLocalDisease)localDiseases[i];
				// The first rival with a positive counter gives the bonus and the break ends the
				// loop, so several mimicking rivals still add only one bonus per call.
				if (localActing != ld && ld.benignMimicCounter > 0)
				{
					// This ratio can be negative when the acting disease's uncontrolled count
					// exceeds the rival's controlled count; the floor on the next line lifts it to
					// 0.1.
					float ratioInfected = ((float)(ld.controlledInfected - localActing.uncontrolledInfected) / (float)originalPopulation);
					// Example: medicalBudget 2, a random factor of 5, 5,000 controlled, 1,000
					// uncontrolled and a population of 100,000 give a ratio of 0.04, lifted to
					// 0.1. With govPublicOrder 0.5, the gain is 2 × 5 × 0.1 × 0.5 = 0.5.
					localActing.localCureResearch += medicalBudget * ModelUtils.FloatRand(4.5f, 6.0f) * Mathf.Max(ratioInfected, 0.1f) * Mathf.Max(govPublicOrder, 0.2f);
					break;
				}
			}
		}
	}
}
