/*
 * Keeps one disease's state within one country and advances it once per game tick. Nearly every
 * property reads and writes a single CoopLocalDiseaseData block, mData, and the
 * CoopLocalDiseaseExternal routines receive that block alongside the country's and the disease's
 * own data blocks. GameUpdate first refreshes derived flags and resets the gem bonuses, then runs
 * LocalDiseaseUpdate. After that it tries land transfer from infected neighbours, may launch a
 * cure airplane and runs LocalDiseaseUpdateSecond. Last, it settles the first-infection flags and
 * ticks the timed effects. Those effects are started by ImmuneShock, UnscheduledFlight,
 * BenignMimic, InfectBoost and LethalBoost; GameUpdate counts them down, and the mimic and boost
 * end methods report back to the CoopCountry.
 */
using UnityEngine;
using System;

/// <summary>
/// Subclass of LocalDisease whose overrides move base state into mData; the private helpers
/// mpDisease and mpCountry assume the base disease and country are the Coop subclasses.
/// </summary>
public class CoopLocalDisease : LocalDisease
{
	public bool isVisible;
	
	/// <summary>
	/// Backing store for every override and for the new gem, counter and disease-specific
	/// properties; GameUpdate hands this same field to the CoopLocalDiseaseExternal routines each
	/// tick.
	/// </summary>
	public CoopLocalDiseaseData mData;
	
	public double dominationCounter;

	/// <summary>
	/// GameUpdate sets this only when no other local disease in the same country already has it
	/// set, so the first disease to gain an infected there claims it.
	/// </summary>
	public bool isFirstInfected;
	/// <summary>
	/// Same rule as isFirstInfected, but for the first disease whose infected plus the country's
	/// dead reach the country's original population.
	/// </summary>
	public bool isFirstFullInfected;
	/// <summary>
	/// Latches the first time the full-infection test passes, so that test runs at most once even
	/// when this disease loses the race for isFirstFullInfected.
	/// </summary>
	public bool checkedFirstFullInfection;
	
	private int nexusBonusTick = -1;
	
	/// <summary>
	/// mData is created in the body, after base() has run, so any override reached during the base
	/// constructor would find mData still null; everything else here relies on mData being set.
	/// </summary>
	public CoopLocalDisease() : base()
	{
		mData = new CoopLocalDiseaseData();
		// Multiplier-style values start at 1.0 so they are neutral until changed;
		// apeColonyBubbleCounter starts at 65500 rather than the data block's own default.
		mData.borderStatusValue = 1.0;
		mData.localZombieDecayMultiplier = 1.0;
		mData.apeColonyBubbleCounter = 65500;

		dominationCounter = 0.0;
		
		// These six modifiers are auto-properties on the object itself, not in mData, so the
		// external routines that take mData never receive them; multipliers start at 1 and the
		// attack and defence terms at 0.
		NonControlInfectMod = 1.0f;
		LocalNonControlInfectAttack = 0.0f;
		ControlInfectDefence = 0.0f;
		NonControlLethalMod = 1.0f;
		NonControlLethalAttack = 0.0f;
		ControlLethalDefence = 0.0f;
	}

		/// <summary>
		/// Overrides from here on redirect base LocalDisease state into mData, so a read returns
		/// whatever was last stored there, whether by a C# caller or by an external routine given
		/// mData.
		/// </summary>
		public override int countryNumber
	{
		get
		{
			return mData.countryNumber;
		}
		set
		{
			mData.countryNumber = value;
		}
	}
	public override int diseaseID
	{
		get
		{
			return mData.diseaseID;
		}
		set
		{
			mData.diseaseID = value;
		}
	}
	public override long killedPopulation
	{
		get
		{
			return mData.killedPopulation;
		}
		set
		{
			mData.killedPopulation = value;
		}
	}
	/// <summary>
	/// A negative count is logged as an error but still stored; the setter does not clamp, so the
	/// value is kept as given.
	/// </summary>
	public override long _controlledInfected
	{
		get
		{
			return mData._controlledInfected;
		}
		set
		{
			if (value < 0)
			{
				Debug.LogError("Negative controlled infected!");
			}
			mData._controlledInfected = value;
		}
	}
	public override long zombie
	{
		get
		{
			return mData.zombie;
		}
		set
		{
			mData.zombie = value;
		}
	}
	/// <summary>
	/// Same handling as _controlledInfected: a negative value is reported and kept.
	/// </summary>
	public override long uncontrolledInfected
	{
		get
		{
			return mData.uncontrolledInfected;
		}
		set
		{
			if (value < 0)
			{
				Debug.LogError("Negative uncontrolled infected!");
			}
			mData.uncontrolledInfected = value;
		}
	}
	
