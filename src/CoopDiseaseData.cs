/*
 * Holds one disease's simulation state as a flat block of public fields, whose declaration order,
 * with sequential layout and 4-byte packing, fixes how the object is laid out when marshaled. Many
 * on/off settings are stored as int fields with a leading underscore and exposed through bool
 * properties that turn them into and out of 0 and 1. Two properties, evoPoints and turnNumber,
 * read their backing field directly but pass writes on to CoopDiseaseExternal. The evoPoints write
 * is logged to the replay data first. The other fields are plain public values that callers read
 * and assign directly, with no checks.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout makes declaration order the marshaled field order, so inserting, removing or
/// reordering any field, or changing its type, shifts the offsets of everything after it. Pack = 4
/// caps alignment at 4 bytes, so doubles and longs get no 8-byte padding. For example, the four
/// ints id through _nexusBonus take 16 bytes, and globalInfectiousness starts right at offset 16.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class CoopDiseaseData
{
	/// <summary>
	/// Identifies this disease in the replay log text written by the evoPoints setter.
	/// </summary>
	public int id;

	/// <summary>
	/// Backing value for evoPoints. The getter returns it as is, but the setter below never assigns
	/// it directly. It changes here only if CoopDiseaseExternal.SetEvoPoints writes it.
	/// </summary>
	public int _evoPoints;

	/// <summary>
	/// Kept as an int so the bool property closedBordersSpreadEnhance can map it. Any nonzero value
	/// reads as true. The same underscore-int pattern is used for the other bool-backed fields
	/// below.
	/// </summary>
	public int _closedBordersSpreadEnhance;

	public int _nexusBonus;

	public double globalInfectiousness;

	public double globalInfectiousnessMax;

	public double globalSeverity;

	public double globalSeverityMax;

	public double globalLethality;

	public double globalLethalityMax;

	public double cureRequirements;

	public double cureRequirementBase;

	public double cureBaseMultiplier;

	public double researchInefficiencyMultiplier;

	public double researchInefficiency;

	public double globalCureResearch;

	public double globalCureResearchThisTurn;

	public double cureCompletePercent;

	public double globalAirRate;

	public double globalSeaRate;

	public double globalLandRate;

	public double globalInfectedPercent;

	public double globalZombiePercent;

	public double infectedPointsPotAll;

	public double infectedPointsPot;

	/// <summary>
	/// dnaPointsGained is a 4-byte int followed directly by a double. Under Pack = 4, no padding
	/// sits between them.
	/// </summary>
	public int dnaPointsGained;

	public double globalSeverityPlusLethality;

	public int natCatCounter;

	/// <summary>
	/// Backing value for turnNumber. As with _evoPoints, the property setter hands the new value to
	/// CoopDiseaseExternal.SetTurn instead of storing it here.
	/// </summary>
	public int _turnNumber;

	public double uncontrolledAttackBias;

	public int evoPointsSpent;

	public int evoPointsPrevTurn;

	public int numTurnsWithoutEvoChange;

	public int evoBoost;

	public int symptomExtraCost;

	public int abilityExtraCost;

	public int transmissionExtraCost;

	public int _symptomCostIncrease;

	public int _abilityCostIncrease;

	public int _transmissionCostIncrease;

	public double geneticDrift;

	public double geneticDriftMax;

	public int numDNABubbles;

	public int numDNABubblesWithoutTouch;

	public int numCureBubblesWithoutTouch;

	public int numInfectBubblesWithoutTouch;

	public int orangeBubbleMult;

	public int redBubbleMult;

	public int _blueBubbleBonusDNA;

	public int _bubbleAutopress;

	public int _dnaBubbleShowing;

	public int symptomDevolveCost;

	public int symptomDevolveCostIncrease;

	public int transmissionDevolveCost;

	public int transmissionDevolveCostIncrease;

	public int abilityDevolveCost;

	public int abilityDevolveCostIncrease;

	public int _cureFlag;

	public int _cureFlagOverride;

	public int _diseaseNoticed;

	public double wealthy;

	public double poverty;

	public double urban;

	public double rural;

	public double hot;

	public double cold;

	public double humid;

	public double arid;

	public double landTransmission;

	public double seaTransmission;

	public double airTransmission;

	public double corpseTransmission;

	public double mutation;

	public double mutationCounter;

	public double mutationTrigger;

	public int _transmissionRandomMutations;

	public int _abilityRandomMutations;

	public int _mutatedThisTurn;

	public double nexusMinInfect;

	public double nexusBonusGene;

	public double globalInfectiousnessTopMultipler;

	public double globalInfectiousnessBottomValue;

	public double globalSeverityTopMultipler;

	public double globalSeverityBottomValue;

	public double globalLethalityTopMultipler;

	public double globalLethalityBottomValue;

	public double cureRequirementBaseMultipler;

	public double infectedPointsPotChange;

	public int difficulty;

	public double difficultyVariable;

	public int _zday;

	public int _zdayDone;

	public int _firstFortSelected;

	public int zdayCounter;

	public int zombieDecreaseTurnCount;

	public int zdayLength;

	public int daysUntilMinifortPlaneSpawn;

	public int fortSelectionDay;

	public int numAliveForts;

	public double zdayDead;

	public double zdayInfected;

	public double zombieConversionMod;

	public double zombieCombatStrength;

	public double humanCombatStrength;

	public double zombieDecay;

	public double zombieInfect;

	public double zombieDecayTechMultiplier;

	public double globalZombieDecayMultiplier;

	public double hiZombifiedPopulation;

	public double fortDifficultyModifier;

	public double globalDecayChance;

	public double globalBattleVictoryCount;

	public int _hotDecayFlag;

	public int _ep2;

	public double hordeSpeed;

	public double hordeSize;

	public double reanimateSize;

	public double hordeWaterSpeed;

	public double reanimateZombieCombatStrengthMod;

	public double wimpFlag;

	public int aaCostModifier;

	public int _zombieWin;

	public int _zombieLoss;

	public int _isSpeedRun;

	public int _showExtraPopups;

	public double wormPlaneChance;

	public int wormBubbleLastDay;

	public int numWormBubblesWithoutTouch;

	public int daysToGameWin;

	public int wormBubbleHiddenStatus;

	/// <summary>
	/// These running totals are 64-bit, unlike the int counters around them, so each takes 8 bytes
	/// in the layout.
	/// </summary>
	public long totalInfected;

	public long totalControlledInfected;

	public long totalDead;

	public long totalKilled;

	public long totalZombie;

	public long totalHealthy;

	public long totalUninfected;

	public long infectedThisTurn;

	public long deadThisTurn;

	public long zombiesThisTurn;

	public long infectedApesThisTurn;

	public double averageInfected;

	public double averageDead;

	public double globalPriority;

	public double globalAwareness;

	public double cureResearchAllocationAverage;

	public double publicOrderAverage;

	public double bonusPriority;

	public int priorityCounter;

	public int recentEventCounter;

	public double globalDeadPercent;

	public double globalHealthyPercent;

	public double globalUninfectedPercent;

	public double globalKilledPercent;

	public int infectedCountryCount;

	public int uninfectedCountryCount;

	public int lethalityDelayTurns;

	public int turnsUntilGameEnd;

	public int totalFlaskBroken;

	public int totalFlaskResearched;

	public int totalFlaskEmpty;

	public Disease.EDiseaseType diseaseType;

	public double zombieTechMummy;

	public int _t2;

	public int _isScenario;

	public int numCheats;

	public int cheatFlags;

	public int countryOrigin;

	public double populationImmunity;

	public double apeTotalHealthy;

	public double apeTotalInfected;

	public double apeTotalDead;

	public double apeTotalAliveGlobal;

	public double apeTotalHealthyPercent;

	public double apeTotalInfectedPercent;

	public double apeTotalDeadPercent;

	public double apeXSpeciesInfectiousness;

	public double apeInfectiousness;

	public double apeRescueAbility;

	public double apeStrength;

	public double apeLethality;

	public double apeIntelligence;

	public double apeSurvival;

	public double apeSpeed;

	public double changeToHumanImmunity;

	public long apeHordeStash;

	public double apeHordeSpeed;

	public int daysSinceGlobalDrone;

	public double apePriorityLevelGlobal;

	public double migrationCountryDistanceMax;

	public double migrationDistanceWaterMod;

	public double migrationDistanceLandMod;

	public int apeNoticed;

	public int intelligentApeNoticed;

	public int apeTotalLabs;

	public int apeMaxLabs;

	public int apeTotalColonies;

	public int apeMaxColonies;

	public int apeDaysSinceLastColonyBubble;

	public int apeColonyChance;

	public int apeNumCreateColonyAAUsed;

	public double labBaseResearch;

	public int labCounter;

	public int labSpawnThreshold;

	public double apeBonusPriorityGlobal;

	public int labDayCounter;

	public int apeTotalDestroyedLabs;

	public int apeEscapeFlag;

	public int genSysWorking;

	public int simianNarrativePath;

	public double colonyDNABoost;

	public double colonyInfectionBoost;

	public int droneAttackFlag;

	public int apeHumanResponse;

	public int apeColonyBonusPoints;

	public int apeSlowDeathFlag;

	public int apeInfectiousnessBonusFlag;

	public int labDestroyDnaFlag;

	public int reducedLabResearchFlag;

	public int droneThreshold;

	public long apeTotalPopulation;

	public int noIdeaFlag;

	public double sporeCounter;

	public double decayPercentReduction;

	public double geneCompressionCounter;

	public double nucleicAcidFlag;

	public double replicationOverloadFlag;

	public double interceptorOverloadFlag;

	public double apeIntelligenceFlag;

	public double recomputePathsFlag;

	public int transcendenceFlag;

	/// <summary>
	/// Starts at -1 rather than the default 0, so a new instance does not hold 0 in this field
	/// until something assigns it.
	/// </summary>
	public int nexusCountryNumber = -1;

	/// <summary>
	/// Also starts at -1 for the same reason as nexusCountryNumber.
	/// </summary>
	public int superCureCountryNumber = -1;

	public int trojanInfectiousness;

	public int trojanLethality;

	public int trojanPublicOrder;

	public int trojanDna;

	public int trojanInfected;

	public int migrationCounter;

	public double incomeRemainder;

	public double infectedIncome;

	public double infectedIncomeTurnDNA;

	public double corpseIncome;

	public double corpseIncomeTurnDNA;

	public double corpseIncomeMultiplier;

	public double globalDeadPriority;

	public double researchFocusPriority;

	public double researchFocusMod;

	public int coopLabCounter;

	/// <summary>
	/// A plain bool, not an underscore int with a property. Under default interop marshaling, a
	/// bool field is treated as a 4-byte value, and it sits in the layout at this position like the
	/// ints around it.
	/// </summary>
	public bool isDefeated;

	public int defeatType;

	public bool isPartnerDefeated;

	public double debug1;

	public double debug2;

	public double debug3;

	public double debug4;

	/// <summary>
	/// Reading returns _evoPoints. Writing goes through the replay log and CoopDiseaseExternal, so
	/// assigning this property is not the same as assigning _evoPoints.
	/// </summary>
	public int evoPoints
	{
		get
		{
			return _evoPoints;
		}
		set
		{
			// Logged before the external call, so the message records the old value: with id 1,
			// _evoPoints 10 and value 15, the text is "----CoopDisease[1].ext SET EVO:15 from 10".
			// This needs CGameManager.game, its ReplayData and World.instance to be available
			// whenever evoPoints is set.
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, $"----CoopDisease[{id}].ext SET EVO:{value} from {_evoPoints}");
			// The new value reaches this object only through this call, which is passed the whole
			// object and the requested value.
			CoopDiseaseExternal.SetEvoPoints(this, value);
		}
	}

	/// <summary>
	/// Maps the int flag to a bool. The getter treats any nonzero value, such as 2 or -1, as true.
	/// The setter only ever stores 1 or 0. Every bool property below that wraps an underscore field
	/// follows these same two rules.
	/// </summary>
	public bool closedBordersSpreadEnhance
	{
		get
		{
			return _closedBordersSpreadEnhance != 0;
		}
		set
		{
			_closedBordersSpreadEnhance = (value ? 1 : 0);
		}
	}

	public bool nexusBonus
	{
		get
		{
			return _nexusBonus != 0;
		}
		set
		{
			_nexusBonus = (value ? 1 : 0);
		}
	}

	/// <summary>
	/// Returns _turnNumber directly. Unlike evoPoints, a write is not logged to the replay data.
	/// </summary>
	public int turnNumber
	{
		get
		{
			return _turnNumber;
		}
		set
		{
			// The turn value is handed to CoopDiseaseExternal.SetTurn with this object. Nothing in
			// this setter assigns _turnNumber.
			CoopDiseaseExternal.SetTurn(this, value);
		}
	}

	public bool symptomCostIncrease
	{
		get
		{
			return _symptomCostIncrease != 0;
		}
		set
		{
			_symptomCostIncrease = (value ? 1 : 0);
		}
	}

	public bool abilityCostIncrease
	{
		get
		{
			return _abilityCostIncrease != 0;
		}
		set
		{
			_abilityCostIncrease = (value ? 1 : 0);
		}
	}

	public bool transmissionCostIncrease
	{
		get
		{
			return _transmissionCostIncrease != 0;
		}
		set
		{
			_transmissionCostIncrease = (value ? 1 : 0);
		}
	}

	public bool blueBubbleBonusDNA
	{
		get
		{
			return _blueBubbleBonusDNA != 0;
		}
		set
		{
			_blueBubbleBonusDNA = (value ? 1 : 0);
		}
	}

	public bool bubbleAutopress
	{
		get
		{
			return _bubbleAutopress != 0;
		}
		set
		{
			_bubbleAutopress = (value ? 1 : 0);
		}
	}

	public bool dnaBubbleShowing
	{
		get
		{
			return _dnaBubbleShowing != 0;
		}
		set
		{
			_dnaBubbleShowing = (value ? 1 : 0);
		}
	}

	/// <summary>
	/// cureFlag and cureFlagOverride are separate int fields. Setting one does not change the
	/// other.
	/// </summary>
	public bool cureFlag
	{
		get
		{
			return _cureFlag != 0;
		}
		set
		{
			_cureFlag = (value ? 1 : 0);
		}
	}

	public bool cureFlagOverride
	{
		get
		{
			return _cureFlagOverride != 0;
		}
		set
		{
			_cureFlagOverride = (value ? 1 : 0);
		}
	}

	public bool diseaseNoticed
	{
		get
		{
			return _diseaseNoticed != 0;
		}
		set
		{
			_diseaseNoticed = (value ? 1 : 0);
		}
	}

	public bool transmissionRandomMutations
	{
		get
		{
			return _transmissionRandomMutations != 0;
		}
		set
		{
			_transmissionRandomMutations = (value ? 1 : 0);
		}
	}

	public bool abilityRandomMutations
	{
		get
		{
			return _abilityRandomMutations != 0;
		}
		set
		{
			_abilityRandomMutations = (value ? 1 : 0);
		}
	}

	public bool mutatedThisTurn
	{
		get
		{
			return _mutatedThisTurn != 0;
		}
		set
		{
			_mutatedThisTurn = (value ? 1 : 0);
		}
	}

	/// <summary>
	/// zday and zdayDone are stored independently, so both can be true at once. zdayOrDone below
	/// combines them.
	/// </summary>
	public bool zday
	{
		get
		{
			return _zday != 0;
		}
		set
		{
			_zday = (value ? 1 : 0);
		}
	}

	public bool zdayDone
	{
		get
		{
			return _zdayDone != 0;
		}
		set
		{
			_zdayDone = (value ? 1 : 0);
		}
	}

	public bool firstFortSelected
	{
		get
		{
			return _firstFortSelected != 0;
		}
		set
		{
			_firstFortSelected = (value ? 1 : 0);
		}
	}

	public bool hotDecayFlag
	{
		get
		{
			return _hotDecayFlag != 0;
		}
		set
		{
			_hotDecayFlag = (value ? 1 : 0);
		}
	}

	public bool zombieWin
	{
		get
		{
			return _zombieWin != 0;
		}
		set
		{
			_zombieWin = (value ? 1 : 0);
		}
	}

	public bool zombieLoss
	{
		get
		{
			return _zombieLoss != 0;
		}
		set
		{
			_zombieLoss = (value ? 1 : 0);
		}
	}

	public bool isSpeedRun
	{
		get
		{
			return _isSpeedRun != 0;
		}
		set
		{
			_isSpeedRun = (value ? 1 : 0);
		}
	}

	public bool showExtraPopups
	{
		get
		{
			return _showExtraPopups != 0;
		}
		set
		{
			_showExtraPopups = (value ? 1 : 0);
		}
	}

	/// <summary>
	/// True when either _zday or _zdayDone is nonzero. If both are 0, it is false. It has no setter
	/// and no backing field of its own.
	/// </summary>
	public bool zdayOrDone => zday || zdayDone;

	/// <summary>
	/// The last bool wrapper: reads _isScenario as nonzero and writes it as 1 or 0, like the
	/// others.
	/// </summary>
	public bool isScenario
	{
		get
		{
			return _isScenario != 0;
		}
		set
		{
			_isScenario = (value ? 1 : 0);
		}
	}
}
