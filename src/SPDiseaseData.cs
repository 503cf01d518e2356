/*
 * Holds one disease's global simulation state as a flat block of ints, floats, longs and doubles
 * that SPDiseaseExternal pins and hands by address to a native library. Sequential layout with
 * 4-byte packing means that declaration order and field types fix every byte offset behind that
 * pointer. Flags are stored as int backing fields with bool wrapper properties, which keeps the
 * block blittable so it can be pinned. Two properties, evoPoints and turnNumber, do not store a
 * value when assigned. Instead they forward the value, along with this object, to native
 * SetEvoPoints and SetTurn.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Pack=4 aligns each field to at most 4 bytes, so the long and double fields below may start at an
/// offset that is a multiple of 4 rather than 8. Any reader of the pinned pointer must use the same
/// packing and field order. CharSet has no effect because the class declares no string or char
/// field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4, CharSet=CharSet.Unicode)]
public class SPDiseaseData
{
    /// <summary>
    /// This is the first field, so it sits at offset 0 of the pinned block.
    /// </summary>
    public int id = 0;

    /// <summary>
    /// The evoPoints getter reads this public backing field directly. Writing the field skips the
    /// native SetEvoPoints call that the property setter makes.
    /// </summary>
    public int _evoPoints = 0;
    public int evoPoints
    {
        get { return _evoPoints; }
        // The setter never assigns _evoPoints itself; it passes the value and this object to
        // native SetEvoPoints, so the getter afterwards returns whatever _evoPoints holds when
        // that call returns. Compound assignment reads the field first: with _evoPoints at 10,
        // evoPoints += 5 sends 15. Each assignment pins and unpins the object once.
        set { SPDiseaseExternal.SetEvoPoints(this, value); }
    }

    /// <summary>
    /// Every underscore-prefixed int with a bool property follows this pattern. The setter stores
    /// exactly 1 or 0, while the getter treats any nonzero value as true, so a 2 or -1 written
    /// straight into the int reads back as true.
    /// </summary>
    public int _closedBordersSpreadEnhance = 0;
    /// <summary>
    /// Properties add no bytes to the layout; only the int backing fields are part of the block
    /// passed by address.
    /// </summary>
    public bool closedBordersSpreadEnhance
    {
        get { return _closedBordersSpreadEnhance != 0; }
        set { _closedBordersSpreadEnhance = (value == true) ? 1 : 0; }
    }

    public int _nexusBonus = 0;
    public bool nexusBonus
    {
        get { return _nexusBonus != 0; }
        set { _nexusBonus = (value == true) ? 1 : 0; }
    }

    /// <summary>
    /// From here on, fields are laid out back to back in declaration order, each offset being the
    /// sum of the sizes above it. For example, id is at 0, _evoPoints at 4,
    /// _closedBordersSpreadEnhance at 8, _nexusBonus at 12, and this float at 16.
    /// </summary>
    public float globalInfectiousness;
    public float globalInfectiousnessMax;
    public float globalSeverity;
    public float globalSeverityMax;
    public float globalLethality;
    public float globalLethalityMax;
    public float cureRequirements;
    public float cureRequirementBase;
    public float cureBaseMultiplier;
    public float researchInefficiencyMultiplier;
    public float researchInefficiency;
    public float globalCureResearch;
    public float globalCureResearchThisTurn;
    public float cureCompletePercent;
    public float globalAirRate;
    public float globalSeaRate;
    public float globalLandRate;
    public float globalInfectedPercent;
    public float globalZombiePercent;
    public float infectedPointsPotAll;
    public float infectedPointsPot;
    public int dnaPointsGained;
    public float globalSeverityPlusLethality;
    public int natCatCounter;
    
    public int _turnNumber = 0;
    public int turnNumber
    {
        get { return _turnNumber; }
        // This works like evoPoints: an assignment goes only through native SetTurn with the
        // pinned object, and a read returns _turnNumber as it stands after that call.
        set { SPDiseaseExternal.SetTurn(this, value); }
    }

    public float uncontrolledAttackBias;
    public int evoPointsSpent;
    public int evoPointsPrevTurn;
    public int numTurnsWithoutEvoChange;

    public int evoBoost;

    public int symptomExtraCost;
    public int abilityExtraCost;
    public int transmissionExtraCost;

    public int _symptomCostIncrease = 0;
    public bool symptomCostIncrease
    {
        get { return _symptomCostIncrease != 0; }
        set { _symptomCostIncrease = (value == true) ? 1 : 0; }
    }

    public int _abilityCostIncrease = 0;
    public bool abilityCostIncrease
    {
        get { return _abilityCostIncrease != 0; }
        set { _abilityCostIncrease = (value == true) ? 1 : 0; }
    }

    public int _transmissionCostIncrease = 0;
    public bool transmissionCostIncrease
    {
        get { return _transmissionCostIncrease != 0; }
        set { _transmissionCostIncrease = (value == true) ? 1 : 0; }
    }

    public float geneticDrift;
    public float geneticDriftMax;

    public int numDNABubbles;
    public int numDNABubblesWithoutTouch;
    public int numCureBubblesWithoutTouch;
    public int numInfectBubblesWithoutTouch;
    public int orangeBubbleMult;
    public int redBubbleMult;

    public int _blueBubbleBonusDNA = 0;
    public bool blueBubbleBonusDNA
    {
        get { return _blueBubbleBonusDNA != 0; }
        set { _blueBubbleBonusDNA = (value == true) ? 1 : 0; }
    }

    public int _bubbleAutopress = 0;
    public bool bubbleAutopress
    {
        get { return _bubbleAutopress != 0; }
        set { _bubbleAutopress = (value == true) ? 1 : 0; }
    }


    public int _dnaBubbleShowing = 0;
    public bool dnaBubbleShowing
    {
        get { return _dnaBubbleShowing != 0; }
        set { _dnaBubbleShowing = (value == true) ? 1 : 0; }
    }


    public int symptomDevolveCost;
    public int symptomDevolveCostIncrease;
    public int transmissionDevolveCost;
    public int transmissionDevolveCostIncrease;
    public int abilityDevolveCost;
    public int abilityDevolveCostIncrease;

    public int _cureFlag = 0;
    public bool cureFlag
    {
        get { return _cureFlag != 0; }
        set { _cureFlag = (value == true) ? 1 : 0; }
    }


    public int _cureFlagOverride = 0;
    public bool cureFlagOverride
    {
        get { return _cureFlagOverride != 0; }
        set { _cureFlagOverride = (value == true) ? 1 : 0; }
    }

    public int _diseaseNoticed = 0;
    public bool diseaseNoticed
    {
        get { return _diseaseNoticed != 0; }
        set { _diseaseNoticed = (value == true) ? 1 : 0; }
    }

    public float wealthy;
    public float poverty;
    public float urban;
    public float rural;
    public float hot;
    public float cold;
    public float humid;
    public float arid;
    public float landTransmission;
    public float seaTransmission;
    public float airTransmission;
    public float corpseTransmission;
    public float mutation;
    public float mutationCounter;
    public float mutationTrigger;

    public int _transmissionRandomMutations = 0;
    public bool transmissionRandomMutations
    {
        get { return _transmissionRandomMutations != 0; }
        set { _transmissionRandomMutations = (value == true) ? 1 : 0; }
    }

    public int _abilityRandomMutations = 0;
    public bool abilityRandomMutations
    {
        get { return _abilityRandomMutations != 0; }
        set { _abilityRandomMutations = (value == true) ? 1 : 0; }
    }

    public int _mutatedThisTurn = 0;
    public bool mutatedThisTurn
    {
        get { return _mutatedThisTurn != 0; }
        set { _mutatedThisTurn = (value == true) ? 1 : 0; }
    }

    public float nexusMinInfect;
    public float nexusBonusGene;
    public float globalInfectiousnessTopMultipler;
    public float globalInfectiousnessBottomValue;
    public float globalSeverityTopMultipler;
    public float globalSeverityBottomValue;
    public float globalLethalityTopMultipler;
    public float globalLethalityBottomValue;
    public float cureRequirementBaseMultipler;
    public float infectedPointsPotChange;


    public int difficulty;
    public float difficultyVariable;



    public int _zday = 0;
    public bool zday
    {
        get { return _zday != 0; }
        set { _zday = (value == true) ? 1 : 0; }
    }

    public int _zdayDone = 0;
    public bool zdayDone
    {
        get { return _zdayDone != 0; }
        set { _zdayDone = (value == true) ? 1 : 0; }
    }

    public int _firstFortSelected = 0;
    public bool firstFortSelected
    {
        get { return _firstFortSelected != 0; }
        set { _firstFortSelected = (value == true) ? 1 : 0; }
    }

    public int zdayCounter;
    public int zombieDecreaseTurnCount;
    public int zdayLength;
    public int daysUntilMinifortPlaneSpawn;
    public int fortSelectionDay;
    public int numAliveForts;

    public float zdayDead;
    public float zdayInfected;
    public float zombieConversionMod;
    public float zombieCombatStrength;
    public float humanCombatStrength;
    public float zombieDecay;
    public float zombieInfect;
    public float zombieDecayTechMultiplier;
    public float globalZombieDecayMultiplier;
    public float hiZombifiedPopulation;
    public float fortDifficultyModifier;
    public float globalDecayChance;
    public float globalBattleVictoryCount;

    public int _hotDecayFlag = 0;
    public bool hotDecayFlag
    {
        get { return _hotDecayFlag != 0; }
        set { _hotDecayFlag = (value == true) ? 1 : 0; }
    }


    public int _ep2 = 0;

    public float hordeSpeed;
    public float hordeSize;
    public float reanimateSize;
    public float hordeWaterSpeed;
    public float reanimateZombieCombatStrengthMod;
    public float wimpFlag;
    public int aaCostModifier;
    
    public int _zombieWin = 0;
    public bool zombieWin
    {
        get { return _zombieWin != 0; }
        set { _zombieWin = (value == true) ? 1 : 0; }
    }

    public int _zombieLoss = 0;
    public bool zombieLoss
    {
        get { return _zombieLoss != 0; }
        set { _zombieLoss = (value == true) ? 1 : 0; }
    }

    public int _isSpeedRun = 0;
    public bool isSpeedRun
    {
        get { return _isSpeedRun != 0; }
        set { _isSpeedRun = (value == true) ? 1 : 0; }
    }

    public int _showExtraPopups = 0;
    public bool showExtraPopups
    {
        get { return _showExtraPopups != 0; }
        set { _showExtraPopups = (value == true) ? 1 : 0; }
    }

    /// <summary>
    /// This property is derived only and has no backing field, so it adds nothing to the layout.
    /// With _zday 0 and _zdayDone 1 it returns true; it is false only when both read as false.
    /// </summary>
    public bool zdayOrDone
    {
        get { return zday || zdayDone; }
    }

    public float wormPlaneChance;
    public int wormBubbleLastDay;
    public int numWormBubblesWithoutTouch;
    public int daysToGameWin;
    public int wormBubbleHiddenStatus;

    /// <summary>
    /// These are 8-byte counts, but under Pack=4 they are aligned only to 4 bytes. A reader
    /// assuming natural 8-byte alignment would misplace them whenever the fields above total an odd
    /// number of 4-byte slots.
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

    public float globalPriority;
    public float globalAwareness;
    public float cureResearchAllocationAverage;
    public float publicOrderAverage;
    public float bonusPriority;
    public int priorityCounter;
    public int recentEventCounter;

    public float globalDeadPercent;
    public float globalHealthyPercent;
    public float globalUninfectedPercent;
    public float globalKilledPercent;

    public int infectedCountryCount;
    public int uninfectedCountryCount;
    public int lethalityDelayTurns;
    public int turnsUntilGameEnd;

    public int totalFlaskBroken;
    public int totalFlaskResearched;
    public int totalFlaskEmpty;

    /// <summary>
    /// Its size in the layout is the size of Disease.EDiseaseType, so changing that type's
    /// underlying representation shifts every later field.
    /// </summary>
    public Disease.EDiseaseType diseaseType;
    public float zombieTechMummy;
    public int _t2;
    public int _isScenario;
    public bool isScenario
    {
        get { return _isScenario != 0; }
        set { _isScenario = (value == true) ? 1 : 0; }
    }

    public int numCheats;
    public int cheatFlags;
    public int countryOrigin;
    public float populationImmunity;
    public float apeTotalHealthy;
    public float apeTotalInfected;
    public float apeTotalDead;
    public float apeTotalAliveGlobal;
    public float apeTotalHealthyPercent;
    public float apeTotalInfectedPercent;
    public float apeTotalDeadPercent;
    public float apeXSpeciesInfectiousness;
    public float apeInfectiousness;
    public float apeRescueAbility;
    public float apeStrength;
    public float apeLethality;
    public float apeIntelligence;
    public float apeSurvival;
    public float apeSpeed;
    public float changeToHumanImmunity;
    public long apeHordeStash;
    public float apeHordeSpeed;
    public int daysSinceGlobalDrone;
    public float apePriorityLevelGlobal;
    public float migrationCountryDistanceMax;
    public float migrationDistanceWaterMod;
    public float migrationDistanceLandMod;

    /// <summary>
    /// These flags are plain ints with no bool wrapper, so their raw values are read and written as
    /// stored rather than normalised to 0 or 1.
    /// </summary>
    public int apeNoticed;
    public int intelligentApeNoticed;
    public int apeTotalLabs;
    public int apeMaxLabs;
    public int apeTotalColonies;
    public int apeMaxColonies;
    public int apeDaysSinceLastColonyBubble;
    public int apeColonyChance;
    public int apeNumCreateColonyAAUsed;

    public float labBaseResearch;
    public int labCounter;
    public int labSpawnThreshold;
    public float apeBonusPriorityGlobal;
    public int labDayCounter;
    public int apeTotalDestroyedLabs;
    public int apeEscapeFlag;
    public int genSysWorking;
    public int simianNarrativePath;

    public float colonyDNABoost;
    public float colonyInfectionBoost;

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
    public float sporeCounter;
    public float decayPercentReduction;
    public float geneCompressionCounter;
    /// <summary>
    /// These Flag-named fields are floats, so code that sets them stores floating-point values.
    /// Changing any of them to int keeps the size but changes how the bits at that offset are
    /// interpreted.
    /// </summary>
    public float nucleicAcidFlag;
    public float replicationOverloadFlag;
    public float interceptorOverloadFlag;
    public float apeIntelligenceFlag;
    public float recomputePathsFlag;
    public int transcendenceFlag;

    /// <summary>
    /// This field starts at -1, unlike the uninitialised fields around it, which start at 0. A
    /// freshly constructed instance therefore does not hold 0 here until something assigns it.
    /// </summary>
    public int nexusCountryNumber = -1;

    public int superCureCountryNumber = -1;

    public int trojanInfectiousness;
    public int trojanLethality;
    public int trojanPublicOrder;
    public int trojanDna;
    public int trojanInfected;


    //Vampires
    public int migrationCounter;

    public int _isVampire = 0;
    public bool isVampire
    {
        get { return _isVampire != 0; }
        set { _isVampire = (value == true) ? 1 : 0; }
    }

    public int _vday = 0;
    public bool vday
    {
        get { return _vday != 0; }
        set { _vday = (value == true) ? 1 : 0; }
    }

    public int _vdayDone = 0;
    public bool vdayDone
    {
        get { return _vdayDone != 0; }
        set { _vdayDone = (value == true) ? 1 : 0; }
    }

    public int _shadowDay = 0;
    public bool shadowDay
    {
        get { return _shadowDay != 0; }
        set { _shadowDay = (value == true) ? 1 : 0; }
    }

    public int vampireBonus;

    public int _shadowDayDone = 0;
    public bool shadowDayDone
    {
        get { return _shadowDayDone != 0; }
        set { _shadowDayDone = (value == true) ? 1 : 0; }
    }

    public int shadowDayCounter;
    public int vdayCounter;

    public int shadowDayLength;
    public int vdayLength;
    public int vampireInfectionBoost;
    public float castleHealingMod;
    public float castleColdClimateResearchMod;
    public int vampireStealthMod;
    public float vampireConversionMod;

    public int _shadowPlagueActive = 0;
    public bool shadowPlagueActive
    {
        get { return _shadowPlagueActive != 0; }
        set { _shadowPlagueActive = (value == true) ? 1 : 0; }
    }

    public float castleWealthyResearchMod;
    public float massHypnosisCost;
    public float vampireHypnosisImpact;
    public int numCastleBubblesWithoutTouch;
    public int castleDnaCounter;

    public float castleReturnSpeed;
    public float castleColdResearch;
    public float castleHotResearch;
    public float castleWealthyResearch;
    public float castleHeatClimateResearchMod;
    public float vcomAlert;
    public int pulseCastles;
    public float vampireActivity;
 
    public int vampireLabLastspawn;
    /// <summary>
    /// These longs sit between 4-byte ints; as above, Pack=4 inserts no padding to bring them to an
    /// 8-byte boundary.
    /// </summary>
    public long vampireConversionPot;
    public long vampireConversionPotTrigger;
    public int purityEnabledFlag;
    public int vampLabWorking;
    public int vampLabsDestroyed;
    public int vampLabsCurrent;
    public float globalVampireActivityBonus;

    public int vampireNarrativeStory;
    public int vampHealthIncrease;
    public int vampLabFortDnaBonus;
    public int vampRageCostZero;
    public int vampBloodRageCasulatiesIncreased;
    public int vampBloodRageBonusDna;
    public int vampBatRangeBonus;
    public int vampFlightCostsZero;
    public int vampMoreHealthFasterFlight;
    public int vampFlyFasterLoseHealth;
    public int vampAutomaticBloodRage;
    public int vampHealingBonus;
    public int vampLairDefenseBonus;
    public int vampActivityLairCountryBonus;
    public int vampLairDnaQuicker;
    public int castleNumber;
    public int fortDestroyedNumber;
    public int numberOfFortsCreated;
    public float fortDamageBonus;
    public float fortCureBonus;
    public float numberOfFortsToSpawn;
    public int maxVampLabs;
    public float vampHealSacrificeMod;
    public int lairDroneAttackTimer;
    public float lairDroneAttackDuration;
    public int templarDestroyed;
    public long vampireHordeStash;

    public int _vampireWin = 0;
    public bool vampireWin
    {
        get { return _vampireWin != 0; }
        set { _vampireWin = (value == true) ? 1 : 0; }
    }

    public int _vampireLoss = 0;
    public bool vampireLoss
    {
        get { return _vampireLoss != 0; }
        set { _vampireLoss = (value == true) ? 1 : 0; }
    }

    /// <summary>
    /// This is the last field, so appending new fields after it leaves every existing offset
    /// unchanged, whereas inserting anywhere earlier shifts them.
    /// </summary>
    public int brexitExecute;
}