	public float NonControlInfectMod
	{
		get;
		set;
	}
	public float LocalNonControlInfectAttack
	{
		get;
		set;
	}
	public float ControlInfectDefence
	{
		get;
		set;
	}
	public float NonControlLethalMod
	{
		get;
		set;
	}
	public float NonControlLethalAttack
	{
		get;
		set;
	}
	public float ControlLethalDefence
	{
		get;
		set;
	}
	public override long prevKilled
	{
		get
		{
			return mData.prevKilled;
		}
		set
		{
			mData.prevKilled = value;
		}
	}
	public override long prevInfected
	{
		get
		{
			return mData.prevInfected;
		}
		set
		{
			mData.prevInfected = value;
		}
	}
	public override long prevZombie
	{
		get
		{
			return mData.prevZombie;
		}
		set
		{
			mData.prevZombie = value;
		}
	}
	public override long prevInfectedApes
	{
		get
		{
			return mData.prevInfectedApes;
		}
		set
		{
			mData.prevInfectedApes = value;
		}
	}
	/// <summary>
	/// Float overrides narrow the stored double on read and widen on write, so a value set through
	/// the property carries only float precision, while one written straight into mData keeps full
	/// double precision.
	/// </summary>
	public override float localPriority
	{
		get
		{
			return (float)mData.localPriority;
		}
		set
		{
			mData.localPriority = value;
		}
	}
	public override float localBonusPriority
	{
		get
		{
			return (float)mData.localBonusPriority;
		}
		set
		{
			mData.localBonusPriority = value;
		}
	}
	public override float localCureResearch
	{
		get
		{
			return (float)mData.localCureResearch;
		}
		set
		{
			mData.localCureResearch = value;
		}
	}
	public override float cureResearchAllocation
	{
		get
		{
			return (float)mData.cureResearchAllocation;
		}
		set
		{
			mData.cureResearchAllocation = value;
		}
	}
	public override float localPriorityCounter
	{
		get
		{
			return (float)mData.localPriorityCounter;
		}
		set
		{
			mData.localPriorityCounter = value;
		}
	}
	public override float localInfectiousness
	{
		get
		{
			return (float)mData.localInfectiousness;
		}
		set
		{
			mData.localInfectiousness = value;
		}
	}
	public override float localSeverity
	{
		get
		{
			return (float)mData.localSeverity;
		}
		set
		{
			mData.localSeverity = value;
		}
	}
	public override float localLethality
	{
		get
		{
			return (float)mData.localLethality;
		}
		set
		{
			mData.localLethality = value;
		}
	}
	public override float localCorpseTransmission
	{
		get
		{
			return (float)mData.localCorpseTransmission;
		}
		set
		{
			mData.localCorpseTransmission = value;
		}
	}
	public override float localInfectedPercent
	{
		get
		{
			return (float)mData.localInfectedPercent;
		}
		set
		{
			mData.localInfectedPercent = value;
		}
	}
	public override float deadPercent
	{
		get
		{
			return (float)mData.deadPercent;
		}
		set
		{
			mData.deadPercent = value;
		}
	}
	public override float infectedPercent
	{
		get
		{
			return (float)mData.infectedPercent;
		}
		set
		{
			mData.infectedPercent = value;
		}
	}
	public override float zombiePercent
	{
		get
		{
			return (float)mData.zombiePercent;
		}
		set
		{
			mData.zombiePercent = value;
		}
	}
	public override float infectedPopulationOverride
	{
		get
		{
			return (float)mData.infectedPopulationOverride;
		}
		set
		{
			mData.infectedPopulationOverride = value;
		}
	}
	public override float deadPopulationOverride
	{
		get
		{
			return (float)mData.deadPopulationOverride;
		}
		set
		{
			mData.deadPopulationOverride = value;
		}
	}
	public override float maxDeadChangePerTurn
	{
		get
		{
			return (float)mData.maxDeadChangePerTurn;
		}
		set
		{
			mData.maxDeadChangePerTurn = value;
		}
	}
	public override float H2I
	{
		get
		{
			return (float)mData.H2I;
		}
		set
		{
			mData.H2I = value;
		}
	}
	public override float I2D
	{
		get
		{
			return (float)mData.I2D;
		}
		set
		{
			mData.I2D = value;
		}
	}
	public override float D2Z
	{
		get
		{
			return (float)mData.D2Z;
		}
		set
		{
			mData.D2Z = value;
		}
	}
	public override float I2Z
	{
		get
		{
			return (float)mData.I2Z;
		}
		set
		{
			mData.I2Z = value;
		}
	}
	public override float H2Z
	{
		get
		{
			return (float)mData.H2Z;
		}
		set
		{
			mData.H2Z = value;
		}
	}
	public override float H2D
	{
		get
		{
			return (float)mData.H2D;
		}
		set
		{
			mData.H2D = value;
		}
	}
	public override float Z2D
	{
		get
		{
			return (float)mData.Z2D;
		}
		set
		{
			mData.Z2D = value;
		}
	}
	/// <summary>
	/// Each Override property forwards to its own mData field, separate from the rate of the same
	/// name above; nothing in this class links an Override to its rate.
	/// </summary>
	public override float D2ZOverride
	{
		get
		{
			return (float)mData.D2ZOverride;
		}
		set
		{
			mData.D2ZOverride = value;
		}
	}
	public override float I2ZOverride
	{
		get
		{
			return (float)mData.I2ZOverride;
		}
		set
		{
			mData.I2ZOverride = value;
		}
	}
	public override float H2ZOverride
	{
		get
		{
			return (float)mData.H2ZOverride;
		}
		set
		{
			mData.H2ZOverride = value;
		}
	}
	public override float H2DOverride
	{
		get
		{
			return (float)mData.H2DOverride;
		}
		set
		{
			mData.H2DOverride = value;
		}
	}
	public override float Z2DOverride
	{
		get
		{
			return (float)mData.Z2DOverride;
		}
		set
		{
			mData.Z2DOverride = value;
		}
	}
	public override float cureRollout
	{
		get
		{
			return (float)mData.cureRollout;
		}
		set
		{
			mData.cureRollout = value;
		}
	}
	/// <summary>
	/// Starts at 1.0 from the constructor.
	/// </summary>
	public override float borderStatusValue
	{
		get
		{
			return (float)mData.borderStatusValue;
		}
		set
		{
			mData.borderStatusValue = value;
		}
	}
	public override int turnsSinceBluePlane
	{
		get
		{
			return mData.turnsSinceBluePlane;
		}
		set
		{
			mData.turnsSinceBluePlane = value;
		}
	}
	/// <summary>
	/// Rewritten at the start of every GameUpdate from disease.superCureCountry, so a value set
	/// between ticks lasts only until the next update.
	/// </summary>
	public override bool isSuperCureCountry
	{
		get
		{
			return mData.isSuperCureCountry;
		}
		set
		{
			mData.isSuperCureCountry = value;
		}
	}
	/// <summary>
	/// Rewritten each GameUpdate from disease.nexus, like isSuperCureCountry.
	/// </summary>
	public override bool isNexus
	{
		get
		{
			return mData.isNexus;
		}
		set
		{
			mData.isNexus = value;
		}
	}
	public override int zombieInactivityCounter
	{
		get
		{
			return mData.zombieInactivityCounter;
		}
		set
		{
			mData.zombieInactivityCounter = value;
		}
	}
	public override float localZombieCombatStrength
	{
		get
		{
			return (float)mData.localZombieCombatStrength;
		}
		set
		{
			mData.localZombieCombatStrength = value;
		}
	}
	public override float localZombieCombatStrengthMax
	{
		get
		{
			return (float)mData.localZombieCombatStrengthMax;
		}
		set
		{
			mData.localZombieCombatStrengthMax = value;
		}
	}
	/// <summary>
	/// Starts at 1.0 from the constructor.
	/// </summary>
	public override float localZombieDecayMultiplier
	{
		get
		{
			return (float)mData.localZombieDecayMultiplier;
		}
		set
		{
			mData.localZombieDecayMultiplier = value;
		}
	}
	public override float localZombieDecayOverride
	{
		get
		{
			return (float)mData.localZombieDecayOverride;
		}
		set
		{
			mData.localZombieDecayOverride = value;
		}
	}
	public override float maxDecayChangePerTurn
	{
		get
		{
			return (float)mData.maxDecayChangePerTurn;
		}
		set
		{
			mData.maxDecayChangePerTurn = value;
		}
	}
	/// <summary>
	/// This is the local disease's own copy; the full-infection test in GameUpdate uses
	/// country.originalPopulation instead.
	/// </summary>
	public override long originalPopulation
	{
		get
		{
			return mData.originalPopulation;
		}
		set
		{
			mData.originalPopulation = value;
		}
	}
	public override long uninfectedPopulation
	{
		get
		{
			return mData.uninfectedPopulation;
		}
		set
		{
			mData.uninfectedPopulation = value;
		}
	}
	public override int flaskBroken
	{
		get
		{
			return mData.flaskBroken;
		}
		set
		{
			mData.flaskBroken = value;
		}
	}
	public override int flaskResearched
	{
		get
		{
			return mData.flaskResearched;
		}
		set
		{
			mData.flaskResearched = value;
		}
	}
	public override int flaskEmpty
	{
		get
		{
			return mData.flaskEmpty;
		}
		set
		{
			mData.flaskEmpty = value;
		}
	}
	public override float I2DAdditional
	{
		get
		{
			return (float)mData.I2DAdditional;
		}
		set
		{
			mData.I2DAdditional = value;
		}
	}
	public override long apeHealthyPopulation
	{
		get
		{
			return mData.apeHealthyPopulation;
		}
		set
		{
			mData.apeHealthyPopulation = value;
		}
	}
	public override long apeDeadPopulation
	{
		get
		{
			return mData.apeDeadPopulation;
		}
		set
		{
			mData.apeDeadPopulation = value;
		}
	}
	public override long apeInfectedPopulation
	{
		get
		{
			return mData.apeInfectedPopulation;
		}
		set
		{
			mData.apeInfectedPopulation = value;
		}
	}
	public override float healthyImmunePercent
	{
		get
		{
			return (float)mData.healthyImmunePercent;
		}
		set
		{
			mData.healthyImmunePercent = value;
		}
	}
	public override float healthySusceptiblePercent
	{
		get
		{
			return (float)mData.healthySusceptiblePercent;
		}
		set
		{
			mData.healthySusceptiblePercent = value;
		}
	}
	public override float apeTotalAlivePopulation
	{
		get
		{
			return (float)mData.apeTotalAlivePopulation;
		}
		set
		{
			mData.apeTotalAlivePopulation = value;
		}
	}
	public override float apeH2I
	{
		get
		{
			return (float)mData.apeH2I;
		}
		set
		{
			mData.apeH2I = value;
		}
	}
	public override float apeI2D
	{
		get
		{
			return (float)mData.apeI2D;
		}
		set
		{
			mData.apeI2D = value;
		}
	}
	public override float apeH2D
	{
		get
		{
			return (float)mData.apeH2D;
		}
		set
		{
			mData.apeH2D = value;
		}
	}
	public override float apePercCaptivity
	{
		get
		{
			return (float)mData.apePercCaptivity;
		}
		set
		{
			mData.apePercCaptivity = value;
		}
	}
	public override float apeHealthyPercent
	{
		get
		{
			return (float)mData.apeHealthyPercent;
		}
		set
		{
			mData.apeHealthyPercent = value;
		}
	}
	public override float apeInfectedPercent
	{
		get
		{
			return (float)mData.apeInfectedPercent;
		}
		set
		{
			mData.apeInfectedPercent = value;
		}
	}
	public override float apeDeadPercent
	{
		get
		{
			return (float)mData.apeDeadPercent;
		}
		set
		{
			mData.apeDeadPercent = value;
		}
	}
	public override float immuneH2D
	{
		get
		{
			return (float)mData.immuneH2D;
		}
		set
		{
			mData.immuneH2D = value;
		}
	}
	public override float susceptibleH2D
	{
		get
		{
			return (float)mData.susceptibleH2D;
		}
		set
		{
			mData.susceptibleH2D = value;
		}
	}
	public override float apePriorityLevelLocal
	{
		get
		{
			return (float)mData.apePriorityLevelLocal;
		}
		set
		{
			mData.apePriorityLevelLocal = value;
		}
	}
	public override float apePriorityLevelLocalRaw
	{
		get
		{
			return (float)mData.apePriorityLevelLocalRaw;
		}
		set
		{
			mData.apePriorityLevelLocalRaw = value;
		}
	}
	public override float apeActivityLevel
	{
		get
		{
			return (float)mData.apeActivityLevel;
		}
		set
		{
			mData.apeActivityLevel = value;
		}
	}
	public override int apeStatusRampage
	{
		get
		{
			return mData.apeStatusRampage;
		}
		set
		{
			mData.apeStatusRampage = value;
		}
	}
	public override int daysSinceLocalDrone
	{
		get
		{
			return mData.daysSinceLocalDrone;
		}
		set
		{
			mData.daysSinceLocalDrone = value;
		}
	}
	public override int apeHiddenCounter
	{
		get
		{
			return mData.apeHiddenCounter;
		}
		set
		{
			mData.apeHiddenCounter = value;
		}
	}
	public override int apeRampageCounter
	{
		get
		{
			return mData.apeRampageCounter;
		}
		set
		{
			mData.apeRampageCounter = value;
		}
	}
	public override int apeFirstInfectionEffectDone
	{
		get
		{
			return mData.apeFirstInfectionEffectDone;
		}
		set
		{
			mData.apeFirstInfectionEffectDone = value;
		}
	}
	public override float apeSuitability
	{
		get
		{
			return (float)mData.apeSuitability;
		}
		set
		{
			mData.apeSuitability = value;
		}
	}
	public override int masterLabFlag
	{
		get
		{
			return mData.masterLabFlag;
		}
		set
		{
			mData.masterLabFlag = value;
		}
	}
	public override int apeRampageMission
	{
		get
		{
			return mData.apeRampageMission;
		}
		set
		{
			mData.apeRampageMission = value;
		}
	}
	public override float localApeInfectiousness
	{
		get
		{
			return (float)mData.localApeInfectiousness;
		}
		set
		{
			mData.localApeInfectiousness = value;
		}
	}
	public override float localApeLethality
	{
		get
		{
			return (float)mData.localApeLethality;
		}
		set
		{
			mData.localApeLethality = value;
		}
	}
	public override float apePopMod
	{
		get
		{
			return (float)mData.apePopMod;
		}
		set
		{
			mData.apePopMod = value;
		}
	}
	public override float apeInfectionRate
	{
		get
		{
			return (float)mData.apeInfectionRate;
		}
		set
		{
			mData.apeInfectionRate = value;
		}
	}
	public override float humanStrength
	{
		get
		{
			return (float)mData.humanStrength;
		}
		set
		{
			mData.humanStrength = value;
		}
	}
	public override float localApeStrength
	{
		get
		{
			return (float)mData.localApeStrength;
		}
		set
		{
			mData.localApeStrength = value;
		}
	}
	public override float apeActivityImpact
	{
		get
		{
			return (float)mData.apeActivityImpact;
		}
		set
		{
			mData.apeActivityImpact = value;
		}
	}
	/// <summary>
	/// Starts at 65500 from the constructor.
	/// </summary>
	public override int apeColonyBubbleCounter
	{
		get
		{
			return mData.apeColonyBubbleCounter;
		}
		set
		{
			mData.apeColonyBubbleCounter = value;
		}
	}
	public override int droneAttackSuccessFlag
	{
		get
		{
			return mData.droneAttackSuccessFlag;
		}
		set
		{
			mData.droneAttackSuccessFlag = value;
		}
	}
	public override float localDroneCounter
	{
		get
		{
			return (float)mData.localDroneCounter;
		}
		set
		{
			mData.localDroneCounter = value;
		}
	}
	/// <summary>
	/// The gem bonus values are new to this class, not overrides. GameUpdate resets them before
	/// LocalDiseaseUpdate: additive bonuses and the local-condition bounds go to 0, multipliers to
	/// 1.
	/// </summary>
	public double gemBonusInfectivity
	{
		get
		{
			return mData.gemBonusInfectivity;
		}
		set
		{
			mData.gemBonusInfectivity = value;
		}
	}
	public double gemBonusSeverity
	{
		get
		{
			return mData.gemBonusSeverity;
		}
		set
		{
			mData.gemBonusSeverity = value;
		}
	}
	public double gemBonusLethality
	{
		get
		{
			return mData.gemBonusLethality;
		}
		set
		{
			mData.gemBonusLethality = value;
		}
	}
	public double gemBonusInfectivityMultiplier
	{
		get
		{
			return mData.gemBonusInfectivityMultiplier;
		}
		set
		{
			mData.gemBonusInfectivityMultiplier = value;
		}
	}
	public double gemBonusSeverityMultiplier
	{
		get
		{
			return mData.gemBonusSeverityMultiplier;
		}
		set
		{
			mData.gemBonusSeverityMultiplier = value;
		}
	}
	public double gemBonusLethalityMultiplier
	{
		get
		{
			return mData.gemBonusLethalityMultiplier;
		}
		set
		{
			mData.gemBonusLethalityMultiplier = value;
		}
	}
	public double gemBonusLocalConditionMultiplierMin
	{
		get
		{
			return mData.gemBonusLocalConditionMultiplierMin;
		}
		set
		{
			mData.gemBonusLocalConditionMultiplierMin = value;
		}
	}
	public double gemBonusLocalConditionMultiplierMax
	{
		get
		{
			return mData.gemBonusLocalConditionMultiplierMax;
		}
		set
		{
			mData.gemBonusLocalConditionMultiplierMax = value;
		}
	}
	/// <summary>
	/// Counts up: ImmuneShock sets it to 1, and GameUpdate adds one per tick until it passes the
	/// disease's immuneShockCounterMax, then clears it; 0 means inactive.
	/// </summary>
	public int immuneShockCounter
	{
		get
		{
			return mData.immuneShockCounter;
		}
		set
		{
			mData.immuneShockCounter = value;
		}
	}
	/// <summary>
	/// Counts down by one per GameUpdate, with no end action; UnscheduledFlight adds to it, so
	/// repeated calls lengthen the run.
	/// </summary>
	public int unscheduledFlightCounter
	{
		get
		{
			return mData.unscheduledFlightCounter;
		}
		set
		{
			mData.unscheduledFlightCounter = value;
		}
	}
	/// <summary>
	/// Counts down; the GameUpdate that brings it to 0 calls BenignMimicEnd.
	/// </summary>
	public int benignMimicCounter
	{
		get
		{
			return mData.benignMimicCounter;
		}
		set
		{
			mData.benignMimicCounter = value;
		}
	}
	/// <summary>
	/// Counts down; the tick that brings it to 0 calls InfectBoostEnd, and a value of 0 is also
	/// what tells InfectBoost to raise the country count again.
	/// </summary>
	public int infectBoostCounter
	{
		get
		{
			return mData.infectBoostCounter;
		}
		set
		{
			mData.infectBoostCounter = value;
		}
	}
	/// <summary>
	/// Same as infectBoostCounter, paired with LethalBoostEnd and the country's lethalBoostCount.
	/// </summary>
	public int lethalBoostCounter
	{
		get
		{
			return mData.lethalBoostCounter;
		}
		set
		{
			mData.lethalBoostCounter = value;
		}
	}

