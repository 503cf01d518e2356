using System.Runtime.InteropServices;
using UnityEngine;



// MPDisease contains all multiplayer relevant data associated with a virus
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class MPDiseaseData
{
    /// <summary>
    /// Fields are marshaled in declaration order, with doubles and longs aligned to 4 bytes rather
    /// than 8 (Pack = 4). Adding, removing, reordering or retyping any field shifts every later
    /// field for any code that reads this block by offset. New fields are safest appended at the
    /// end.
    /// </summary>
    public int id;
    /// <summary>
    /// Writing this field directly bypasses both the replay log and MPDiseaseExternal.SetEvoPoints.
    /// Change points through evoPoints unless both are meant to be skipped.
    /// </summary>
    public int _evoPoints; // access using public int evoPoints

    /// <summary>
    /// Flags are kept as int so each takes a fixed 4-byte slot in the layout. Any nonzero value
    /// reads as true through its bool property, but the property only ever writes 0 or 1.
    /// </summary>
    public int _closedBordersSpreadEnhance; // access using public bool closedBordersSpreadEnhance
    public int _nexusBonus; // access using public bool nexusBonus

    //BUBBLE EFFECTS START
    //global statistic bonus start
    public double globalInfectiousness;
    public double globalInfectiousnessMax;
    public double globalSeverity;
    public double globalSeverityMax;
    public double globalLethality;
    public double globalLethalityMax;
    //global statistic bonus end
    //cure properties start
    public double cureRequirements;
    public double cureRequirementBase;
    public double cureBaseMultiplier;
    public double researchInefficiencyMultiplier;
    public double researchInefficiency;
    public double globalCureResearch;
    public double globalCureResearchThisTurn;
    public double cureCompletePercent;

    //infection points transmission limitations properties start
    public double globalAirRate;
    public double globalSeaRate;
    public double globalLandRate;
    //infection points transmission limitations properties end
    public double globalInfectedPercent;
    public double globalZombiePercent;
    public double infectedPointsPotAll;
    public double infectedPointsPot;
    //BUBBLE EFFECTS END
    public int dnaPointsGained;
    /// <summary>
    /// With Pack = 4 this double follows dnaPointsGained with no padding. If dnaPointsGained sits
    /// at offset 200, this field starts at 204, not 208.
    /// </summary>
    public double globalSeverityPlusLethality;

    //hidden properties begin
    public int natCatCounter;

    //turn number at this point in time
    public int _turnNumber; // access using public int turnNumber

    public double uncontrolledAttackBias;

    //in-game information properties begin
    //evolution points
    public int evoPoints
    {
        // Reads the stored field as is, so a read just after a set shows only what SetEvoPoints
        // stored.
        get { return _evoPoints; }
        // The setter never assigns _evoPoints itself, so the field changes only as far as
        // MPDiseaseExternal.SetEvoPoints writes it. The replay log entry is added before that
        // call, and it is added even when value equals the current points.
        set { CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----MPDisease[" + id + "].ext SET EVO:" + value); MPDiseaseExternal.SetEvoPoints(this, value); }
    }
    public int evoPointsSpent;
    public int evoPointsPrevTurn;
    public int numTurnsWithoutEvoChange;
    public int evoBoost;
    public int symptomExtraCost;
    public int abilityExtraCost;
    public int transmissionExtraCost;
    //cost to purchase increase properties start
    public int _symptomCostIncrease; // access using public bool symptomCostIncrease
    public int _abilityCostIncrease; // access using public bool abilityCostIncrease
    public int _transmissionCostIncrease; // access using public bool transmissionCostIncrease
    //cost to purchase increase properties end

    //evoltion start
    public double geneticDrift;
    public double geneticDriftMax;
    //evolution end

    //DNA properties start
    public int numDNABubbles;
    //DNA properties end

    //Bubble convergence timeouts start
    public int numDNABubblesWithoutTouch;
    public int numCureBubblesWithoutTouch;
    public int numInfectBubblesWithoutTouch;
    //Bubble convergence timeouts end

    //BUBBLE EFFECTS START
    public int orangeBubbleMult;
    public int redBubbleMult;
    public int _blueBubbleBonusDNA; // access using public bool blueBubbleBonusDNA
    public int _bubbleAutopress; // access using public bool bubbleAutopress
    public int _dnaBubbleShowing; // access using public bool dnaBubbleShowing
    //BUBBLE EFFECTS END

    public int symptomDevolveCost;
    public int symptomDevolveCostIncrease;
    public int transmissionDevolveCost;
    public int transmissionDevolveCostIncrease;
    public int abilityDevolveCost;
    public int abilityDevolveCostIncrease;

    //cure and cure level start
    public int _cureFlag; // access using public bool cureFlag
    public int _cureFlagOverride; // access using public bool cureFlagOverride
    //cure and cure level end

    //registry data start
    public int _diseaseNoticed; // access using public bool diseaseNoticed
    //registry data end

    //environment data start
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
    public int _transmissionRandomMutations; // access using public bool transmissionRandomMutations
    public int _abilityRandomMutations; // access using public bool abilityRandomMutations
    public int _mutatedThisTurn; // access using public bool mutatedThisTurn
    //environment data end

    //BUBBLE EFFECTS START
    //nexus bonus start
    public double nexusMinInfect;
    public double nexusBonusGene;
    //nexus bonus end

    //global statistic bonus start
    public double globalInfectiousnessTopMultipler;
    public double globalInfectiousnessBottomValue;
    public double globalSeverityTopMultipler;
    public double globalSeverityBottomValue;
    public double globalLethalityTopMultipler;
    public double globalLethalityBottomValue;
    //global statistic bonus end

    //cure properties start
    public double cureRequirementBaseMultipler;
    //cure properties end

    //infection points transmission limitations properties start
    public double infectedPointsPotChange;
    //infection points transmission limitations properties end
    //BUBBLE EFFECTS END

    public int difficulty;

    public double difficultyVariable;

    //zombie day start
    public int _zday; // access using public bool zday
    public int _zdayDone; // access using public bool zdayDone
    public int _firstFortSelected; // access using public bool firstFortSelected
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

    public int _hotDecayFlag; // access using public bool hotDecayFlag

    /// <summary>
    /// Has no accessor, but it must stay in place because removing it would move every field below
    /// it up by 4 bytes.
    /// </summary>
    public int _ep2; // no public function
    public double hordeSpeed;
    public double hordeSize;
    public double reanimateSize;
    public double hordeWaterSpeed;

    public double reanimateZombieCombatStrengthMod;

    public double wimpFlag;

    public int aaCostModifier;

    public int _zombieWin; // access using public bool zombieWin
    public int _zombieLoss; // access using public bool zombieLoss
    public int _isSpeedRun; // access using public bool isSpeedRun
    public int _showExtraPopups; // access using public bool showExtraPopups
    //zday state  

    public double wormPlaneChance;
    public int wormBubbleLastDay;
    public int numWormBubblesWithoutTouch;
    public int daysToGameWin;
    public int wormBubbleHiddenStatus;
    /// <summary>
    /// Each long takes 8 bytes but is aligned only to 4, the same as the doubles.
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
    //end

    //average data begin
    public double averageInfected;
    public double averageDead;
    //average data end

    public double globalPriority;
    public double globalAwareness;
    public double cureResearchAllocationAverage;
    public double publicOrderAverage;
    public double bonusPriority;
    public int priorityCounter;
    public int recentEventCounter;

    //end

    public double globalDeadPercent;
    public double globalHealthyPercent;
    public double globalUninfectedPercent;
    public double globalKilledPercent;
    //end

    public int infectedCountryCount;
    public int uninfectedCountryCount;

    public int lethalityDelayTurns;
    public int turnsUntilGameEnd;

    //flask riddler
    public int totalFlaskBroken;
    public int totalFlaskResearched;
    public int totalFlaskEmpty;

    /// <summary>
    /// Its size in the layout follows the underlying type of Disease.EDiseaseType. Changing that
    /// type shifts every later field.
    /// </summary>
    public Disease.EDiseaseType diseaseType;

    public double zombieTechMummy;

    //battle flags
    public int _t2; // no public function
    //battle flags

    //scenario variables begin
    public int _isScenario; // access using public bool isScenario
    //scenario variables end

    public int numCheats;
    public int cheatFlags;

    public int countryOrigin;

    public double populationImmunity;

    ///APE VARIABLES BEGIN

    //ape global variables
    public double apeTotalHealthy;
    public double apeTotalInfected;
    public double apeTotalDead;
    public double apeTotalAliveGlobal;
    public double apeTotalHealthyPercent;
    public double apeTotalInfectedPercent;
    public double apeTotalDeadPercent;
    //ape global variables end

    //ape world properties start
    public double apeXSpeciesInfectiousness;
    public double apeInfectiousness;
    //ape world properties end

    //ape simian statistic properties start
    public double apeRescueAbility;
    public double apeStrength;
    public double apeLethality;
    public double apeIntelligence;
    public double apeSurvival;
    public double apeSpeed;
    //ape simian statistic properties end

    //ape world properties start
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
    //ape world properties end

    //ape production properties start
    public int apeTotalLabs;
    public int apeMaxLabs;
    public int apeTotalColonies;
    public int apeMaxColonies;
    public int apeDaysSinceLastColonyBubble;
    public int apeColonyChance;
    public int apeNumCreateColonyAAUsed;
    //ape production properties end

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

    //ape research variables end

    //world data start
    public int nexusCountryNumber = -1;
    public int superCureCountryNumber = -1;
    //world data end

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
	
	//zday priority global variables start
    public double globalDeadPriority;
    public double researchFocusPriority;
    public double researchFocusMod;
    //zday priority global variables end

    public bool closedBordersSpreadEnhance
    {
        // Nonzero counts as true, so a stored 2 or -1 also reads as true. Writing back through the
        // setter turns it into 1.
        get { return _closedBordersSpreadEnhance != 0; }
        set { _closedBordersSpreadEnhance = value ? 1 : 0; }
    }

    public bool nexusBonus
    {
        get { return _nexusBonus != 0; }
        set { _nexusBonus = value ? 1 : 0; }
    }

    public int turnNumber
    {
        get { return _turnNumber; }
        // Like evoPoints, this setter leaves _turnNumber to MPDiseaseExternal.SetTurn, but it adds
        // no replay log entry. Writing _turnNumber directly skips the external call.
        set { MPDiseaseExternal.SetTurn(this, value); }
    }

    public bool symptomCostIncrease
    {
        get { return _symptomCostIncrease != 0; }
        set { _symptomCostIncrease = value ? 1 : 0; }
    }

    public bool abilityCostIncrease
    {
        get { return _abilityCostIncrease != 0; }
        set { _abilityCostIncrease = value ? 1 : 0; }
    }

    public bool transmissionCostIncrease
    {
        get { return _transmissionCostIncrease != 0; }
        set { _transmissionCostIncrease = value ? 1 : 0; }
    }

    public bool blueBubbleBonusDNA
    {
        get { return _blueBubbleBonusDNA != 0; }
        set { _blueBubbleBonusDNA = value ? 1 : 0; }
    }

    public bool bubbleAutopress
    {
        get { return _bubbleAutopress != 0; }
        set { _bubbleAutopress = value ? 1 : 0; }
    }

    public bool dnaBubbleShowing
    {
        get { return _dnaBubbleShowing != 0; }
        set { _dnaBubbleShowing = value ? 1 : 0; }
    }

    public bool cureFlag
    {
        get { return _cureFlag != 0; }
        set { _cureFlag = value ? 1 : 0; }
    }

    public bool cureFlagOverride
    {
        get { return _cureFlagOverride != 0; }
        set { _cureFlagOverride = value ? 1 : 0; }
    }

    public bool diseaseNoticed
    {
        get { return _diseaseNoticed != 0; }
        set { _diseaseNoticed = value ? 1 : 0; }
    }

    public bool transmissionRandomMutations
    {
        get { return _transmissionRandomMutations != 0; }
        set { _transmissionRandomMutations = value ? 1 : 0; }
    }

    public bool abilityRandomMutations
    {
        get { return _abilityRandomMutations != 0; }
        set { _abilityRandomMutations = value ? 1 : 0; }
    }

    public bool mutatedThisTurn
    {
        get { return _mutatedThisTurn != 0; }
        set { _mutatedThisTurn = value ? 1 : 0; }
    }

    public bool zday
    {
        get { return _zday != 0; }
        set { _zday = value ? 1 : 0; }
    }

    public bool zdayDone
    {
        get { return _zdayDone != 0; }
        set { _zdayDone = value ? 1 : 0; }
    }

    public bool firstFortSelected
    {
        get { return _firstFortSelected != 0; }
        set { _firstFortSelected = value ? 1 : 0; }
    }

    public bool hotDecayFlag
    {
        get { return _hotDecayFlag != 0; }
        set { _hotDecayFlag = value ? 1 : 0; }
    }

    public bool zombieWin
    {
        get { return _zombieWin != 0; }
        set { _zombieWin = value ? 1 : 0; }
    }

    public bool zombieLoss
    {
        get { return _zombieLoss != 0; }
        set { _zombieLoss = value ? 1 : 0; }
    }

    public bool isSpeedRun
    {
        get { return _isSpeedRun != 0; }
        set { _isSpeedRun = value ? 1 : 0; }
    }

    public bool showExtraPopups
    {
        get { return _showExtraPopups != 0; }
        set { _showExtraPopups = value ? 1 : 0; }
    }

    public bool zdayOrDone
    {
        // Read-only and derived from the two flags, so there is nothing to keep in sync. It is
        // true once either zday or zdayDone is set.
        get { return zday || zdayDone; }
    }

    public bool isScenario
    {
        get { return _isScenario != 0; }
        set { _isScenario = value ? 1 : 0; }
    }
}