	public int coopLabLocalCounter
	{
		get
		{
			return mData.coopLabLocalCounter;
		}
		set
		{
			mData.coopLabLocalCounter = value;
		}
	}

	public int coopLabDaysActive
	{
		get
		{
			return mData.coopLabDaysActive;
		}
		set
		{
			mData.coopLabDaysActive = value;
		}
	}

	/// <summary>
	/// Raised by one on every UnscheduledFlight call.
	/// </summary>
	public float diseaseSpecificLocalInfectiousness
	{
		get
		{
			return (float) mData.diseaseSpecificLocalInfectiousness;
		}
		set
		{
			mData.diseaseSpecificLocalInfectiousness = value;
		}
	}

	/// <summary>
	/// Raised by one on every ImmuneShock call.
	/// </summary>
	public float diseaseSpecificLocalLethality
	{
		get
		{
			return (float)mData.diseaseSpecificLocalLethality;
		}
		set
		{
			mData.diseaseSpecificLocalLethality = value;
		}
	}

	/// <summary>
	/// Self-test of CoopLocalDiseaseExternal.LocalDiseaseTest. Two data blocks get identical
	/// inputs, the second is edited to the expected result, and only the first is passed through
	/// the routine. Each listed field is then compared, logging a warning on a mismatch and a plain
	/// log on a match. Ape fields and the timed counters are neither set nor checked.
	/// </summary>
	public static void TestLibrary()
	{
		CoopLocalDiseaseData vdata1 = new CoopLocalDiseaseData();
		CoopLocalDiseaseData vdata2 = new CoopLocalDiseaseData();

		// Chained assignment gives both blocks the same input, and each field gets a distinct
		// value so a routine writing into the wrong field shows up as a failure.
		vdata1.countryNumber = vdata2.countryNumber = 999999;
		vdata1.diseaseID = vdata2.diseaseID = 2;
		vdata1.killedPopulation = vdata2.killedPopulation = 3;
		vdata1.controlledInfected = vdata2.controlledInfected = 4;
		vdata1.zombie = vdata2.zombie = 5;
		vdata1.uncontrolledInfected = vdata2.uncontrolledInfected = 6;
		vdata1.prevKilled = vdata2.prevKilled = 7;
		vdata1.prevInfected = vdata2.prevInfected = 8;
		vdata1.prevZombie = vdata2.prevZombie = 9;
		vdata1.prevInfectedApes = vdata2.prevInfectedApes = 10;

		vdata1.localPriority = vdata2.localPriority = 11.01;
		vdata1.localBonusPriority = vdata2.localBonusPriority = 12.01;
		vdata1.localCureResearch = vdata2.localCureResearch = 13.01;
		vdata1.cureResearchAllocation = vdata2.cureResearchAllocation = 14.01;
		vdata1.localPriorityCounter = vdata2.localPriorityCounter = 15.01;
		vdata1.localInfectiousness = vdata2.localInfectiousness = 16.01;
		vdata1.localSeverity = vdata2.localSeverity = 17.01;
		vdata1.localLethality = vdata2.localLethality = 18.01;
		vdata1.localCorpseTransmission = vdata2.localCorpseTransmission = 19.01;
		vdata1.localInfectedPercent = vdata2.localInfectedPercent = 20.01;
		vdata1.deadPercent = vdata2.deadPercent = 21.01;
		vdata1.infectedPercent = vdata2.infectedPercent = 22.01;
		vdata1.zombiePercent = vdata2.zombiePercent = 23.01;
		vdata1.infectedPopulationOverride = vdata2.infectedPopulationOverride = 24.01;
		vdata1.deadPopulationOverride = vdata2.deadPopulationOverride = 25.01;
		vdata1.maxDeadChangePerTurn = vdata2.maxDeadChangePerTurn = 26.01;
		vdata1.H2I = vdata2.H2I = 27.01;
		vdata1.I2D = vdata2.I2D = 28.01;
		vdata1.D2Z = vdata2.D2Z = 29.01;
		vdata1.I2Z = vdata2.I2Z = 30.01;
		vdata1.H2Z = vdata2.H2Z = 31.01;
		vdata1.H2D = vdata2.H2D = 32.01;
		vdata1.Z2D = vdata2.Z2D = 33.01;
		vdata1.D2ZOverride = vdata2.D2ZOverride = 27.01;
		vdata1.I2ZOverride = vdata2.I2ZOverride = 28.01;
		vdata1.H2ZOverride = vdata2.H2ZOverride = 29.01;
		vdata1.H2DOverride = vdata2.H2DOverride = 30.01;
		vdata1.Z2DOverride = vdata2.Z2DOverride = 31.01;
		vdata1.cureRollout = vdata2.cureRollout = 32.01;
		vdata1.borderStatusValue = vdata2.borderStatusValue = 33.01;
		vdata1.turnsSinceBluePlane = vdata2.turnsSinceBluePlane = 34;
		vdata1.isSuperCureCountry = vdata2.isSuperCureCountry = true;
		vdata1.isNexus = vdata2.isNexus = true;
		vdata1.originalPopulation = vdata2.originalPopulation = 35;
		vdata1.uninfectedPopulation = vdata2.uninfectedPopulation = 36;
		vdata1.flaskBroken = vdata2.flaskBroken = 37;
		vdata1.flaskResearched = vdata2.flaskResearched = 38;
		vdata1.flaskEmpty = vdata2.flaskEmpty = 39;
		vdata1.I2DAdditional = vdata2.I2DAdditional = 40.1;

		// Integer counts are expected to grow by 1024, diseaseID by 2048: countryNumber 999999
		// should become 1001023, diseaseID 2 should become 2050.
		vdata2.countryNumber += 1024;
		vdata2.diseaseID += 2048;

		vdata2.killedPopulation += 1024;

		vdata2.controlledInfected += 1024;

		vdata2.zombie += 1024;

		vdata2.uncontrolledInfected += 1024;

		vdata2.prevKilled += 1024;

		vdata2.prevInfected += 1024;

		vdata2.prevZombie += 1024;

		vdata2.prevInfectedApes += 1024;

		// 2.45f is a float literal widened to double, about 2.4500000477, so an exact match needs
		// the routine to multiply by that same widened value; localPriority 11.01 should come back
		// as about 26.9745.
		vdata2.localPriority *= 2.45f;
		vdata2.localBonusPriority *= 2.45f;
		vdata2.localCureResearch *= 2.45f;
		vdata2.cureResearchAllocation *= 2.45f;
		vdata2.localPriorityCounter *= 2.45f;
		vdata2.localInfectiousness *= 2.45f;
		vdata2.localSeverity *= 2.45f;
		vdata2.localLethality *= 2.45f;
		vdata2.localCorpseTransmission *= 2.45f;
		vdata2.localInfectedPercent *= 2.45f;
		vdata2.deadPercent *= 2.45f;
		vdata2.infectedPercent *= 2.45f;
		vdata2.zombiePercent *= 2.45f;
		vdata2.infectedPopulationOverride *= 2.45f;
		vdata2.deadPopulationOverride *= 2.45f;
		vdata2.maxDeadChangePerTurn *= 2.45f;
		vdata2.H2I *= 2.45f;
		vdata2.I2D *= 2.45f;
		vdata2.D2Z *= 2.45f;
		vdata2.I2Z *= 2.45f;
		vdata2.H2Z *= 2.45f;
		vdata2.H2D *= 2.45f;
		vdata2.Z2D *= 2.45f;
		vdata2.D2ZOverride *= 2.45f;
		vdata2.I2ZOverride *= 2.45f;
		vdata2.H2ZOverride *= 2.45f;
		vdata2.H2DOverride *= 2.45f;
		vdata2.Z2DOverride *= 2.45f;
		vdata2.cureRollout *= 2.45f;
		vdata2.borderStatusValue *= 2.45f;
		vdata2.turnsSinceBluePlane += 1024;
		// Both flags start true in each block and are expected to come back false.
		vdata2.isSuperCureCountry = false;
		vdata2.isNexus = false;
		vdata2.originalPopulation += 1024;
		vdata2.uninfectedPopulation += 1024;
		vdata2.flaskBroken += 1024;
		vdata2.flaskResearched += 1024;
		vdata2.flaskEmpty += 1024;
		vdata2.I2DAdditional *= 2.45f;
		// Neither block sets the gem bonuses beforehand, so these expectations are offsets from
		// the data block's own starting values, and vdata1 must be moved by exactly the same
		// amounts.
		vdata2.gemBonusInfectivity += 31.01;
		vdata2.gemBonusSeverity += 31.02;
		vdata2.gemBonusLethality += 31.03;
		vdata2.gemBonusInfectivityMultiplier += 31.04;
		vdata2.gemBonusSeverityMultiplier += 31.05;
		vdata2.gemBonusLethalityMultiplier += 31.06;
		vdata2.gemBonusLocalConditionMultiplierMin += 31.07;
		vdata2.gemBonusLocalConditionMultiplierMax += 31.08;

		// Fixes Unity's random seed so any use of UnityEngine.Random during the test is repeatable
		// from run to run.
		UnityEngine.Random.seed = 1;

		// Only vdata1 is handed over; vdata2 holds the values it should end with.
		CoopLocalDiseaseExternal.LocalDiseaseTest (vdata1);

		// Comparisons use exact inequality, so on the double fields any rounding difference from
		// the expected product counts as a failure.
		if (vdata1.diseaseID != vdata2.diseaseID)
		{
			Debug.LogWarning ("LocalDisease.diseaseID: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.diseaseID: TEST SUCCEED");
		}

		if (vdata1.countryNumber != vdata2.countryNumber)
		{
			Debug.LogWarning ("LocalDisease.countryNumber: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.countryNumber: TEST SUCCEED");
		}

		if (vdata1.killedPopulation != vdata2.killedPopulation)
		{
			Debug.LogWarning ("LocalDisease.killedPopulation: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.killedPopulation: TEST SUCCEED");
		}

		if (vdata1.controlledInfected != vdata2.controlledInfected)
		{
			Debug.LogWarning ("LocalDisease.controlledInfected: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.controlledInfected: TEST SUCCEED");
		}

		if (vdata1.zombie != vdata2.zombie)
		{
			Debug.LogWarning ("LocalDisease.zombie: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.zombie: TEST SUCCEED");
		}

		if (vdata1.uncontrolledInfected != vdata2.uncontrolledInfected)
		{
			Debug.LogWarning ("LocalDisease.uncontrolledInfected: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.uncontrolledInfected: TEST SUCCEED");
		}

		if (vdata1.prevKilled != vdata2.prevKilled)
		{
			Debug.LogWarning ("LocalDisease.prevKilled: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.prevKilled: TEST SUCCEED");
		}

		if (vdata1.prevInfected != vdata2.prevInfected)
		{
			Debug.LogWarning ("LocalDisease.prevInfected: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.prevInfected: TEST SUCCEED");
		}

		if (vdata1.prevZombie != vdata2.prevZombie)
		{
			Debug.LogWarning ("LocalDisease.prevZombie: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.prevZombie: TEST SUCCEED");
		}

		if (vdata1.prevInfectedApes != vdata2.prevInfectedApes)
		{
			Debug.LogWarning ("LocalDisease.prevInfectedApes: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.prevInfectedApes: TEST SUCCEED");
		}

		if (vdata1.localPriority != vdata2.localPriority)
		{
			Debug.LogWarning ("LocalDisease.localPriority: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localPriority: TEST SUCCEED");
		}

		if (vdata1.localBonusPriority != vdata2.localBonusPriority)
		{
			Debug.LogWarning ("LocalDisease.localBonusPriority: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localBonusPriority: TEST SUCCEED");
		}

		if (vdata1.localCureResearch != vdata2.localCureResearch)
		{
			Debug.LogWarning ("LocalDisease.localCureResearch: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localCureResearch: TEST SUCCEED");
		}

		if (vdata1.localCureResearch != vdata2.localCureResearch)
		{
			Debug.LogWarning ("LocalDisease.localCureResearch: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localCureResearch: TEST SUCCEED");
		}

		if (vdata1.cureResearchAllocation != vdata2.cureResearchAllocation)
		{
			Debug.LogWarning ("LocalDisease.cureResearchAllocation: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.cureResearchAllocation: TEST SUCCEED");
		}

		if (vdata1.localPriorityCounter != vdata2.localPriorityCounter)
		{
			Debug.LogWarning ("LocalDisease.localPriorityCounter: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localPriorityCounter: TEST SUCCEED");
		}

		if (vdata1.localInfectiousness != vdata2.localInfectiousness)
		{
			Debug.LogWarning ("LocalDisease.localInfectiousness: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localInfectiousness: TEST SUCCEED");
		}

		if (vdata1.localSeverity != vdata2.localSeverity)
		{
			Debug.LogWarning ("LocalDisease.localSeverity: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localSeverity: TEST SUCCEED");
		}

		if (vdata1.localLethality != vdata2.localLethality)
		{
			Debug.LogWarning ("LocalDisease.localLethality: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localLethality: TEST SUCCEED");
		}

		if (vdata1.localCorpseTransmission != vdata2.localCorpseTransmission)
		{
			Debug.LogWarning ("LocalDisease.localCorpseTransmission: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localCorpseTransmission: TEST SUCCEED");
		}

		if (vdata1.localInfectedPercent != vdata2.localInfectedPercent)
		{
			Debug.LogWarning ("LocalDisease.localInfectedPercent: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.localInfectedPercent: TEST SUCCEED");
		}

		if (vdata1.deadPercent != vdata2.deadPercent)
		{
			Debug.LogWarning ("LocalDisease.deadPercent: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.deadPercent: TEST SUCCEED");
		}

		if (vdata1.infectedPercent != vdata2.infectedPercent)
		{
			Debug.LogWarning ("LocalDisease.infectedPercent: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.infectedPercent: TEST SUCCEED");
		}

		if (vdata1.zombiePercent != vdata2.zombiePercent)
		{
			Debug.LogWarning ("LocalDisease.zombiePercent: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.zombiePercent: TEST SUCCEED");
		}

		if (vdata1.infectedPopulationOverride != vdata2.infectedPopulationOverride)
		{
			Debug.LogWarning ("LocalDisease.infectedPopulationOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.infectedPopulationOverride: TEST SUCCEED");
		}

		if (vdata1.deadPopulationOverride != vdata2.deadPopulationOverride)
		{
			Debug.LogWarning ("LocalDisease.deadPopulationOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.deadPopulationOverride: TEST SUCCEED");
		}

		if (vdata1.maxDeadChangePerTurn != vdata2.maxDeadChangePerTurn)
		{
			Debug.LogWarning ("LocalDisease.maxDeadChangePerTurn: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.maxDeadChangePerTurn: TEST SUCCEED");
		}

		if (vdata1.H2I != vdata2.H2I)
		{
			Debug.LogWarning ("LocalDisease.H2I: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.H2I: TEST SUCCEED");
		}

		if (vdata1.I2D != vdata2.I2D)
		{
			Debug.LogWarning ("LocalDisease.I2D: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.I2D: TEST SUCCEED");
		}

		if (vdata1.D2Z != vdata2.D2Z)
		{
			Debug.LogWarning ("LocalDisease.D2Z: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.D2Z: TEST SUCCEED");
		}

		if (vdata1.I2Z != vdata2.I2Z)
		{
			Debug.LogWarning ("LocalDisease.I2Z: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.I2Z: TEST SUCCEED");
		}

		if (vdata1.H2Z != vdata2.H2Z)
		{
			Debug.LogWarning ("LocalDisease.H2z: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.H2z: TEST SUCCEED");
		}

		if (vdata1.H2D != vdata2.H2D)
		{
			Debug.LogWarning ("LocalDisease.H2D: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.H2D: TEST SUCCEED");
		}

		if (vdata1.Z2D != vdata2.Z2D)
		{
			Debug.LogWarning ("LocalDisease.Z2D: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.Z2D: TEST SUCCEED");
		}

		if (vdata1.D2ZOverride != vdata2.D2ZOverride)
		{
			Debug.LogWarning ("LocalDisease.D2ZOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.D2ZOverride: TEST SUCCEED");
		}

		if (vdata1.I2ZOverride != vdata2.I2ZOverride)
		{
			Debug.LogWarning ("LocalDisease.I2ZOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.I2ZOverride: TEST SUCCEED");
		}

		if (vdata1.H2ZOverride != vdata2.H2ZOverride)
		{
			Debug.LogWarning ("LocalDisease.H2ZOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.H2ZOverride: TEST SUCCEED");
		}

		if (vdata1.H2DOverride != vdata2.H2DOverride)
		{
			Debug.LogWarning ("LocalDisease.H2DOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.H2DOverride: TEST SUCCEED");
		}

		if (vdata1.Z2DOverride != vdata2.Z2DOverride)
		{
			Debug.LogWarning ("LocalDisease.Z2DOverride: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.Z2DOverride: TEST SUCCEED");
		}

		if (vdata1.cureRollout != vdata2.cureRollout)
		{
			Debug.LogWarning ("LocalDisease.cureRollout: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.cureRollout: TEST SUCCEED");
		}

		if (vdata1.borderStatusValue != vdata2.borderStatusValue)
		{
			Debug.LogWarning ("LocalDisease.borderStatusValue: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.borderStatusValue: TEST SUCCEED");
		}

		if (vdata1.turnsSinceBluePlane != vdata2.turnsSinceBluePlane)
		{
			Debug.LogWarning ("LocalDisease.turnsSinceBluePlane: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.turnsSinceBluePlane: TEST SUCCEED");
		}

		if (vdata1.isSuperCureCountry != vdata2.isSuperCureCountry)
		{
			Debug.LogWarning ("LocalDisease.isSuperCureCountry: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.isSuperCureCountry: TEST SUCCEED");
		}

		if (vdata1.isNexus != vdata2.isNexus)
		{
			Debug.LogWarning ("LocalDisease.isNexus: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.isNexus: TEST SUCCEED");
		}

		if (vdata1.originalPopulation != vdata2.originalPopulation)
		{
			Debug.LogWarning ("LocalDisease.originalPopulation: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.originalPopulation: TEST SUCCEED");
		}

		if (vdata1.uninfectedPopulation != vdata2.uninfectedPopulation)
		{
			Debug.LogWarning ("LocalDisease.uninfectedPopulation: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.uninfectedPopulation: TEST SUCCEED");
		}

		if (vdata1.flaskBroken != vdata2.flaskBroken)
		{
			Debug.LogWarning ("LocalDisease.flaskBroken: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.flaskBroken: TEST SUCCEED");
		}

		if (vdata1.flaskResearched != vdata2.flaskResearched)
		{
			Debug.LogWarning ("LocalDisease.flaskResearched: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.flaskResearched: TEST SUCCEED");
		}

		if (vdata1.flaskEmpty != vdata2.flaskEmpty)
		{
			Debug.LogWarning ("LocalDisease.flaskEmpty: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.flaskEmpty: TEST SUCCEED");
		}

		if (vdata1.I2DAdditional != vdata2.I2DAdditional)
		{
			Debug.LogWarning ("LocalDisease.I2DAdditional: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.I2DAdditional: TEST SUCCEED");
		}

		// The gem bonus checks compare against the fixed offsets added to vdata2 above.
		if (vdata1.gemBonusInfectivity != vdata2.gemBonusInfectivity)
		{
			Debug.LogWarning ("LocalDisease.gemBonusInfectivity: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusInfectivity: TEST SUCCEED");
		}

		if (vdata1.gemBonusSeverity != vdata2.gemBonusSeverity)
		{
			Debug.LogWarning ("LocalDisease.gemBonusSeverity: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusSeverity: TEST SUCCEED");
		}

		if (vdata1.gemBonusLethality != vdata2.gemBonusLethality)
		{
			Debug.LogWarning ("LocalDisease.gemBonusLethality: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusLethality: TEST SUCCEED");
		}

		if (vdata1.gemBonusInfectivityMultiplier != vdata2.gemBonusInfectivityMultiplier)
		{
			Debug.LogWarning ("LocalDisease.gemBonusInfectivityMultiplier: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusInfectivityMultiplier: TEST SUCCEED");
		}

		if (vdata1.gemBonusSeverityMultiplier != vdata2.gemBonusSeverityMultiplier)
		{
			Debug.LogWarning ("LocalDisease.gemBonusSeverityMultiplier: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusSeverityMultiplier: TEST SUCCEED");
		}

		if (vdata1.gemBonusLethalityMultiplier != vdata2.gemBonusLethalityMultiplier)
		{
			Debug.LogWarning ("LocalDisease.gemBonusLethalityMultiplier: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusLethalityMultiplier: TEST SUCCEED");
		}

		if (vdata1.gemBonusLocalConditionMultiplierMin != vdata2.gemBonusLocalConditionMultiplierMin)
		{
			Debug.LogWarning ("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST SUCCEED");
		}

		if (vdata1.gemBonusLocalConditionMultiplierMax != vdata2.gemBonusLocalConditionMultiplierMax)
		{
			Debug.LogWarning ("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST FAIL");
		}
		else
		{
			Debug.Log ("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST SUCCEED");
		}
	}

	/// <summary>
	/// Explicit cast of the base disease; it throws InvalidCastException if this local disease
	/// belongs to any other Disease subtype.
	/// </summary>
	private CoopDisease mpDisease
	{
		get
		{
			return (CoopDisease)disease;
		}
	}

	/// <summary>
	/// Explicit cast of the base country, with the same failure if it is not a CoopCountry.
	/// </summary>
	private CoopCountry mpCountry
	{
		get
		{
			return (CoopCountry)country;
		}
	}

	/// <summary>
	/// Per-tick step. Derived flags and gem resets come before LocalDiseaseUpdate. Land transfer
	/// and the cure airplane read the state that update left. LocalDiseaseUpdateSecond runs after
	/// both, and the first-infection flags and timed counters are handled last.
	/// </summary>
	public override void GameUpdate()
	{
		// Needed for totalPopulation and AddBonusIcon below; the cast throws if the world is not a
		// CoopWorld.
		CoopWorld vworld = (CoopWorld) World.instance;
		
		//Interface external variables and logic with our extended data.
		isSuperCureCountry = (disease.superCureCountry == country);
		
		isNexus = (disease.nexus == country);
		
		// The gem bonuses are cleared on every tick, so a value set on this object before
		// GameUpdate does not survive into LocalDiseaseUpdate.
		double vzero = 0.0;
		gemBonusSeverity = vzero;
		gemBonusLethality = vzero;
		gemBonusInfectivity = vzero;
		
		// vzero is reused as 1.0 here so the three multipliers reset to 1 rather than 0.
		vzero = 1.0;
		gemBonusSeverityMultiplier = vzero;
		gemBonusLethalityMultiplier = vzero;
		gemBonusInfectivityMultiplier = vzero;
		
		vzero = 0.0;
		gemBonusLocalConditionMultiplierMax = vzero;
		gemBonusLocalConditionMultiplierMin = vzero;

		// With no infected here, cure research allocation is zeroed before the external update
		// runs.
		if(allInfected < 1)
		{
			cureResearchAllocation = 0;
		}

		CoopCountry vcountry = (CoopCountry) country;

		// Main external update, given this block together with the country's and the disease's
		// data blocks.
		CoopLocalDiseaseExternal.LocalDiseaseUpdate(mData, mpCountry.mData, mpDisease.mData);

		//We update land exactly as the vanilla code duplicates localDisease data when transferring.
		if(allInfected < 1)
		{
			// allInfected was read again after LocalDiseaseUpdate, so a country that gained
			// infected in it skips land transfer; a country with no current population is never
			// seeded by land.
			if(country.currentPopulation > 0)
			{
				// Every neighbour is tried in turn and the loop does not stop after a success, so
				// several infected neighbours can each transfer into this country in the same
				// tick.
				foreach (Country vneighbour in country.neighbours)
				{
					LocalDisease vnDisease = this.disease.GetLocalDisease(vneighbour);
					
					// A neighbour with no infected of this disease has nothing to spread.
					if(vnDisease.allInfected < 1)
					{
						continue;
					}

					// LandTransfer gets the disease, both local diseases, both countries and the
					// world's land-route multiplier; the casts throw unless the neighbour is a
					// CoopCountry carrying a CoopLocalDisease.
					if(CoopLocalDiseaseExternal.LandTransfer(mpDisease.mData, mData, mpCountry.mData, ((CoopLocalDisease)vnDisease).mData, ((CoopCountry)vneighbour).mData, World.instance.landRoutesMult))
					{
						// On success the country receives ModelUtils.IntRand(1,10) infected of
						// this disease.
						mpCountry.TransferInfected(ModelUtils.IntRand(1,10), this.disease);
					}
				}
			}
		}

		// Only the disease's super-cure country counts turns toward a cure plane, and only while
		// disease.cureFlag is false.
		if(isSuperCureCountry && !disease.cureFlag)
		{
			turnsSinceBluePlane++;
			
			// Needs more than 21 turns since the last attempt (the first chance is turn 22),
			// awareness above 0.5 and positive public order. A FloatRand(0,1.3) draw must also
			// fall below (infected + 2×dead) / world population × globalPriority / 100. With 100M
			// infected, 50M dead, 7B people and priority 50 that is 200M/7B × 0.5 ≈ 0.0143, about
			// 1.1% of the draw's range.
			if(turnsSinceBluePlane > 21
			   && disease.globalAwareness > 0.5f
			   && country.publicOrder > 0.0f
			   && ModelUtils.FloatRand(0f,1.3f) < (disease.totalInfected + disease.totalDead*2f)/vworld.totalPopulation*disease.globalPriority/100f)
			{
				
				// The counter resets on every attempt, even when no infected country is found
				// below, so the next attempt waits another 22 turns.
				turnsSinceBluePlane = 0;
				// The target comes from disease.GetInfectedCountry, starting from this country;
				// null means no plane this time.
				Country vinfectedCountry = disease.GetInfectedCountry(country);
				
				if (vinfectedCountry != null)
				{
					// Builds a Cure-subtype airplane acting for this disease, routed from this
					// country to the target and added to the world.
					Vehicle vvehicle = Vehicle.Create();
					vvehicle.type = Vehicle.EVehicleType.Airplane;
					vvehicle.subType = Vehicle.EVehicleSubType.Cure;
					vvehicle.actingDisease = disease;
					vvehicle.SetRoute(country, vinfectedCountry);
					
					World.instance.AddVehicle(vvehicle);
				}
			}
		}

		// Second external pass, after land transfer and the cure airplane have acted on this tick.
		CoopLocalDiseaseExternal.LocalDiseaseUpdateSecond(mData, mpCountry.mData, mpDisease.mData);

		CoopLocalDisease otherDisease = null;
		CoopDisease otherVirus = null;

		// With more than one local disease here, the other one is taken from whichever of the
		// first two slots this one does not occupy.
		if (country.localDiseases.Count > 1)
		{
			if (country.localDiseases[0] == this)
			{
				otherDisease = country.localDiseases[1] as CoopLocalDisease;
			}
			else
			{
				otherDisease = country.localDiseases[0] as CoopLocalDisease;
			}

			otherVirus = otherDisease.disease as CoopDisease;

			if (otherVirus.DominationFlag > 0)
			{

			}
		}
		
		//Infect "touch" bonus here.
		if(allInfected > 0)
		{
			// Runs once per local disease, guarded by infectBonusShown, and raises the disease's
			// numInfectBubblesWithoutTouch.
			if(!infectBonusShown)
			{
				infectBonusShown = true;
				disease.numInfectBubblesWithoutTouch += 1;

				// When a different disease holds this country's nexus, CoopWorld.UpdateNexus is
				// called with this disease and country.
				if (country.diseaseNexus != null && country.diseaseNexus != disease)
				{
					((CoopWorld) World.instance).UpdateNexus(disease, country);
				}
				
				// Adds an INFECT bonus icon to the world for this disease and country.
				BonusIcon vbonusIcon = new BonusIcon(disease, country, BonusIcon.EBonusIconType.INFECT);
				vworld.AddBonusIcon(vbonusIcon);

				// If two diseases get their first infected in the same tick, whichever GameUpdate
				// runs first claims isFirstInfected and the other sees it set.
				bool vdoneFlag = true;
				for(int i = 0; i < country.localDiseases.Count; i++)
				{
					// The reference comparison skips this instance; the cast throws if any local
					// disease in the country is not a CoopLocalDisease.
					if(this == (CoopLocalDisease) country.localDiseases[i])
					{
						continue;
					}
					
					CoopLocalDisease otherCld = (CoopLocalDisease) country.localDiseases[i];
					
					if(otherCld.isFirstInfected)
					{
						vdoneFlag = false;
						break;
					}
				}
				
				if(vdoneFlag)
				{
					isFirstInfected = true;
				}
			}

			if(!checkedFirstFullInfection)
			{
				// The test uses the country's dead and original population: with an original
				// 1,000,000, 200,000 dead plus 800,000 infected is enough.
				if(allInfected + country.deadPopulation >= country.originalPopulation)
				{
					// Latched before the race check, so a disease that loses to an earlier one
					// never runs the test again.
					checkedFirstFullInfection = true;

					bool vdoneFlag = true;
					for(int i = 0; i < country.localDiseases.Count; i++)
					{
						if(this == (CoopLocalDisease) country.localDiseases[i])
						{
							continue;
						}
						
						CoopLocalDisease otherCld = (CoopLocalDisease) country.localDiseases[i];
						
						if(otherCld.isFirstFullInfected)
						{
							vdoneFlag = false;
							break;
						}
					}
					
					if(vdoneFlag)
					{
						isFirstFullInfected = true;
					}
				}
			}
		}

		// With immuneShockCounterMax 5: ImmuneShock sets 1, the next updates give 2, 3, 4 and 5,
		// and the fifth reaches 6, passes the max and clears to 0.
		if(immuneShockCounter > 0)
		{
			immuneShockCounter += 1;
			
			if(immuneShockCounter > mpDisease.immuneShockCounterMax)
			{
				immuneShockCounter = 0;
			}
		}

		// No end action; the run simply expires.
		if(unscheduledFlightCounter > 0)
		{
			unscheduledFlightCounter -= 1;
		}

		// The update that takes it from 1 to 0 calls BenignMimicEnd. A counter already at 0 is
		// skipped, so an effect armed with a max of 0 never gets its end call from here.
		if(benignMimicCounter > 0)
		{
			benignMimicCounter -= 1;

			if(benignMimicCounter == 0)
			{
				BenignMimicEnd();
			}
		}

		// Same pattern for the infect boost; InfectBoostEnd lowers the country count that
		// InfectBoost raised.
		if(infectBoostCounter > 0)
		{
			infectBoostCounter -= 1;
			
			if(infectBoostCounter == 0)
			{
				InfectBoostEnd();
			}
		}

		// Same pattern for the lethal boost and lethalBoostCount.
		if(lethalBoostCounter > 0)
		{
			lethalBoostCounter -= 1;
			
			if(lethalBoostCounter == 0)
			{
				LethalBoostEnd();
			}
		}
	}

	/// <summary>
	/// Delegates to CoopCountryExternal.GetPublicOrderEffect with this local disease's data block
	/// and narrows the double result to float.
	/// </summary>
	public override float GetPublicOrderEffect()
	{
		return (float) CoopCountryExternal.GetPublicOrderEffect(mData);
	}

	/// <summary>
	/// Starts the shock at 1 so GameUpdate begins counting up; a repeat call restarts the count and
	/// adds another point of disease-specific lethality.
	/// </summary>
	public void ImmuneShock()
	{
		immuneShockCounter = 1;

		diseaseSpecificLocalLethality += 1;
	}

	/// <summary>
	/// Unlike the other effects, a repeat call adds another unscheduledCounterMax to the remaining
	/// time instead of restarting it. Each call also adds a point of disease-specific
	/// infectiousness and sets maxDeadChangePerTurn to 0.
	/// </summary>
	public void UnscheduledFlight()
	{
		unscheduledFlightCounter += mpDisease.unscheduledCounterMax;

		diseaseSpecificLocalInfectiousness += 1;

		maxDeadChangePerTurn = 0;
	}

	/// <summary>
	/// Restarts the countdown at the disease's benignCounterMax and notifies the country. There is
	/// no guard as in InfectBoost, so CoopCountry.BenignMimic is called on every use, even while
	/// the effect is active.
	/// </summary>
	public void BenignMimic()
	{
		benignMimicCounter = mpDisease.benignCounterMax;

		mpCountry.BenignMimic(this);
	}

	/// <summary>
	/// Called by GameUpdate when the countdown reaches 0. A direct call ends the effect early, and
	/// GameUpdate will not call it again because the counter is already 0.
	/// </summary>
	public void BenignMimicEnd()
	{
		benignMimicCounter = 0;

		mpCountry.BenignMimicEnd(this);
	}

	public void InfectBoost()
	{
		// The infect boost is paired with InfectBoostEnd through the country's count. Calling
		// InfectBoost again while it is active restarts the counter without raising the count
		// again.
		if (infectBoostCounter == 0)
		{
			mpCountry.infectBoostCount += 1;
		}

		infectBoostCounter = mpDisease.infectBoostCounterMax;
	}

	/// <summary>
	/// Lowers the country count unconditionally, so it must be called exactly once per activation
	/// to keep infectBoostCount matched with InfectBoost.
	/// </summary>
	public void InfectBoostEnd()
	{
		infectBoostCounter = 0;

		mpCountry.infectBoostCount -= 1;
	}

	public void LethalBoost()
	{
		// The lethal boost pairs with LethalBoostEnd on lethalBoostCount in the same way as
		// InfectBoost, and a repeat call while active only restarts the counter.
		if (lethalBoostCounter == 0)
		{
			mpCountry.lethalBoostCount += 1;
		}

		lethalBoostCounter = mpDisease.lethalBoostCounterMax;
	}

	/// <summary>
	/// Lowers lethalBoostCount unconditionally, so it must run exactly once per activation started
	/// by LethalBoost.
	/// </summary>
	public void LethalBoostEnd()
	{
		lethalBoostCounter = 0;

		mpCountry.lethalBoostCount -= 1;
	}
}
