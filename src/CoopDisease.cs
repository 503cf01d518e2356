/*
 * Models one player's disease in a two-disease cooperative game. Nearly all of its numbers live in
 * a CoopDiseaseData record, which CoopDiseaseExternal initialises, advances each turn and checks,
 * and the overridden properties read and write that record directly. GameUpdate runs in a fixed
 * order: local bookkeeping and evo income, then CoopDiseaseExternal.DiseaseUpdate, then a
 * LocalDisease update for every country, then CoopDiseaseExternal.DiseasePostLocalUpdate with
 * world totals, and finally the comparisons against the other disease. The evolve and devolve
 * paths apply matching, opposite changes to this disease and its partner. Bonus icon rewards are
 * granted only on the server or in an AI game, and each one is announced through SendEvoPoints
 * before it is added locally.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class CoopDisease : Disease
{
    /// <summary>
    /// Backing record for most of the overridden properties below. It is handed as a whole to every
    /// CoopDiseaseExternal call, so a value the external side must see has to be written here
    /// rather than to a field of this class.
    /// </summary>
    public CoopDiseaseData mData;

    /// <summary>
    /// Gene bonuses that ApplyGene adds to. Of the four, only nexusBubbleDnaModifier is read in
    /// this class, where it raises the reward of a NEXUS_DNA bubble above its base of 1.
    /// </summary>
    public int coopLabsDestroyed;
    public int nexusYouSmashDnaModifier;
    public int nexusOpponentSmashDnaModifier;
    public int nexusBubbleDnaModifier;
    /// <summary>
    /// Summed by ApplyGene. The constructor never assigns it, so it begins at the float default of
    /// 0.
    /// </summary>
    public float nexusBonusTimeModifier;
    public int currentScore;
    public int spentPoints;
    public double totalAccumilatedPoints;
    /// <summary>
    /// Set to 1 or 0 by the evolve and devolve paths, according to the sign of a tech's
    /// changeToAllowSpontaneousInfectionFlag. A tech whose change is zero leaves it as it is.
    /// </summary>
    public int spontaneousInfectionFlag;
    /// <summary>
    /// These two flags are changed by the partner disease's techs, not by this disease's own.
    /// ApplyEvolveTech on the partner adds the tech's change and ApplyDeEvolveTech subtracts it, so
    /// the value is a running sum.
    /// </summary>
    public float DominationFlag;
    public float NexusSmashedFlag;
    public bool timeoutRandomPick;
    public bool randomStartLocation;
    /// <summary>
    /// Backing field for scenario. The setter keeps mData.isScenario in step with it.
    /// </summary>
    private string _scenario;
    public string diseaseTypeGui;

    /// <summary>
    /// DiseaseTurn at which the next free evo point is due. It starts at 0, so the first GameUpdate
    /// with any infection moves it forward. That first pass pays nothing, because the point is
    /// skipped on turn 0.
    /// </summary>
    private int regularIncomeTarget;
    /// <summary>
    /// Last DiseaseTurn seen by GameUpdate. Defeated-income payouts compare against it so that
    /// several GameUpdate calls within one DiseaseTurn accrue only once.
    /// </summary>
    private int lastDiseaseTurn;
    /// <summary>
    /// Fractional evo income carried between turns while this disease is defeated. Only whole units
    /// are moved into evoPoints.
    /// </summary>
    private float deadIncomeAcc;
    /// <summary>
    /// Set the first time totalInfected is above zero. Defeat-by-extinction is checked only after
    /// that, so a disease that has not yet placed its first infection is not counted as wiped out.
    /// </summary>
    private bool infectionStarted;
    /// <summary>
    /// Keeps the death-message block in GameUpdate to a single pass once its condition has held.
    /// </summary>
    private bool deathMessageShown;
    /// <summary>
    /// Fractional parasite corpse income carried between updates. Whole units move into evoPoints,
    /// and the remainder stays here.
    /// </summary>
    private float parasiteCorpseIncomeTurnDNAAcc;

    /// <summary>
    /// Tuning counters. Of these, only lethalBoostCounterMax is read in this class, as the base
    /// length of the nuke countdown.
    /// </summary>
    public int unscheduledCounterMax = 14;
    public int immuneShockCounterMax = 14;
    public int benignCounterMax = 30;
    public int infectBoostCounterMax = 30;
    public int lethalBoostCounterMax = 30;

    /// <summary>
    /// Display name of the player who owns this disease. It assumes the current game is a
    /// CooperativeGame. The local player's name is returned for the local disease. For the other
    /// disease it returns opponentPlayer's name, or, when no opponentPlayer exists, the name of
    /// GetTheirDisease.
    /// </summary>
    public string playerName
    {
        get
        {
            CooperativeGame game = CGameManager.game as CooperativeGame;
            return (this == game.myPlayer.disease) ? game.myPlayer.name : (game.opponentPlayer != null ? game.opponentPlayer.name : game.GetTheirDisease().name);
        }
    }

    /// <summary>
    /// Seeds mData with defaults before Initialise hands the record to CoopDiseaseExternal. Several
    /// long literals are the exact double values of single-precision constants such as 0.1f, 0.05f
    /// and 0.4f, widened when assigned to double fields.
    /// </summary>
    public CoopDisease()
    {
        mData = new CoopDiseaseData();
        mData.cureRequirementBase = 25000000.0;
        mData.cureBaseMultiplier = 1.0;
        mData.geneticDriftMax = 1.0;
        mData.nexusMinInfect = 8.0;
        mData.nexusBonusGene = 5.0;
        mData.globalInfectiousnessTopMultipler = 0.10000000149011612;
        mData.globalInfectiousnessBottomValue = 1.0;
        mData.globalSeverityTopMultipler = 0.10000000149011612;
        mData.globalSeverityBottomValue = 1.0;
        mData.globalLethalityTopMultipler = 0.05000000074505806;
        mData.globalLethalityBottomValue = 0.4000000059604645;
        mData.cureRequirementBaseMultipler = 1.4500000476837158;
        mData.infectedPointsPotChange = 5.0;
        mData.symptomCostIncrease = true;
        mData.abilityCostIncrease = true;
        mData.transmissionCostIncrease = true;
        mData.zdayDead = 1.0000000116860974E-07;
        mData.zombieConversionMod = 0.6899999976158142;
        mData.zombieDecay = 0.003000000026077032;
        mData.zombieInfect = 0.0010000000474974513;
        mData.zombieDecayTechMultiplier = 1.0;
        mData.globalZombieDecayMultiplier = 1.0;
        mData.hordeSpeed = 3.5;
        mData.hordeSize = 7.0;
        mData.reanimateSize = 0.03500000014901161;
        mData.hordeWaterSpeed = 0.25;
        mData.turnsUntilGameEnd = 100;
        mData.lethalityDelayTurns = -1;
        mData.mutationTrigger = 60.0;
        // int.MaxValue is the largest int, so a day count compared against these thresholds
        // reaches them only at the very limit of its range.
        mData.daysUntilMinifortPlaneSpawn = int.MaxValue;
        mData.daysToGameWin = int.MaxValue;
        mData.showExtraPopups = true;
        mData.numCheats = 0;
        mData.cheatFlags = 0;
        mData.countryOrigin = 0;
        mData.apeXSpeciesInfectiousness = 0.0;
        mData.apeInfectiousness = 0.0;
        mData.apeRescueAbility = 1.0;
        mData.apeMaxLabs = 3;
        mData.apeMaxColonies = 2;
        mData.apeDaysSinceLastColonyBubble = 0;
        mData.apeColonyChance = 0;
        mData.labBaseResearch = 25000.0;
        mData.migrationDistanceLandMod = 1.0;
        mData.migrationDistanceWaterMod = 1.0;
        mData.migrationCountryDistanceMax = 0.0;
        mData.apeHordeSpeed = 2.0;
        mData.apeStrength = 1.0;
        mData.droneThreshold = 350;
        mData.noIdeaFlag = 0;
        mData.sporeCounter = 0.0;
        mData.decayPercentReduction = 0.0;
        mData.geneCompressionCounter = 0.0;
        mData.nucleicAcidFlag = 0.0;
        mData.replicationOverloadFlag = 0.0;
        mData.interceptorOverloadFlag = 0.0;
        mData.apeIntelligenceFlag = 0.0;
        mData.recomputePathsFlag = 0.0;
        mData.transcendenceFlag = 0;

        // NonControlInfectMod and NonControlLethalMod are the base terms of controlInfection and
        // controlLethality in GameUpdate, so they start at 1. The attack and defence terms start
        // at 0 and move only through techs and genes.
        NonControlInfectMod = 1f;
        NonControlInfectAttack = 0f;
        ControlInfectDefence = 0f;
        NonControlLethalMod = 1f;
        NonControlLethalAttack = 0f;
        ControlLethalDefence = 0f;

        nexusBubbleDnaModifier = 0;
        nexusYouSmashDnaModifier = 0;
        nexusOpponentSmashDnaModifier = 0;
        tARandomMutations = false;
        // evolveCostMultiplier starts at 1 because ApplyGene multiplies gene factors into it; a
        // starting 0 would hold it at 0. corpseIncomeMultiplier starts at 0 because techs add to
        // it.
        evolveCostMultiplier = 1f;
        corpseIncomeMultiplier = 0f;
        NexusSmashedFlag = 0f;

        // Per-game progress state. None of it lives in mData, so CoopDiseaseExternal never sees
        // it.
        lastDiseaseTurn = 0;
        deadIncomeAcc = 0;
        infectionStarted = false;
        isDefeated = false;
        isPartnerDefeated = false;
        deathMessageShown = false;
        // coopLabCounter, isDefeated and isPartnerDefeated are properties over mData, so these
        // resets reach the external record too.
        coopLabCounter = 0;
        coopLabsDestroyed = 0;

        // Stats
        accumulatedInfections = 0.0f;
        // Statistics totals. GameUpdate adds to them only for the local player's disease.
        accumulatedCures = 0.0f;
        accumulatedZombies = 0.0f;
        accumulatedIntelligentApes = 0.0f;
        bubblesPopped = 0.0f;

        // nukeTimer at 0 is idle. Setting it negative makes the next GameUpdate start a countdown,
        // and reaching 0 while nukeArmed is set spawns the NUKE icon.
        nuclearCountryChosen = false;
        nukeArmed = false;
        nukeTimer = 0;
        // fungusSporeTick below 0 means no spore release is scheduled, and the next FUNGUS update
        // picks one. turnsSinceFungusSporeReleased starts at 999, the cap GameUpdate holds it to.
        fungusSporeTick = -1;
        turnsSinceFungusSporeReleased = 999;
        parasiteCorpseIncomeTurnDNA = 0f;

        // parasiteSeverityIncBuffer counts pending severity rolls. The partner disease adds one
        // per tech it evolves, and GameUpdate drains them all.
        parasiteSeverityIncBuffer = 0;
        parasiteTotalSeverityFromOther = 0;

        // Techs passed to EvolveTech while CoopDiseaseExternal has no pointer for mData. They are
        // queued here instead of being applied.
        preload = new List<Technology>();
    }

    /// <summary>
    /// Self-check of the CoopDiseaseExternal round trip, reporting through the Unity log. Four
    /// records with globalInfectedPercent set to 0.5, 1.5, 2.5 and 3.5 are registered with
    /// SetDiseases and logged before and after the test. Two further records start equal. Only e
    /// receives the expected deltas, and each check passes only if DiseaseTest leaves d equal to e
    /// in that field.
    /// </summary>
    public static void TestLibrary()
    {
        var d = new CoopDiseaseData();
        var e = new CoopDiseaseData();

        var cs = new CoopDiseaseData[4];
        for (int i = 0; i < cs.Length; i++)
        {
            cs[i] = new CoopDiseaseData();
            cs[i].globalInfectedPercent = 0.5f + i;
            Debug.Log("BEFORE " + i + ": " + cs[i].globalInfectedPercent);
        }
        // The AFTER loop at the end prints these same records, which shows whether any of them
        // changed during the test.
        CoopDiseaseExternal.SetDiseases(cs);

        // Chained assignment writes one value to both records, so d and e start identical in every
        // field the tests compare.
        e.globalInfectedPercent = d.globalInfectedPercent = 4;
        e.totalInfected = d.totalInfected = 10;
        e.totalFlaskEmpty = d.totalFlaskEmpty = 3;
        e.infectedCountryCount = d.infectedCountryCount = 2;
        e.zombiesThisTurn = d.zombiesThisTurn = 17;
        e.hordeWaterSpeed = d.hordeWaterSpeed = 5.5;
        e.nexusMinInfect = d.nexusMinInfect = 7.3f;
        e.nexusBonus = d.nexusBonus = false;
        e.totalControlledInfected = d.totalControlledInfected = 18;
        e.diseaseType = d.diseaseType = Disease.EDiseaseType.REANIMA;
        e.numCheats = d.numCheats = 3;
        e.cheatFlags = d.cheatFlags = (Disease.GetCheatFlag(Disease.ECheatType.IMMUNE) | Disease.GetCheatFlag(Disease.ECheatType.LUCKY_DIP) | Disease.GetCheatFlag(Disease.ECheatType.SHUFFLE));
        e.apeBonusPriorityGlobal = d.apeBonusPriorityGlobal = 14.0;
        e.populationImmunity = d.populationImmunity = 0.1f;
        e.simianNarrativePath = d.simianNarrativePath = 3;
        e.recomputePathsFlag = d.recomputePathsFlag = 0.0;
        e.superCureCountryNumber = d.superCureCountryNumber = 23;

        // Expected results: e holds what d should contain after DiseaseTest, including flags that
        // only e sets, such as isScenario, the TURBO cheat bit and fortDifficultyModifier.
        e.totalInfected += 57000;
        e.totalFlaskEmpty += 666;
        e.infectedCountryCount += 777;
        e.zombiesThisTurn += 93;
        // The 0.34f and 0.123f literals are widened float values, not exact decimals. For the
        // exact comparison below to pass, the external side must add the same widened amounts.
        e.hordeWaterSpeed += 0.34f;
        e.nexusMinInfect += 0.123f;
        e.nexusBonus = true;
        e.totalControlledInfected += 67;
        e.diseaseType = Disease.EDiseaseType.NECROA;
        e.fortDifficultyModifier = 0.5;
        e.isScenario = true;
        e.cheatFlags |= Disease.GetCheatFlag(Disease.ECheatType.TURBO);
        e.apeBonusPriorityGlobal += 50.0;
        e.populationImmunity += 19.0;
        e.simianNarrativePath += 2;
        e.recomputePathsFlag += 1;
        e.superCureCountryNumber += 1;

        // Only d goes through the external test; e is never passed anywhere, so it acts as the
        // reference.
        CoopDiseaseExternal.DiseaseTest(d);

        // Every check uses exact != comparison, even on floating-point fields. A mismatch logs a
        // warning, and a match logs a success line with the test number.
        if (d.totalInfected != e.totalInfected) Debug.LogWarning("DISEASE TEST 0 FAIL: " + d.totalInfected + " != " + e.totalInfected);
        else Debug.Log("DISEASE TEST 0 SUCCEED");

        if (d.totalFlaskEmpty != e.totalFlaskEmpty) Debug.LogWarning("DISEASE TEST 1 FAIL: " + d.totalFlaskEmpty + " != " + e.totalFlaskEmpty);
        else Debug.Log("DISEASE TEST 1 SUCCEED");

        if (d.infectedCountryCount != e.infectedCountryCount) Debug.LogWarning("DISEASE TEST 2 FAIL");
        else Debug.Log("DISEASE TEST 2 SUCCEED");

        if (d.zombiesThisTurn != e.zombiesThisTurn) Debug.LogWarning("DISEASE TEST 3 FAIL: " + d.zombiesThisTurn + " != " + e.zombiesThisTurn);
        else Debug.Log("DISEASE TEST 3 SUCCEED");

        if (d.hordeWaterSpeed != e.hordeWaterSpeed) Debug.LogWarning("DISEASE TEST 4 FAIL");
        else Debug.Log("DISEASE TEST 4 SUCCEED");

        if (d.nexusMinInfect != e.nexusMinInfect) Debug.LogWarning("DISEASE TEST 5 FAIL");
        else Debug.Log("DISEASE TEST 5 SUCCEED");

        if (d.nexusBonus != e.nexusBonus) Debug.LogWarning("DISEASE TEST 6 FAIL");
        else Debug.Log("DISEASE TEST 6 SUCCEED");

        if (d.totalControlledInfected != e.totalControlledInfected) Debug.LogWarning("DISEASE TEST 7 FAIL");
        else Debug.Log("DISEASE TEST 7 SUCCEED");

        if (d.diseaseType != e.diseaseType) Debug.LogWarning("DISEASE TEST 8 FAIL");
        else Debug.Log("DISEASE TEST 8 SUCCEED");

        if (d.fortDifficultyModifier != e.fortDifficultyModifier) Debug.LogWarning("DISEASE TEST 9 FAIL");
        else Debug.Log("DISEASE TEST 9 SUCCEED");

        if (d.isScenario != e.isScenario) Debug.LogWarning("DISEASE TEST 10 FAIL");
        else Debug.Log("DISEASE TEST 10 SUCCEED");

        if (d.cheatFlags != e.cheatFlags) Debug.LogWarning("DISEASE TEST 11 FAIL");
        else Debug.Log("DISEASE TEST 11 SUCCEED");

        if (d.populationImmunity != e.populationImmunity) Debug.LogWarning("DISEASE TEST 12 FAIL");
        else Debug.Log("DISEASE TEST 12 SUCCEED");

        if (d.apeBonusPriorityGlobal != e.apeBonusPriorityGlobal) Debug.LogWarning("DISEASE TEST 13 FAIL");
        else Debug.Log("DISEASE TEST 13 SUCCEED");

        if (d.simianNarrativePath != e.simianNarrativePath) Debug.LogWarning("DISEASE TEST 14 FAIL");
        else Debug.Log("DISEASE TEST 14 SUCCEED");

        if (d.superCureCountryNumber != e.superCureCountryNumber) Debug.LogWarning("DISEASE TEST 15 FAIL");
        else Debug.Log("DISEASE TEST 15 SUCCEED");

        // Logs the registered records again so they can be compared with the BEFORE lines.
        for (int i = 0; i < cs.Length; i++)
        {
            Debug.Log("AFTER " + i + ": " + cs[i].globalInfectedPercent);
        }
    }

    /// <summary>
    /// The overrides from here on forward straight to mData. Fields that mData holds as double are
    /// narrowed to float on read, so precision beyond a float is lost through these getters.
    /// </summary>
    public override int id { get { return mData.id; } set { mData.id = value; } }
    /// <summary>
    /// Each write through this setter adds a LOG_MESSAGE event to the replay data, and a compound
    /// update such as evoPoints += n counts as a write. GameUpdate writes mData.evoPoints directly
    /// for its own income, so that income is not logged.
    /// </summary>
    public override int evoPoints { get { return mData.evoPoints; } set { CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, this, "MPDisease[" + name + "].data - SET EVO:" + value); mData.evoPoints = value; } }
    public override bool closedBordersSpreadEnhance { get { return mData.closedBordersSpreadEnhance; } set { mData.closedBordersSpreadEnhance = value; } }
    public override bool nexusBonus { get { return mData.nexusBonus; } set { mData.nexusBonus = value; } }
    public override float globalInfectiousness { get { return (float)mData.globalInfectiousness; } set { mData.globalInfectiousness = value; } }
    public override float globalInfectiousnessMax { get { return (float)mData.globalInfectiousnessMax; } set { mData.globalInfectiousnessMax = value; } }
    public override float globalSeverity { get { return (float)mData.globalSeverity; } set { mData.globalSeverity = value; } }
    public override float globalSeverityMax { get { return (float)mData.globalSeverityMax; } set { mData.globalSeverityMax = value; } }
    public override float globalLethality { get { return (float)mData.globalLethality; } set { mData.globalLethality = value; } }
    public override float globalLethalityMax { get { return (float)mData.globalLethalityMax; } set { mData.globalLethalityMax = value; } }
    public override float cureRequirements { get { return (float)mData.cureRequirements; } set { mData.cureRequirements = value; } }
    public override float cureRequirementBase { get { return (float)mData.cureRequirementBase; } set { mData.cureRequirementBase = value; } }

    public override float cureBaseMultiplier { get { return (float)mData.cureBaseMultiplier; } set { mData.cureBaseMultiplier = value; } }
    public override float researchInefficiencyMultiplier { get { return (float)mData.researchInefficiencyMultiplier; } set { mData.researchInefficiencyMultiplier = value; } }
    public override float researchInefficiency { get { return (float)mData.researchInefficiency; } set { mData.researchInefficiency = value; } }

    public override float globalCureResearch { get { return (float)mData.globalCureResearch; } set { mData.globalCureResearch = value; } }
    public override float globalCureResearchThisTurn { get { return (float)mData.globalCureResearchThisTurn; } set { mData.globalCureResearchThisTurn = value; } }
    public override float cureCompletePercent { get { return (float)mData.cureCompletePercent; } set { mData.cureCompletePercent = value; } }
    public override float globalAirRate { get { return (float)mData.globalAirRate; } set { mData.globalAirRate = value; } }
    public override float globalSeaRate { get { return (float)mData.globalSeaRate; } set { mData.globalSeaRate = value; } }
    public override float globalLandRate { get { return (float)mData.globalLandRate; } set { mData.globalLandRate = value; } }
    public override float globalInfectedPercent { get { return (float)mData.globalInfectedPercent; } set { mData.globalInfectedPercent = value; } }
    public override float globalZombiePercent { get { return (float)mData.globalZombiePercent; } set { mData.globalZombiePercent = value; } }
    public override float infectedPointsPotAll { get { return (float)mData.infectedPointsPotAll; } set { mData.infectedPointsPotAll = value; } }
    public override float infectedPointsPot { get { return (float)mData.infectedPointsPot; } set { mData.infectedPointsPot = value; } }
    /// <summary>
    /// Total DNA gained from bubbles. DNA and DOUBLE_INFECTED_DNA clicks add to it, but NEXUS_DNA
    /// clicks do not.
    /// </summary>
    public override int dnaPointsGained { get { return mData.dnaPointsGained; } set { mData.dnaPointsGained = value; } }
    public override float globalSeverityPlusLethality { get { return (float)mData.globalSeverityPlusLethality; } set { mData.globalSeverityPlusLethality = value; } }
    public override int natCatCounter { get { return mData.natCatCounter; } set { mData.natCatCounter = value; } }
    public override int turnNumber { get { return mData.turnNumber; } set { mData.turnNumber = value; } }
    public override float uncontrolledAttackBias { get { return (float)mData.uncontrolledAttackBias; } set { mData.uncontrolledAttackBias = value; } }

    public override int evoPointsSpent { get { return mData.evoPointsSpent; } set { mData.evoPointsSpent = value; } }
    public override int evoPointsPrevTurn { get { return mData.evoPointsPrevTurn; } set { mData.evoPointsPrevTurn = value; } }
    public override int numTurnsWithoutEvoChange { get { return mData.numTurnsWithoutEvoChange; } set { mData.numTurnsWithoutEvoChange = value; } }
    /// <summary>
    /// Grows by one every third DiseaseTurn and is reset by DNA-type bubble clicks. It adds
    /// straight to the spawn threshold for the next DNA bubble.
    /// </summary>
    public override int evoBoost { get { return mData.evoBoost; } set { mData.evoBoost = value; } }
    public override int symptomExtraCost { get { return mData.symptomExtraCost; } set { mData.symptomExtraCost = value; } }
    public override int abilityExtraCost { get { return mData.abilityExtraCost; } set { mData.abilityExtraCost = value; } }
    public override int transmissionExtraCost { get { return mData.transmissionExtraCost; } set { mData.transmissionExtraCost = value; } }
    public override bool symptomCostIncrease { get { return mData.symptomCostIncrease; } set { mData.symptomCostIncrease = value; } }
    public override bool abilityCostIncrease { get { return mData.abilityCostIncrease; } set { mData.abilityCostIncrease = value; } }
    public override bool transmissionCostIncrease { get { return mData.transmissionCostIncrease; } set { mData.transmissionCostIncrease = value; } }
    public override float geneticDrift { get { return (float)mData.geneticDrift; } set { mData.geneticDrift = value; } }
    public override float geneticDriftMax { get { return (float)mData.geneticDriftMax; } set { mData.geneticDriftMax = value; } }

    public override int numDNABubbles { get { return mData.numDNABubbles; } set { mData.numDNABubbles = value; } }
    public override int numDNABubblesWithoutTouch { get { return mData.numDNABubblesWithoutTouch; } set { mData.numDNABubblesWithoutTouch = value; } }
    public override int numCureBubblesWithoutTouch { get { return mData.numCureBubblesWithoutTouch; } set { mData.numCureBubblesWithoutTouch = value; } }
    public override int numInfectBubblesWithoutTouch { get { return mData.numInfectBubblesWithoutTouch; } set { mData.numInfectBubblesWithoutTouch = value; } }
    /// <summary>
    /// Signed bubble bias. A positive value gives a chance of one extra point, a negative value
    /// gives a chance of one point less, and the chance grows with the size of the value.
    /// </summary>
    public override int orangeBubbleMult { get { return mData.orangeBubbleMult; } set { mData.orangeBubbleMult = value; } }
    public override int redBubbleMult { get { return mData.redBubbleMult; } set { mData.redBubbleMult = value; } }
    /// <summary>
    /// When set, clicking a CURE bubble also pays 2 to 5 bonus evo points.
    /// </summary>
    public override bool blueBubbleBonusDNA { get { return mData.blueBubbleBonusDNA; } set { mData.blueBubbleBonusDNA = value; } }

    public override bool bubbleAutopress { get { return mData.bubbleAutopress; } set { mData.bubbleAutopress = value; } }

    /// <summary>
    /// Set when GameUpdate spawns a regular DNA bubble and cleared when one is clicked. While it is
    /// set, no new regular DNA bubble spawns.
    /// </summary>
    public override bool dnaBubbleShowing { get { return mData.dnaBubbleShowing; } set { mData.dnaBubbleShowing = value; } }

    /// <summary>
    /// Devolve base costs and their growth values. Initialise sets the growth values from
    /// difficulty.
    /// </summary>
    public override int symptomDevolveCost { get { return mData.symptomDevolveCost; } set { mData.symptomDevolveCost = value; } }
    public override int symptomDevolveCostIncrease { get { return mData.symptomDevolveCostIncrease; } set { mData.symptomDevolveCostIncrease = value; } }
    public override int transmissionDevolveCost { get { return mData.transmissionDevolveCost; } set { mData.transmissionDevolveCost = value; } }
    public override int transmissionDevolveCostIncrease { get { return mData.transmissionDevolveCostIncrease; } set { mData.transmissionDevolveCostIncrease = value; } }
    public override int abilityDevolveCost { get { return mData.abilityDevolveCost; } set { mData.abilityDevolveCost = value; } }
    public override int abilityDevolveCostIncrease { get { return mData.abilityDevolveCostIncrease; } set { mData.abilityDevolveCostIncrease = value; } }

    /// <summary>
    /// GameUpdate takes a copy of cureFlag before the external update. A change from false to true
    /// during that update gives the partner disease 10 evo points.
    /// </summary>
    public override bool cureFlag { get { return mData.cureFlag; } set { mData.cureFlag = value; } }
    public override bool cureFlagOverride { get { return mData.cureFlagOverride; } set { mData.cureFlagOverride = value; } }
    public override bool diseaseNoticed { get { return mData.diseaseNoticed; } set { mData.diseaseNoticed = value; } }

    public override float wealthy { get { return (float)mData.wealthy; } set { mData.wealthy = value; } }
    public override float poverty { get { return (float)mData.poverty; } set { mData.poverty = value; } }
    public override float urban { get { return (float)mData.urban; } set { mData.urban = value; } }
    public override float rural { get { return (float)mData.rural; } set { mData.rural = value; } }
    public override float hot { get { return (float)mData.hot; } set { mData.hot = value; } }
    public override float cold { get { return (float)mData.cold; } set { mData.cold = value; } }
    public override float humid { get { return (float)mData.humid; } set { mData.humid = value; } }
    public override float arid { get { return (float)mData.arid; } set { mData.arid = value; } }

    public override float landTransmission { get { return (float)mData.landTransmission; } set { mData.landTransmission = value; } }
    public override float seaTransmission { get { return (float)mData.seaTransmission; } set { mData.seaTransmission = value; } }
    public override float airTransmission { get { return (float)mData.airTransmission; } set { mData.airTransmission = value; } }
    public override float corpseTransmission { get { return (float)mData.corpseTransmission; } set { mData.corpseTransmission = value; } }

    public override float mutation { get { return (float)mData.mutation; } set { mData.mutation = value; } }
    /// <summary>
    /// The partner's devolve path scales mutationTrigger down and clamps mutationCounter between
    /// 35% and 92% of the new trigger.
    /// </summary>
    public override float mutationCounter { get { return (float)mData.mutationCounter; } set { mData.mutationCounter = value; } }
    public override float mutationTrigger { get { return (float)mData.mutationTrigger; } set { mData.mutationTrigger = value; } }
    public override bool transmissionRandomMutations { get { return mData.transmissionRandomMutations; } set { mData.transmissionRandomMutations = value; } }
    public override bool abilityRandomMutations { get { return mData.abilityRandomMutations; } set { mData.abilityRandomMutations = value; } }
    public override bool mutatedThisTurn { get { return mData.mutatedThisTurn; } set { mData.mutatedThisTurn = value; } }

    public override float nexusMinInfect { get { return (float)mData.nexusMinInfect; } set { mData.nexusMinInfect = value; } }
    public override float nexusBonusGene { get { return (float)mData.nexusBonusGene; } set { mData.nexusBonusGene = value; } }

    public override float globalInfectiousnessTopMultipler { get { return (float)mData.globalInfectiousnessTopMultipler; } set { mData.globalInfectiousnessTopMultipler = value; } }
    public override float globalInfectiousnessBottomValue { get { return (float)mData.globalInfectiousnessBottomValue; } set { mData.globalInfectiousnessBottomValue = value; } }
    public override float globalSeverityTopMultipler { get { return (float)mData.globalSeverityTopMultipler; } set { mData.globalSeverityTopMultipler = value; } }
    public override float globalSeverityBottomValue { get { return (float)mData.globalSeverityBottomValue; } set { mData.globalSeverityBottomValue = value; } }
    public override float globalLethalityTopMultipler { get { return (float)mData.globalLethalityTopMultipler; } set { mData.globalLethalityTopMultipler = value; } }
    public override float globalLethalityBottomValue { get { return (float)mData.globalLethalityBottomValue; } set { mData.globalLethalityBottomValue = value; } }
    public override float cureRequirementBaseMultipler { get { return (float)mData.cureRequirementBaseMultipler; } set { mData.cureRequirementBaseMultipler = value; } }
    public override float infectedPointsPotChange { get { return (float)mData.infectedPointsPotChange; } set { mData.infectedPointsPotChange = value; } }

    public override int difficulty { get { return mData.difficulty; } set { mData.difficulty = value; } }
    public override float difficultyVariable { get { return (float)mData.difficultyVariable; } set { mData.difficultyVariable = value; } }
    public override bool zday { get { return mData.zday; } set { mData.zday = value; } }
    public override bool zdayDone { get { return mData.zdayDone; } set { mData.zdayDone = value; } }
    public override bool firstFortSelected { get { return mData.firstFortSelected; } set { mData.firstFortSelected = value; } }
    public override int zdayCounter { get { return mData.zdayCounter; } set { mData.zdayCounter = value; } }
    public override int zombieDecreaseTurnCount { get { return mData.zombieDecreaseTurnCount; } set { mData.zombieDecreaseTurnCount = value; } }
    public override int zdayLength { get { return mData.zdayLength; } set { mData.zdayLength = value; } }
    public override int daysUntilMinifortPlaneSpawn { get { return mData.daysUntilMinifortPlaneSpawn; } set { mData.daysUntilMinifortPlaneSpawn = value; } }
    public override int fortSelectionDay { get { return mData.fortSelectionDay; } set { mData.fortSelectionDay = value; } }
    public override int numAliveForts { get { return mData.numAliveForts; } set { mData.numAliveForts = value; } }
    public override float zdayDead { get { return (float)mData.zdayDead; } set { mData.zdayDead = value; } }
    public override float zdayInfected { get { return (float)mData.zdayInfected; } set { mData.zdayInfected = value; } }
    public override float zombieConversionMod { get { return (float)mData.zombieConversionMod; } set { mData.zombieConversionMod = value; } }
    public override float zombieCombatStrength { get { return (float)mData.zombieCombatStrength; } set { mData.zombieCombatStrength = value; } }
    public override float humanCombatStrength { get { return (float)mData.humanCombatStrength; } set { mData.humanCombatStrength = value; } }
    public override float zombieDecay { get { return (float)mData.zombieDecay; } set { mData.zombieDecay = value; } }
    public override float zombieInfect { get { return (float)mData.zombieInfect; } set { mData.zombieInfect = value; } }
    public override float zombieDecayTechMultiplier { get { return (float)mData.zombieDecayTechMultiplier; } set { mData.zombieDecayTechMultiplier = value; } }
    public override float globalZombieDecayMultiplier { get { return (float)mData.globalZombieDecayMultiplier; } set { mData.globalZombieDecayMultiplier = value; } }
    public override float hiZombifiedPopulation { get { return (float)mData.hiZombifiedPopulation; } set { mData.hiZombifiedPopulation = value; } }
    public override float fortDifficultyModifier { get { return (float)mData.fortDifficultyModifier; } set { mData.fortDifficultyModifier = value; } }
    public override float globalDecayChance { get { return (float)mData.globalDecayChance; } set { mData.globalDecayChance = value; } }
    public override float globalBattleVictoryCount { get { return (float)mData.globalBattleVictoryCount; } set { mData.globalBattleVictoryCount = value; } }
    public override bool hotDecayFlag { get { return mData.hotDecayFlag; } set { mData.hotDecayFlag = value; } }
    public override int _ep2 { get { return mData._ep2; } set { mData._ep2 = value; } }
    public override float hordeSpeed { get { return (float)mData.hordeSpeed; } set { mData.hordeSpeed = value; } }
    public override float hordeSize { get { return (float)mData.hordeSize; } set { mData.hordeSize = value; } }
    public override float reanimateSize { get { return (float)mData.reanimateSize; } set { mData.reanimateSize = value; } }
    public override float hordeWaterSpeed { get { return (float)mData.hordeWaterSpeed; } set { mData.hordeWaterSpeed = value; } }
    public override float reanimateZombieCombatStrengthMod { get { return (float)mData.reanimateZombieCombatStrengthMod; } set { mData.reanimateZombieCombatStrengthMod = value; } }
    public override float wimpFlag { get { return (float)mData.wimpFlag; } set { mData.wimpFlag = value; } }
    public override int aaCostModifier { get { return mData.aaCostModifier; } set { mData.aaCostModifier = value; } }
    public override bool zombieWin { get { return mData.zombieWin; } set { mData.zombieWin = value; } }
    public override bool zombieLoss { get { return mData.zombieLoss; } set { mData.zombieLoss = value; } }
    public override bool isSpeedRun { get { return mData.isSpeedRun; } set { mData.isSpeedRun = value; } }
    public override bool showExtraPopups { get { return mData.showExtraPopups; } set { mData.showExtraPopups = value; } }

    public override float wormPlaneChance { get { return (float)mData.wormPlaneChance; } set { mData.wormPlaneChance = value; } }
    public override int wormBubbleLastDay { get { return mData.wormBubbleLastDay; } set { mData.wormBubbleLastDay = value; } }
    public override int numWormBubblesWithoutTouch { get { return mData.numWormBubblesWithoutTouch; } set { mData.numWormBubblesWithoutTouch = value; } }
    public override int daysToGameWin { get { return mData.daysToGameWin; } set { mData.daysToGameWin = value; } }
    public override int wormBubbleHiddenStatus { get { return mData.wormBubbleHiddenStatus; } set { mData.wormBubbleHiddenStatus = value; } }

    public override long totalInfected { get { return mData.totalInfected; } set { mData.totalInfected = value; } }
    public override long totalControlledInfected { get { return mData.totalControlledInfected; } set { mData.totalControlledInfected = value; } }
    public override long totalDead { get { return mData.totalDead; } set { mData.totalDead = value; } }
    public override long totalKilled { get { return mData.totalKilled; } set { mData.totalKilled = value; } }
    public override long totalZombie { get { return mData.totalZombie; } set { mData.totalZombie = value; } }
    public override long totalHealthy { get { return mData.totalHealthy; } set { mData.totalHealthy = value; } }
    public override long totalUninfected { get { return mData.totalUninfected; } set { mData.totalUninfected = value; } }
    public override long infectedThisTurn { get { return mData.infectedThisTurn; } set { mData.infectedThisTurn = value; } }
    public override long deadThisTurn { get { return mData.deadThisTurn; } set { mData.deadThisTurn = value; } }
    public override long zombiesThisTurn { get { return mData.zombiesThisTurn; } set { mData.zombiesThisTurn = value; } }
    public override long infectedApesThisTurn { get { return mData.infectedApesThisTurn; } set { mData.infectedApesThisTurn = value; } }
    public override double averageInfected { get { return mData.averageInfected; } set { mData.averageInfected = value; } }
    public override double averageDead { get { return mData.averageDead; } set { mData.averageDead = value; } }

    public override float globalPriority { get { return (float)mData.globalPriority; } set { mData.globalPriority = value; } }
    public override float globalAwareness { get { return (float)mData.globalAwareness; } set { mData.globalAwareness = value; } }
    public override float cureResearchAllocationAverage { get { return (float)mData.cureResearchAllocationAverage; } set { mData.cureResearchAllocationAverage = value; } }
    public override float publicOrderAverage { get { return (float)mData.publicOrderAverage; } set { mData.publicOrderAverage = value; } }
    public override float bonusPriority { get { return (float)mData.bonusPriority; } set { mData.bonusPriority = value; } }
    public override int priorityCounter { get { return mData.priorityCounter; } set { mData.priorityCounter = value; } }
    public override int recentEventCounter { get { return mData.recentEventCounter; } set { mData.recentEventCounter = value; } }
    public override float globalDeadPercent { get { return (float)mData.globalDeadPercent; } set { mData.globalDeadPercent = value; } }
    public override float globalHealthyPercent { get { return (float)mData.globalHealthyPercent; } set { mData.globalHealthyPercent = value; } }
    public override float globalUninfectedPercent { get { return (float)mData.globalUninfectedPercent; } set { mData.globalUninfectedPercent = value; } }
    public override float globalKilledPercent { get { return (float)mData.globalKilledPercent; } set { mData.globalKilledPercent = value; } }
    public override float globalDeadPriority { get { return (float)mData.globalDeadPriority; } set { mData.globalDeadPriority = value; } }
    public override float researchFocusPriority { get { return (float)mData.researchFocusPriority; } set { mData.researchFocusPriority = value; } }
    public override float researchFocusMod { get { return (float)mData.researchFocusMod; } set { mData.researchFocusMod = value; } }

    public override int infectedCountryCount { get { return mData.infectedCountryCount; } set { mData.infectedCountryCount = value; } }
    public override int uninfectedCountryCount { get { return mData.uninfectedCountryCount; } set { mData.uninfectedCountryCount = value; } }
    public override int lethalityDelayTurns { get { return mData.lethalityDelayTurns; } set { mData.lethalityDelayTurns = value; } }
    public override int turnsUntilGameEnd { get { return mData.turnsUntilGameEnd; } set { mData.turnsUntilGameEnd = value; } }
    public override int totalFlaskBroken { get { return mData.totalFlaskBroken; } set { mData.totalFlaskBroken = value; } }
    public override int totalFlaskResearched { get { return mData.totalFlaskResearched; } set { mData.totalFlaskResearched = value; } }
    public override int totalFlaskEmpty { get { return mData.totalFlaskEmpty; } set { mData.totalFlaskEmpty = value; } }
    /// <summary>
    /// diseaseType chooses the type-specific branches in GameUpdate: NEURAX bubble timing,
    /// BIO_WEAPON surges, FUNGUS spores and PARASITE corpse income.
    /// </summary>
    public override Disease.EDiseaseType diseaseType { get { return mData.diseaseType; } set { mData.diseaseType = value; } }

    public override float zombieTechMummy { get { return (float)mData.zombieTechMummy; } set { mData.zombieTechMummy = value; } }

    public override int _t2 { get { return mData._t2; } set { mData._t2 = value; } }
    public override bool isScenario { get { return mData.isScenario; } set { mData.isScenario = value; } }
    public override int numCheats { get { return mData.numCheats; } set { mData.numCheats = value; } }
    /// <summary>
    /// Initialise logs an error when this is nonzero, but it does not clear the flags.
    /// </summary>
    public override int cheatFlags { get { return mData.cheatFlags; } set { mData.cheatFlags = value; } }
    public override int countryOrigin { get { return mData.countryOrigin; } set { mData.countryOrigin = value; } }
    public override float populationImmunity { get { return (float)mData.populationImmunity; } set { mData.populationImmunity = value; } }
    public override float apeTotalHealthy { get { return (float)mData.apeTotalHealthy; } set { mData.apeTotalHealthy = value; } }
    public override float apeTotalInfected { get { return (float)mData.apeTotalInfected; } set { mData.apeTotalInfected = value; } }
    public override float apeTotalDead { get { return (float)mData.apeTotalDead; } set { mData.apeTotalDead = value; } }
    public override float apeTotalAliveGlobal { get { return (float)mData.apeTotalAliveGlobal; } set { mData.apeTotalAliveGlobal = value; } }
    public override float apeTotalHealthyPercent { get { return (float)mData.apeTotalHealthyPercent; } set { mData.apeTotalHealthyPercent = value; } }
    public override float apeTotalInfectedPercent { get { return (float)mData.apeTotalInfectedPercent; } set { mData.apeTotalInfectedPercent = value; } }
    public override float apeTotalDeadPercent { get { return (float)mData.apeTotalDeadPercent; } set { mData.apeTotalDeadPercent = value; } }
    public override float apeXSpeciesInfectiousness { get { return (float)mData.apeXSpeciesInfectiousness; } set { mData.apeXSpeciesInfectiousness = value; } }
    public override float apeInfectiousness { get { return (float)mData.apeInfectiousness; } set { mData.apeInfectiousness = value; } }
    public override float apeRescueAbility { get { return (float)mData.apeRescueAbility; } set { mData.apeRescueAbility = value; } }
    public override float apeStrength { get { return (float)mData.apeStrength; } set { mData.apeStrength = value; } }
    public override float apeLethality { get { return (float)mData.apeLethality; } set { mData.apeLethality = value; } }
    public override float apeIntelligence { get { return (float)mData.apeIntelligence; } set { mData.apeIntelligence = value; } }
    public override float apeSurvival { get { return (float)mData.apeSurvival; } set { mData.apeSurvival = value; } }
    public override float apeSpeed { get { return (float)mData.apeSpeed; } set { mData.apeSpeed = value; } }
    public override float changeToHumanImmunity { get { return (float)mData.changeToHumanImmunity; } set { mData.changeToHumanImmunity = value; } }
    public override long apeHordeStash { get { return mData.apeHordeStash; } set { mData.apeHordeStash = value; } }
    public override float apeHordeSpeed { get { return (float)mData.apeHordeSpeed; } set { mData.apeHordeSpeed = value; } }
    public override int daysSinceGlobalDrone { get { return mData.daysSinceGlobalDrone; } set { mData.daysSinceGlobalDrone = value; } }
    public override float apePriorityLevelGlobal { get { return (float)mData.apePriorityLevelGlobal; } set { mData.apePriorityLevelGlobal = value; } }
    public override float migrationCountryDistanceMax { get { return (float)mData.migrationCountryDistanceMax; } set { mData.migrationCountryDistanceMax = value; } }
    public override float migrationDistanceWaterMod { get { return (float)mData.migrationDistanceWaterMod; } set { mData.migrationDistanceWaterMod = value; } }
    public override float migrationDistanceLandMod { get { return (float)mData.migrationDistanceLandMod; } set { mData.migrationDistanceLandMod = value; } }
    public override int apeNoticed { get { return mData.apeNoticed; } set { mData.apeNoticed = value; } }
    public override int intelligentApeNoticed { get { return mData.intelligentApeNoticed; } set { mData.intelligentApeNoticed = value; } }
    public override int apeTotalLabs { get { return mData.apeTotalLabs; } set { mData.apeTotalLabs = value; } }
    public override int apeMaxLabs { get { return mData.apeMaxLabs; } set { mData.apeMaxLabs = value; } }
    public override int apeTotalColonies { get { return mData.apeTotalColonies; } set { mData.apeTotalColonies = value; } }
    public override int apeMaxColonies { get { return mData.apeMaxColonies; } set { mData.apeMaxColonies = value; } }
    public override int apeDaysSinceLastColonyBubble { get { return mData.apeDaysSinceLastColonyBubble; } set { mData.apeDaysSinceLastColonyBubble = value; } }
    public override int apeColonyChance { get { return mData.apeColonyChance; } set { mData.apeColonyChance = value; } }
    public override int apeNumCreateColonyAAUsed { get { return mData.apeNumCreateColonyAAUsed; } set { mData.apeNumCreateColonyAAUsed = value; } }
    public override float labBaseResearch { get { return (float)mData.labBaseResearch; } set { mData.labBaseResearch = value; } }
    public override int labCounter { get { return mData.labCounter; } set { mData.labCounter = value; } }
    public override int labSpawnThreshold { get { return mData.labSpawnThreshold; } set { mData.labSpawnThreshold = value; } }
    public override float apeBonusPriorityGlobal { get { return (float)mData.apeBonusPriorityGlobal; } set { mData.apeBonusPriorityGlobal = value; } }
    public override int labDayCounter { get { return mData.labDayCounter; } set { mData.labDayCounter = value; } }
    public override int apeTotalDestroyedLabs { get { return mData.apeTotalDestroyedLabs; } set { mData.apeTotalDestroyedLabs = value; } }
    public override int apeEscapeFlag { get { return mData.apeEscapeFlag; } set { mData.apeEscapeFlag = value; } }
    public override int genSysWorking { get { return mData.genSysWorking; } set { mData.genSysWorking = value; } }
    public override int simianNarrativePath { get { return mData.simianNarrativePath; } set { mData.simianNarrativePath = value; } }
    public override float colonyDNABoost { get { return (float)mData.colonyDNABoost; } set { mData.colonyDNABoost = value; } }
    public override float colonyInfectionBoost { get { return (float)mData.colonyInfectionBoost; } set { mData.colonyInfectionBoost = value; } }
    public override int droneAttackFlag { get { return mData.droneAttackFlag; } set { mData.droneAttackFlag = value; } }
    public override int apeHumanResponse { get { return mData.apeHumanResponse; } set { mData.apeHumanResponse = value; } }
    public override int apeColonyBonusPoints { get { return mData.apeColonyBonusPoints; } set { mData.apeColonyBonusPoints = value; } }
    public override int apeSlowDeathFlag { get { return mData.apeSlowDeathFlag; } set { mData.apeSlowDeathFlag = value; } }
    public override int apeInfectiousnessBonusFlag { get { return mData.apeInfectiousnessBonusFlag; } set { mData.apeInfectiousnessBonusFlag = value; } }
    public override int labDestroyDnaFlag { get { return mData.labDestroyDnaFlag; } set { mData.labDestroyDnaFlag = value; } }
    public override int reducedLabResearchFlag { get { return mData.reducedLabResearchFlag; } set { mData.reducedLabResearchFlag = value; } }
    public override int droneThreshold { get { return mData.droneThreshold; } set { mData.droneThreshold = value; } }
    public override long apeTotalPopulation { get { return mData.apeTotalPopulation; } set { mData.apeTotalPopulation = value; } }
    public override int noIdeaFlag { get { return mData.noIdeaFlag; } set { mData.noIdeaFlag = value; } }
    public override float sporeCounter { get { return (float)mData.sporeCounter; } set { mData.sporeCounter = value; } }
    public override float decayPercentReduction { get { return (float)mData.decayPercentReduction; } set { mData.decayPercentReduction = value; } }
    public override float geneCompressionCounter { get { return (float)mData.geneCompressionCounter; } set { mData.geneCompressionCounter = value; } }
    public override float nucleicAcidFlag { get { return (float)mData.nucleicAcidFlag; } set { mData.nucleicAcidFlag = value; } }
    public override float replicationOverloadFlag { get { return (float)mData.replicationOverloadFlag; } set { mData.replicationOverloadFlag = value; } }
    public override float interceptorOverloadFlag { get { return (float)mData.interceptorOverloadFlag; } set { mData.interceptorOverloadFlag = value; } }
    public override float apeIntelligenceFlag { get { return (float)mData.apeIntelligenceFlag; } set { mData.apeIntelligenceFlag = value; } }
    public override float recomputePathsFlag { get { return (float)mData.recomputePathsFlag; } set { mData.recomputePathsFlag = value; } }
    public override int transcendenceFlag { get { return mData.transcendenceFlag; } set { mData.transcendenceFlag = value; } }


    public override int trojanInfectiousness { get { return mData.trojanInfectiousness; } set { mData.trojanInfectiousness = value; } }
    public override int trojanLethality { get { return mData.trojanLethality; } set { mData.trojanLethality = value; } }
    public override int trojanPublicOrder { get { return mData.trojanPublicOrder; } set { mData.trojanPublicOrder = value; } }
    public override int trojanDna { get { return mData.trojanDna; } set { mData.trojanDna = value; } }
    public override int trojanInfected { get { return mData.trojanInfected; } set { mData.trojanInfected = value; } }

    public override int migrationCounter { get { return mData.migrationCounter; } set { mData.migrationCounter = value; } }

    /// <summary>
    /// Unlike the overrides above, these are declared here and are still stored in mData.
    /// defeatType is kept there as an int and cast back to the enum on read.
    /// </summary>
    public bool isDefeated { get { return mData.isDefeated; } set { mData.isDefeated = value; } }
    public Disease.EDefeatType defeatType { get { return (Disease.EDefeatType)mData.defeatType; } set { mData.defeatType = (int)value; } }
    public bool isPartnerDefeated { get { return mData.isPartnerDefeated; } set { mData.isPartnerDefeated = value; } }
    public int coopLabCounter { get { return mData.coopLabCounter; } set { mData.coopLabCounter = value; } }

    /// <summary>
    /// Income fields stored in mData. corpseIncomeMultiplier changes with techs, and BeDefeated
    /// sets corpseIncomeTurnDNA to 1.
    /// </summary>
    public float incomeRemainder { get { return (float)mData.incomeRemainder; } set { mData.incomeRemainder = value; } }
    public float infectedIncome { get { return (float)mData.infectedIncome; } set { mData.infectedIncome = value; } }
    public float infectedIncomeTurnDNA { get { return (float)mData.infectedIncomeTurnDNA; } set { mData.infectedIncomeTurnDNA = value; } }
    public float corpseIncome { get { return (float)mData.corpseIncome; } set { mData.corpseIncome = value; } }
    public float corpseIncomeTurnDNA { get { return (float)mData.corpseIncomeTurnDNA; } set { mData.corpseIncomeTurnDNA = value; } }
    public float corpseIncomeMultiplier { get { return (float)mData.corpseIncomeMultiplier; } set { mData.corpseIncomeMultiplier = value; } }

    /// <summary>
    /// Setting any non-null, non-empty name marks mData as a scenario, and null or an empty string
    /// clears that mark.
    /// </summary>
    public override string scenario
    {
        get
        {
            return _scenario;
        }
        set
        {
            _scenario = value;
            mData.isScenario = !string.IsNullOrEmpty(_scenario);
        }
    }

    /// <summary>
    /// Write-only override. Along with the object reference, it stores the country's number in
    /// mData, and uses -1 when there is no country, because the external record keeps numbers
    /// rather than objects.
    /// </summary>
    public override Country nexus
    {
        set
        {
            _nexusCountry = value;
            if (value == null) mData.nexusCountryNumber = -1;
            else mData.nexusCountryNumber = value.countryNumber;
        }
    }

    /// <summary>
    /// Mirrors the nexus setter for the super-cure country, again with -1 for none.
    /// </summary>
    public override Country superCureCountry
    {
        set
        {
            _superCureCountry = value;

            if (value == null) mData.superCureCountryNumber = -1;
            else mData.superCureCountryNumber = value.countryNumber;
        }
    }

    /// <summary>
    /// Recomputed on every GameUpdate from the attack and defence values below and the partner's
    /// defence values. All four are 0 while this disease has no infected.
    /// </summary>
    public float relativeInfection { get; set; }
    public float controlInfection { get; set; }
    public float relativeLethality { get; set; }
    public float controlLethality { get; set; }

    /// <summary>
    /// Base modifiers and tech or gene bonuses for the control contest between the two diseases.
    /// They are not stored in mData.
    /// </summary>
    public float NonControlInfectMod { get; set; }
    public float NonControlInfectAttack { get; set; }
    public float ControlInfectDefence { get; set; }
    public float NonControlLethalMod { get; set; }
    public float NonControlLethalAttack { get; set; }
    public float ControlLethalDefence { get; set; }

    /// <summary>
    /// Hands mData to CoopDiseaseExternal first, then sets the devolve cost growth. Because the
    /// growth values are written after the external call, they replace whatever mData held at that
    /// point. Difficulty 2 uses 5 for all three tech types, and any other difficulty uses 2.
    /// </summary>
    public override void Initialise()
    {
        CoopDiseaseExternal.DiseaseInitialise(mData);
        if (difficulty == 2)
        {
            transmissionDevolveCostIncrease = 5;
            symptomDevolveCostIncrease = 5;
            abilityDevolveCostIncrease = 5;
        }
        else
        {
            transmissionDevolveCostIncrease = 2;
            symptomDevolveCostIncrease = 2;
            abilityDevolveCostIncrease = 2;
        }
        if (cheatFlags != 0)
        {
            Debug.LogError("Attempted to create MP disease with cheat flags: " + cheatFlags + " - not supported");
        }
    }

    /// <summary>
    /// Advances this disease by one call. The code before DiseaseUpdate handles evo income, bubble
    /// spawning and type effects that the external update then sees. The code after it rebuilds
    /// per-country state, passes world totals to DiseasePostLocalUpdate, and compares against the
    /// partner disease, which it takes to be the other of the world's diseases at indices 0 and 1.
    /// Several steps depend on this order; for example, the cureFlag copy must come before
    /// DiseaseUpdate for its change to be detected.
    /// </summary>
    public override void GameUpdate()
    {
        // Cleared at the start so that only a mutation from this call's external update shows as
        // set afterwards.
        this.mData.mutatedThisTurn = false;

        var w = World.instance;

        // The world's ape population is copied in before DiseaseUpdate so the external side works
        // from this turn's value.
        mData.apeTotalPopulation = w.apeTotalPopulation;

        // The counter grows whenever evoPoints has not moved since the previous call, and the DNA
        // bubble check below requires it to be above 0.
        if (mData.evoPointsPrevTurn == evoPoints) mData.numTurnsWithoutEvoChange++;
        mData.evoPointsPrevTurn = evoPoints;
        // Fires on DiseaseTurn 0, 3, 6 and so on, so evoBoost rises by one every third turn until
        // a DNA bubble click resets it.
        if (w.DiseaseTurn % 3 == 0) mData.evoBoost++;

        if (!infectionStarted && totalInfected > 0) infectionStarted = true;

        // Once infection has started, dropping below one infected ends this disease. The defeat
        // counts as WON when the cure flag is set and at least one healthy person remains, and as
        // LOST otherwise. BeDefeated ignores repeat calls.
        if (infectionStarted && totalInfected < 1) BeDefeated(cureFlag && totalHealthy >= 1 ? EDefeatType.WON : EDefeatType.LOST);

        // The Where predicate tests this disease's own isDefeated for every element, so the
        // condition holds once this disease is defeated and the world has any disease. The block
        // is skipped during replays, and the latch is set even when no message is shown.
        if (!deathMessageShown && !CGameManager.game.IsReplayActive && World.instance.diseases.Where(d => isDefeated == true).Count() > 0)
        {
            if (this == CGameManager.game.GetMyDisease() && isDefeated) DisplayPlayerDeathMessage(this);
            deathMessageShown = true;
        }


        // While defeated, each new DiseaseTurn adds a random amount from 0 to 1 +
        // globalKilledPercent, and the whole part becomes evo points. For example, a carry of 0.7
        // plus a roll of 0.6 gives 1.3, so 1 point is paid and 0.3 is carried.
        if (isDefeated && w.DiseaseTurn > lastDiseaseTurn)
        {
            deadIncomeAcc += ModelUtils.FloatRand(0, 1f + globalKilledPercent);
            if (deadIncomeAcc >= 1f)
            {
                mData.evoPoints += (int)deadIncomeAcc;
                deadIncomeAcc -= (int)deadIncomeAcc;
            }
        }
        // Updated after the payout, so that further calls in the same DiseaseTurn fail the
        // "greater than" test above.
        lastDiseaseTurn = w.DiseaseTurn;

        // The target moves forward from its previous value, not from the current turn. After a
        // gap, successive calls each pay a point until the target passes the current turn. For
        // example, with a target of 10 on turn 25 and a roll of 8, the target becomes 18 and one
        // point is paid.
        if (totalInfected > 0 && w.DiseaseTurn >= regularIncomeTarget)
        {
            regularIncomeTarget += ModelUtils.IntRand(7, 14);
            if (w.DiseaseTurn > 0) mData.evoPoints++;
        }

        // Empties the whole buffer, adding ModelUtils.IntRand(0, 2) to the severity maximum once
        // per buffered tech. Each gain is also added to parasiteTotalSeverityFromOther.
        while (parasiteSeverityIncBuffer > 0)
        {
            var s = ModelUtils.IntRand(0, 2);
            globalSeverityMax += s;
            parasiteTotalSeverityFromOther += s;
            parasiteSeverityIncBuffer--;
        }

        // A regular DNA bubble can spawn only when the disease has infected countries, the turn is
        // past 10, evo points went unchanged at least once, and no regular DNA bubble is already
        // showing.
        if (infectedCountries.Count > 0 && w.DiseaseTurn > 10 && mData.numTurnsWithoutEvoChange > 0 && !mData.dnaBubbleShowing)
        {
            bool spawnDnaBubble = false;
            if (diseaseType == Disease.EDiseaseType.NEURAX)
            {
                // For NEURAX, the roll is also held back until more than 25 turns have passed
                // since wormBubbleLastDay.
                if (w.DiseaseTurn - mData.wormBubbleLastDay > 25)
                    spawnDnaBubble = ModelUtils.IntRand(1, 100) < (10 - mData.numDNABubbles) + mData.evoBoost + mData.cureCompletePercent * 10;
            }
            else
            {
                // The bubble spawns when the roll falls below 10 - numDNABubbles + evoBoost +
                // cureCompletePercent × 10. For example, 3 past bubbles, an evoBoost of 4 and a
                // cureCompletePercent of 0.2 give 13. The more bubbles there have been, the lower
                // this goes, unless evoBoost or cure progress lifts it.
                int rnd = ModelUtils.IntRand(1, 100);
                spawnDnaBubble = rnd < (10 - mData.numDNABubbles) + mData.evoBoost + (mData.cureCompletePercent * 10);
            }

            if (spawnDnaBubble)
            {
                mData.numDNABubbles++;
                mData.numDNABubblesWithoutTouch++;
                mData.dnaBubbleShowing = true;
                // The country is chosen with UnityEngine.Random, not ModelUtils. Its integer Range
                // excludes the upper bound, so the index stays inside infectedCountries.
                w.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
            }
        }

        // For BIO_WEAPON, a roll below 1 permanently raises the lethality ceiling and both
        // non-control attack values. Nothing in this method takes these increases back.
        if (diseaseType == Disease.EDiseaseType.BIO_WEAPON && ModelUtils.IntRand(0, 11) < 1)
        {
            globalLethalityMax += 0.65f;
            NonControlInfectAttack += 0.11f;
            NonControlLethalAttack += 0.065f;
        }

        // Copy taken before the external update, used below to detect cureFlag changing from false
        // to true during this call.
        var cureFlagHack = cureFlag;

        CoopDiseaseExternal.DiseaseUpdate(mData, World.instance.totalPopulation);

        // Assumes exactly two diseases and that both are CoopDisease; the partner is whichever of
        // indices 0 and 1 is not this disease.
        var other = (World.instance.GetDisease(0) == this ? World.instance.GetDisease(1) : World.instance.GetDisease(0)) as CoopDisease;
        if (!isDefeated)
        {
            // A noticed disease gets full research focus, 1, when the partner is defeated or still
            // unnoticed. Otherwise, focus comes from the difference in combined priority between
            // the two diseases.
            if (diseaseNoticed && (other.isDefeated || !other.diseaseNoticed))
            {
                researchFocusMod = 1f;
            }
            else
            {
                researchFocusPriority = (globalPriority + globalDeadPriority) - (other.globalPriority + other.globalDeadPriority);
                // A disease that has not been noticed can reach only zero or negative focus,
                // however its priority compares with the partner's.
                if (!diseaseNoticed) researchFocusPriority = Mathf.Min(researchFocusPriority, 0f);

                // Bands of the priority difference. A difference of 25 gives 0.45, anything above
                // -10 and up to 10 gives 0, and -15 gives -0.2. The bands are symmetric around
                // zero.
                if (researchFocusPriority > 50) researchFocusMod = 0.95f;
                else if (researchFocusPriority > 20) researchFocusMod = 0.45f;
                else if (researchFocusPriority > 10) researchFocusMod = 0.2f;
                else if (researchFocusPriority > -10) researchFocusMod = 0f;
                else if (researchFocusPriority > -20) researchFocusMod = -0.2f;
                else if (researchFocusPriority > -50) researchFocusMod = -0.45f;
                else researchFocusMod = -0.95f;
            }
        }
        else
        {
            // A defeated disease draws no research focus in either direction.
            researchFocusPriority = 0;
            researchFocusMod = 0;
        }

        // Rebuilt from scratch after each country's LocalDisease update, so the list reflects only
        // countries that still have infected people this call.
        infectedCountries = new List<Country>();

        for (int i = 0; i < World.instance.countries.Count; i++)
        {
            Country country = World.instance.countries[i];
            LocalDisease disease = GetLocalDisease(country);
            disease.GameUpdate();

            if (disease.allInfected > 0)
                infectedCountries.Add(country);
        }

        mData.infectedCountryCount = infectedCountries.Count;
        mData.uninfectedCountryCount = World.instance.countries.Count - mData.infectedCountryCount;

        // Sums controlledInfected over every local disease in every country, including the
        // partner's, and sums each country's dead population once. Both totals go to
        // DiseasePostLocalUpdate.
        long totalControlled = 0;
        long totalKilled = 0;
        for (int i = 0; i < World.instance.countries.Count; i++)
        {
            Country country = World.instance.countries[i];
            for (int j = 0; j < country.localDiseases.Count; j++)
            {
                totalControlled += country.localDiseases[j].controlledInfected;
            }
            totalKilled += country.deadPopulation;
        }

        if (diseaseType == EDiseaseType.FUNGUS)
        {
            // Counts up to a cap of 999. The first FUNGUS update schedules a release between 15
            // and 35 ticks away.
            turnsSinceFungusSporeReleased = Mathf.Min(turnsSinceFungusSporeReleased + 1, 999);
            if (fungusSporeTick < 0)
            {
                fungusSporeTick = ModelUtils.IntRand(15, 35);
            }
            // On reaching 0, it seeds one country where this disease has no infected people, shows
            // a spread wave there, and schedules the next release.
            if (fungusSporeTick == 0)
            {
                var potentialCountries = new List<Country>();
                for (int i = 0; i < w.countries.Count; i++)
                {
                    if (w.countries[i].GetLocalDisease(this).allInfected <= 0)
                    {
                        potentialCountries.Add(w.countries[i]);
                    }
                }
                if (potentialCountries.Count > 0)
                {
                    // The target is picked from the uninfected list with ModelUtils.IntRand and
                    // cast to CoopCountry, whose TransferInfected plants 50 to 2000 infected for
                    // this disease.
                    var infectTargetCountry = potentialCountries[ModelUtils.IntRand(0, potentialCountries.Count - 1)] as CoopCountry;
                    infectTargetCountry.TransferInfected(ModelUtils.IntRand(50, 2000), this);
                    var cv = CInterfaceManager.instance.GetCountryView(infectTargetCountry.id);
                    cv.AddSpreadWave(cv.GetRandomPositionInsideCountry(), this.id);
                    fungusSporeTick = ModelUtils.IntRand(15, 35);
                    turnsSinceFungusSporeReleased = 0;
                }
                else
                {
                    // When every country is already infected, the tick is set to 9999. The
                    // countdown below then needs 9999 qualifying updates to release again.
                    fungusSporeTick = 9999;
                }
            }
            else if (globalInfectedPercent > 0.00005f)
            {
                // The countdown moves only while global infection is above a small threshold. A
                // tick that was just scheduled above also takes its first step in the same call.
                fungusSporeTick--;
            }
        }

        // Runs after all LocalDisease updates, so the external side receives this call's totals of
        // controlled infected and dead.
        CoopDiseaseExternal.DiseasePostLocalUpdate(mData, World.instance.totalPopulation, totalControlled, totalKilled);

        // When cureFlag turned on during this call, the partner receives 10 evo points through its
        // logged setter.
        if (!cureFlagHack && cureFlag)
        {
            if (this == (CoopDisease)World.instance.GetDisease(0)) ((CoopDisease)World.instance.diseases[1]).evoPoints += 10;
            else ((CoopDisease)World.instance.diseases[0]).evoPoints += 10;
        }

        // Reapplied on every call while defeated, so techs that add to the multiplier cannot raise
        // it for a defeated disease.
        if (isDefeated) researchInefficiencyMultiplier = 0;

        var todayInfected = mData.infectedThisTurn;
        if (todayInfected < 0) todayInfected = 0;
        // Running mean over turns, with negative daily values counted as 0. For example, a mean of
        // 100 on turn 5 and a day of 200 gives (100 × 4 + 200) / 5 = 120.
        mData.averageInfected = (mData.averageInfected * (mData.turnNumber - 1) + todayInfected) / mData.turnNumber;

        var todayDead = mData.deadThisTurn;
        if (todayDead < 0) todayDead = 0;
        mData.averageDead = (mData.averageDead * (mData.turnNumber - 1) + todayDead) / mData.turnNumber;

        if (totalInfected > 0)
        {
            // An attack that exceeds the partner's defence counts double. For example, a base of
            // 1, an attack of 0.3 and a defence of 0.1 give 1 + 0.6 - 0.1 = 1.5. An attack of 0.1
            // against a defence of 0.3 gives 1 + 0.1 - 0.3 = 0.8. The result is clamped to between
            // 0.01 and 10.
            relativeInfection = NonControlInfectAttack - other.ControlInfectDefence;
            controlInfection = Mathf.Clamp(NonControlInfectMod + ((relativeInfection > 0 ? 2 : 1) * NonControlInfectAttack - other.ControlInfectDefence), 0.01f, 10f);

            relativeLethality = NonControlLethalAttack - other.ControlLethalDefence;
            controlLethality = Mathf.Clamp(NonControlLethalMod + ((relativeLethality > 0 ? 2 : 1) * NonControlLethalAttack - other.ControlLethalDefence), 0.01f, 10f);
        }
        else
        {
            // With no infected, both control values drop to 0, below the 0.01 floor that the clamp
            // above applies.
            relativeInfection = 0;
            controlInfection = 0;
            relativeLethality = 0;
            controlLethality = 0;
        }

        // Statistics are collected only on the client whose local player owns this disease. A
        // negative infection change counts as cures only while cureFlag is set.
        if (this == CNetworkManager.network.LocalPlayerInfo.disease)
        {
            if (infectedThisTurn >= 0)
                accumulatedInfections += (float)infectedThisTurn;
            else if (cureFlag)
                accumulatedCures += (float)(-infectedThisTurn);

            if (zombiesThisTurn > 0 && diseaseType == Disease.EDiseaseType.NECROA)
                accumulatedZombies += (float)zombiesThisTurn;

            if (infectedApesThisTurn > 0 && diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
                accumulatedIntelligentApes += (float)infectedApesThisTurn;
        }


        //Nukes detonate after a random number of turns
        if (nukeTimer < 0)
        {
            // A negative timer starts a countdown of lethalBoostCounterMax plus a 5 to 10 roll. At
            // the default of 30, a roll of 7 gives 37 turns.
            nukeTimer = this.lethalBoostCounterMax + CUtils.IntRand(5, 10);
        }
        else if (nukeTimer > 0)
        {
            nukeTimer--;

            // When the countdown ends while armed, the first nuclear country in infectedCountries
            // order becomes nuclearCountry, and a NUKE icon is added for it with auto-hide
            // disabled.
            if (nukeTimer == 0 && nukeArmed == true)
            {
                for (int i = 0; i < infectedCountries.Count; i++)
                {
                    if (infectedCountries[i].isNuclear)
                    {
                        nuclearCountry = infectedCountries[i];
                        break;
                    }
                }

                var b = new BonusIcon(this, nuclearCountry, BonusIcon.EBonusIconType.NUKE);
                b.disableAutoHide = true;
                World.instance.AddBonusIcon(b);
            }
        }

        
        if (diseaseType == EDiseaseType.PARASITE)
        {
            // Each call turns 0.8 × the partner's killed percent into corpse DNA. For example, a
            // killed value of 0.5 adds 0.4 per call. After three calls the carry is 1.2, so 1
            // point is paid and 0.2 is kept. The carry must go above 1, not merely reach it,
            // before it pays.
            parasiteCorpseIncomeTurnDNA = other.globalKilledPercent * 2.0f * 0.4f;
            parasiteCorpseIncomeTurnDNAAcc += parasiteCorpseIncomeTurnDNA;
            if (parasiteCorpseIncomeTurnDNAAcc > 1.0f)
            {
                evoPoints += (int)parasiteCorpseIncomeTurnDNAAcc;
                parasiteCorpseIncomeTurnDNAAcc -= (int)parasiteCorpseIncomeTurnDNAAcc;
            }
        }
    }

    private void DisplayPlayerDeathMessage(Disease died)
    {
    }

    /// <summary>
    /// Applies the effect of a clicked bonus icon. Evo rewards are rolled only when not replaying,
    /// and only in an AI game or on the server. Each reward is sent with SendEvoPoints before being
    /// added locally, so the message carries the pre-click total. Counter and flag resets run on
    /// every client.
    /// </summary>
    public override void OnBonusIconClicked(BonusIcon b)
    {
        CooperativeGame game = CGameManager.game as CooperativeGame;

        // The pre-click evo total is written to the replay log, but not while a replay is playing
        // back.
        if (!game.IsReplayActive) game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, World.instance.DiseaseTurn + "/" + World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - pre evo:" + evoPoints);

        switch (b.type)
        {
            case BonusIcon.EBonusIconType.CURE:
                // The cure-bubble counter resets on every client. The bonus roll and the
                // achievement are limited to the server or an AI game, and the bonus also needs
                // blueBubbleBonusDNA.
                numCureBubblesWithoutTouch = 0;

                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        if (blueBubbleBonusDNA)
                        {
                            var bonusDna = ModelUtils.IntRand(2, 5);
                            Debug.Log(World.instance.DiseaseTurn + "/" + World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - bonus evo: " + bonusDna);
                            game.SendEvoPoints(this, evoPoints, bonusDna);
                            evoPoints += bonusDna;
                        }

                        World.instance.AddAchievement(EAchievement.A_BottleSmasher);
                    }
                }

                break;
            case BonusIcon.EBonusIconType.INFECT:
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // The reward grows with the log of global severity. For example, at
                        // severity 20 the natural log is about 3.0; a roll of 0.5 gives 1.5 + 1 =
                        // 2.5, which Mathf.Round rounds to the even 2. A severity at or below 0
                        // skips the log term, and a severity below 1 gives a negative log that
                        // Mathf.Max lifts back to 1.
                        float severityMod = 1.0f;
                        float gains = Mathf.Round(ModelUtils.FloatRand(0.4f, 1.0f) * ((globalSeverity > 0 ? Mathf.Log(globalSeverity) : 0) * severityMod) + severityMod);
                        var bonusAmount = Mathf.Max(severityMod, gains);
                        if (redBubbleMult > 0 && ModelUtils.IntRand(0, 12) < redBubbleMult)
                        {
                            bonusAmount += 1;
                        }
                        else if (redBubbleMult < 0 && ModelUtils.IntRand(0, 11) < -redBubbleMult)
                        {
                            bonusAmount -= 1;
                        }
                        // redBubbleMult can add or remove one point, and the result is then
                        // floored at 1 and truncated to an int.
                        var actualBonus = (int)Mathf.Max(bonusAmount, 1);
                        game.SendEvoPoints(this, evoPoints, actualBonus, false);
                        evoPoints += actualBonus;
                    }
                }

                numInfectBubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.DNA:
                // Cleared on every client so that GameUpdate may spawn the next regular DNA
                // bubble.
                dnaBubbleShowing = false;
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // Rolls 1 to 3, lets orangeBubbleMult add or remove one, and then floors
                        // the result at 1. The points count toward both evoPoints and
                        // dnaPointsGained.
                        var points = ModelUtils.IntRand(1, 3);
                        if (orangeBubbleMult > 0 && ModelUtils.IntRand(0, 7) < orangeBubbleMult)
                        {
                            points += 1;
                        }
                        else if (orangeBubbleMult < 0 && ModelUtils.IntRand(0, 7) < (orangeBubbleMult * -1))
                        {
                            points -= 1;
                        }

                        points = Mathf.Max(points, 1);
                        game.SendEvoPoints(this, evoPoints, points);
                        CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + points);
                        evoPoints += points;
                        dnaPointsGained += points;
                    }
                }
                // As with the other DNA-type bubbles, this resets the spawn boost and the
                // untouched-bubble count on every client.
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.NEXUS_DNA:
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // The base of 1 plus gene modifiers. Unlike the DNA bubble, this amount
                        // has no floor of 1, and it is not added to dnaPointsGained.
                        int nexusDnaPoints = 1 + nexusBubbleDnaModifier;
                        CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + nexusDnaPoints);
                        game.SendEvoPoints(this, evoPoints, nexusDnaPoints, false);
                        evoPoints += nexusDnaPoints;
                    }
                }
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA:
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // A fixed roll of 2 to 3 points, with no bubble-multiplier bias.
                        var points = ModelUtils.IntRand(2, 3);
                        game.SendEvoPoints(this, evoPoints, points);
                        CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + points);
                        evoPoints += points;
                        dnaPointsGained += points;
                    }
                }
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.NUKE:
                if (!game.IsReplayActive)
                {
                    // Only the owner's client enters nuke targeting. The HUD switches to
                    // NukeStrike mode, with the path starting at the icon's spawn position and the
                    // target bubble set to nuclearCountry's view.
                    if (b.disease == CNetworkManager.network.LocalPlayerInfo.disease)
                    {
                        CountryView countryView = null;
                        countryView = countryView ?? CInterfaceManager.instance.GetCountryView(nuclearCountry.id);
                        CInterfaceManager.instance.splineStartPosition = b.spawnPosition;
                        CInterfaceManager.instance.mpTargetBubbleStart = countryView;
                        CHUDScreen.instance.HudInterfaceMode = EHudMode.NukeStrike;
                    }
                }
                break;
            // Any other icon type changes nothing and is only logged.
            default:
                Debug.Log("CoopDisease[" + name + "] - BONUS ICON CLICKED BUT NO IDEA WHAT TO DO: " + b.type);
                break;
        }
    }

    /// <summary>
    /// Creates the country-level state for this disease and registers it in three places: the
    /// country, this disease's list, and the countryData map. Calling it twice for one country
    /// would replace the map entry but add a second list entry.
    /// </summary>
    public override LocalDisease CreateLocalDisease(Country c)
    {
        var ld = new CoopLocalDisease();
        ld.disease = this;
        ld.country = c;
        ld.countryNumber = c.countryNumber;
        ld.diseaseID = id;

        c.AddLocalDisease(ld);
        localDiseases.Add(ld);
        countryData[c] = ld;

        return ld;
    }

    /// <summary>
    /// Builds the score from severity and evo usage, scales it by difficulty, and divides by cure
    /// progress and game length. For example, severity 10, 20 unspent and 80 spent evo give 10 ×
    /// 120 = 1200, and difficulty 1 makes that 4800. Cure progress of 40% gives a divisor of 20,
    /// and turn 50 gives floor(ln 50) = 3, so 4800 / 60 = 80. A dead fraction of 0.3 then adds 30,
    /// for 110.
    /// </summary>
    public override int GetScore(bool won, bool scenario)
    {
        var infectScore = mData.globalSeverity * (evoPoints * 2 + mData.evoPointsSpent);
        // Difficulty coefficients are 4 for difficulty 1, 8 for difficulty 2 and 12 for difficulty
        // 3. Any other value keeps 1.
        var difficultyCoefficient = 1d;
        if (mData.difficulty == 2)
        {
            difficultyCoefficient = 8d;
        }
        else if (mData.difficulty == 1)
        {
            difficultyCoefficient = 4d;
        }
        else if (mData.difficulty == 3)
        {
            difficultyCoefficient = 12d;
        }


        // Cure progress is left at 0 when there is no positive requirement, so the division below
        // is skipped.
        double cure = 0d;
        if (mData.cureRequirements > 0)
        {
            cure = mData.globalCureResearch / mData.cureRequirements;
        }

        var cureP = ModelUtils.Clamp(cure * 100, 0.0d, 100.0d);

        // Below turn 3, floor(ln(turnNumber)) is 0, so it is raised to 1 to keep the divisor above zero.
        var turnCoefficient = Mathf.Max(1, ModelUtils.FloorToInt(ModelUtils.Log(mData.turnNumber)));

        // cureP is raised to at least 1 before halving, so a game with no cure progress divides by
        // 0.5 × turnCoefficient instead of by zero.
        var finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0.0d, ((infectScore * difficultyCoefficient) / (ModelUtils.Max(cureP, 1) / 2 * turnCoefficient))) + (mData.globalDeadPercent * 100));

        // A loss keeps only ten times the log of the score: 110 becomes floor(4.70 × 10) = 47. A
        // win multiplies it by 10, giving 1100.
        if (!won)
        {
            finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0d, ModelUtils.Log(finalScore) * 10));
        }
        else
        {
            finalScore *= 10;
        }

        if (scenario)
        {
            if (won)
            {
                // A scenario win ignores the score above. It uses 10,000,000 / (turns / 2), scaled
                // by (1 - cure) / 3 + 1 and the world's scenario multiplier. For example, turn 100
                // and a cure of 0.4 give 200,000 × 1.2 = 240,000 before the multiplier. Here cure
                // is the unclamped fraction, and a scenario loss scores 0.
                finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0.0d, ((((1 * 10000000) / ((mData.turnNumber) / 2f)) * ((1 - cure) / 3 + 1))) * World.instance.scenarioScoreMultiplier));
            }
            else
            {
                finalScore = 0;
            }
        }
        return finalScore;
    }

    /// <summary>
    /// Adds a per-type surcharge to the tech's negated cost and passes the total through
    /// CoopDiseaseExternal.GetGeneticDriftCost. It returns 0 when mData is null.
    /// </summary>
    public override int GetEvolveCost(Technology tech)
    {
        int extraCost = 0;
        if (tech.gridType == Technology.ETechType.transmission)
        {
            extraCost = transmissionExtraCost;
        }
        else if (tech.gridType == Technology.ETechType.symptom)
        {
            extraCost = symptomExtraCost;
        }
        else if (tech.gridType == Technology.ETechType.ability)
        {
            extraCost = abilityExtraCost;
        }

        if (CGameManager.game != null)
        {
            Disease other = (CGameManager.game as CooperativeGame).GetOtherDisease(this);
            if (other != null && other.IsTechEvolved(tech))
            {
                // When the partner already has the tech, the surcharge rises. For a tech.cost of
                // -10 at difficulty 1, it adds ceil(10 × 0.6) + 3 = 9; with a transmission
                // surcharge of 2, the cost before drift is 10 + 2 + 9 = 21. Difficulty 2 uses 1.1
                // instead of 0.6.
                extraCost += Mathf.CeilToInt(-(float)tech.cost * ((this.difficulty == 2) ? 1.1f : 0.6f)) + 3;
            }
        }

        var cost = -tech.cost + extraCost;
        return mData != null ? CoopDiseaseExternal.GetGeneticDriftCost(mData, cost) : 0;
    }

    /// <summary>
    /// Returns the devolve cost for a tech, built from the per-type devolve cost and bounded below
    /// by the negative of the current evolve cost.
    /// </summary>
    public override int GetDeEvolveCost(Technology tech)
    {
        int extraCost = 0;
        if (tech.gridType == Technology.ETechType.transmission)
        {
            extraCost = transmissionDevolveCost;
        }
        else if (tech.gridType == Technology.ETechType.symptom)
        {
            extraCost = symptomDevolveCost;
        }
        else if (tech.gridType == Technology.ETechType.ability)
        {
            extraCost = abilityDevolveCost;
        }

        // A positive multiplier first makes the cost non-negative and then scales and floors it.
        // For example, -8 with a multiplier of 1.5 becomes 12.
        if (tech.devolveCostMultipler > 0f)
        {
            if (extraCost < 0) extraCost = -extraCost;
            extraCost = Mathf.FloorToInt((float)extraCost * tech.devolveCostMultipler);
        }

        // The evolve cost here includes the partner surcharge. With an evolve cost of 21, an
        // unscaled devolve cost of -30 is lifted to -21.
        var cost = GetEvolveCost(tech);
        if (extraCost < -cost)
        {
            extraCost = -cost;
        }

        return extraCost;
    }

    /// <summary>
    /// Thin wrapper that logs the external check's result before returning it.
    /// </summary>
    public override bool CheckEvo()
    {
        var result = CoopDiseaseExternal.CheckEvo(mData);
        Debug.Log("INFO: Check Evo: " + result);
        return result;
    }

    public override bool CheckTurn()
    {
        var result = CoopDiseaseExternal.CheckTurn(mData);
        Debug.Log("INFO: Check Turn: " + result);
        return result;
    }

    /// <summary>
    /// Sets the starting country and adjusts climate and wealth affinities from its flags. Hot and
    /// cold are exclusive branches, and a country that is neither raises the infectiousness ceiling
    /// by 2. The urban, rural, wealth and humidity checks are independent, so a country flagged
    /// both urban and rural nets 0 urban and +0.3 rural. The country's starting evo bonus is then
    /// added through the logged setter.
    /// </summary>
    public override void SetNexus(Country c)
    {
        Debug.Log(name + " set nexus: " + c);
        // Goes through the nexus setter, so mData.nexusCountryNumber is updated along with the
        // object reference.
        nexus = c;
        c.diseaseNexus = this;
        if (c.hot)
        {
            hot += 0.5f;
            cold -= 0.5f;
        }
        else if (c.cold)
        {
            hot -= 0.3f;
            cold += 0.5f;
        }
        else
        {
            globalInfectiousnessMax += 2;
        }
        if (c.urban)
        {
            urban += 0.8f;
            rural -= 0.5f;
        }
        if (c.rural)
        {
            urban -= 0.8f;
            rural += 0.8f;
        }
        if (c.wealthy)
        {
            wealthy += 0.2f;
            poverty -= 0.1f;
        }
        if (c.poverty)
        {
            poverty += 0.25f;
            wealthy -= 0.08f;
        }
        if (c.humid)
        {
            humid += 0.1f;
            arid -= 0.1f;
        }
        if (c.arid)
        {
            arid += 0.1f;
            humid -= 0.08f;
        }

        Debug.Log("---evoPoints:" + evoPoints + ", points:" + c.startCountryEvoBonus);
        evoPoints += c.startCountryEvoBonus;
    }

    /// <summary>
    /// Gene effects are cumulative. The nexus modifiers and attack bonuses add together,
    /// tARandomMutations can only be switched on, and cost multipliers compound, so 0.9 and 0.8
    /// give 0.72. The base class is applied last.
    /// </summary>
    public override void ApplyGene(Gene gene)
    {
        nexusYouSmashDnaModifier += gene.nexusYouSmashDnaModifier;
        nexusOpponentSmashDnaModifier += gene.nexusOpponentSmashDnaModifier;
        nexusBubbleDnaModifier += gene.nexusBubbleDnaModifier;
        nexusBonusTimeModifier += gene.nexusBonusTimeModifier;
        if (gene.tARandomMutations)
        {
            tARandomMutations = true;
        }
        evolveCostMultiplier *= gene.evolveCostMultiplier;
        NonControlLethalAttack += gene.bonusNonControlLethalAttack;
        NonControlInfectAttack += gene.bonusNonControlInfectAttack;
        base.ApplyGene(gene);
    }

    /// <summary>
    /// Until CoopDiseaseExternal returns a pointer for mData, the tech is only appended to preload
    /// and none of its effects are applied.
    /// </summary>
    public override void EvolveTech(Technology tech, bool free)
    {
        if (CoopDiseaseExternal.GetPointer(this.mData, false) == IntPtr.Zero)
        {
            preload.Add(tech);
            return;
        }
        ApplyEvolveTech(tech, free);
    }

    /// <summary>
    /// Applies the base effects first, then this disease's attack, defence and corpse changes. It
    /// then pushes the tech's "other" effects onto the partner, adds one parasite severity roll to
    /// the partner's buffer if the partner is a PARASITE, and records the event in the world
    /// history.
    /// </summary>
    public override void ApplyEvolveTech(Technology tech, bool free)
    {
        base.ApplyEvolveTech(tech, free);

        var other = (World.instance.diseases[0] == this ? World.instance.diseases[1] : World.instance.diseases[0]) as CoopDisease;

        NonControlInfectAttack += tech.changeToNonControlInfectAttack;
        NonControlLethalAttack += tech.changeToNonControlLethalAttack;
        ControlInfectDefence += tech.changeToControlInfectDefence;
        ControlLethalDefence += tech.changeToControlLethalDefence;
        corpseIncomeMultiplier += tech.changeToCorpseIncomeMultiplier;

        other.globalInfectiousnessMax += tech.changeToOtherInfectiousness;
        other.globalSeverityMax += tech.changeToOtherSeverity;
        other.globalLethalityMax += tech.changeToOtherLethality;
        other.cureBaseMultiplier += tech.changeToOtherCureBaseMultiplier;

        other.researchInefficiencyMultiplier += tech.changeToOtherResearchInefficiencyMultiplier;

        // One buffer entry per tech evolved by this disease, drained in the partner's next
        // GameUpdate.
        if (other.diseaseType == EDiseaseType.PARASITE) other.parasiteSeverityIncBuffer++;

        // The sign of the tech's change decides the flag, with positive giving 1 and negative
        // giving 0; a zero change leaves it as it is.
        if (tech.changeToAllowSpontaneousInfectionFlag > 0)
        {
            this.spontaneousInfectionFlag = 1;
        }

        if (tech.changeToAllowSpontaneousInfectionFlag < 0)
        {
            this.spontaneousInfectionFlag = 0;
        }

        // The history index is the list count before the add, so entries are numbered from 0 in
        // the order they are recorded.
        other.DominationFlag += tech.changeToDominationFlag;
        other.NexusSmashedFlag += tech.changeToNexusSmashedFlag;

        (World.instance as CoopWorld).allHistory.Add(new TechHistory(tech.id, true, turnNumber, (World.instance as CoopWorld).allHistory.Count, this));
    }

    /// <summary>
    /// Applies at once, without the preload check that EvolveTech performs.
    /// </summary>
    public override void DeEvolveTech(Technology tech, bool free = false)
    {
        ApplyDeEvolveTech(tech, free);
    }

    /// <summary>
    /// Reverses the stat changes from ApplyEvolveTech and records a devolve entry in the history. A
    /// devolve that is not free, made while the partner is still unnoticed, also pulls the
    /// partner's mutation trigger closer.
    /// </summary>
    public override void ApplyDeEvolveTech(Technology tech, bool free = false)
    {
        base.ApplyDeEvolveTech(tech, free);

        var other = (World.instance.diseases[0] == this ? World.instance.diseases[1] : World.instance.diseases[0]) as CoopDisease;

        NonControlInfectAttack -= tech.changeToNonControlInfectAttack;
        NonControlLethalAttack -= tech.changeToNonControlLethalAttack;
        ControlInfectDefence -= tech.changeToControlInfectDefence;
        ControlLethalDefence -= tech.changeToControlLethalDefence;
        corpseIncomeMultiplier -= tech.changeToCorpseIncomeMultiplier;

        other.globalInfectiousnessMax -= tech.changeToOtherInfectiousness;
        other.globalSeverityMax -= tech.changeToOtherSeverity;
        other.globalLethalityMax -= tech.changeToOtherLethality;
        other.cureBaseMultiplier -= tech.changeToOtherCureBaseMultiplier;

        other.researchInefficiencyMultiplier -= tech.changeToOtherResearchInefficiencyMultiplier;

        // The partner's trigger shrinks by less for VIRUS, and by more at difficulty 2. For
        // example, a VIRUS trigger of 60 at difficulty 1 becomes 49.2, while a non-VIRUS trigger
        // at difficulty 2 becomes 27.
        if (!free && !other.diseaseNoticed)
        {
            if (difficulty == 2)
                other.mutationTrigger *= other.diseaseType == Disease.EDiseaseType.VIRUS ? 0.75f : 0.45f;
            else
                other.mutationTrigger *= other.diseaseType == Disease.EDiseaseType.VIRUS ? 0.82f : 0.52f;

            // The counter is then clamped between 35% and 92% of the new trigger. With a trigger
            // of 49.2, a counter of 50 drops to 45.26 and a counter of 10 rises to 17.22.
            if (other.mutationCounter > other.mutationTrigger * 0.92f) other.mutationCounter = other.mutationTrigger * 0.92f;
            else if (other.mutationCounter < other.mutationTrigger * .35f) other.mutationCounter = other.mutationTrigger * .35f;
        }

        // Flag settings are the inverse of ApplyEvolveTech's, so devolving a tech that allowed
        // spontaneous infection sets the flag back to 0.
        if (tech.changeToAllowSpontaneousInfectionFlag > 0)
        {
            this.spontaneousInfectionFlag = 0;
        }

        if (tech.changeToAllowSpontaneousInfectionFlag < 0)
        {
            this.spontaneousInfectionFlag = 1;
        }

        other.DominationFlag -= tech.changeToDominationFlag;
        other.NexusSmashedFlag -= tech.changeToNexusSmashedFlag;

        (World.instance as CoopWorld).allHistory.Add(new TechHistory(tech.id, false, turnNumber, (World.instance as CoopWorld).allHistory.Count, this));
    }

    public override void RecordActiveAbilityUse(EAbilityType type)
    {
        (World.instance as CoopWorld).allHistory.Add(new AbilityHistory(type, turnNumber, (World.instance as CoopWorld).allHistory.Count, this));
        // The history entry is added before the base call, so its index reflects the list before
        // any history the base may add.
        base.RecordActiveAbilityUse(type);
    }

    /// <summary>
    /// Returns the use count of an active ability, doubled when the game's difficulty is 2. A type
    /// with no entry yet is stored as 0, so even a read can add a key to aaUseCount. The doubling
    /// uses the game's Difficulty, not this disease's difficulty.
    /// </summary>
    public override int GetActiveAbilityUse(EAbilityType type)
    {
        if (!aaUseCount.ContainsKey(type))
        {
            aaUseCount[type] = 0;
        }
        return aaUseCount[type] * (CGameManager.game.Difficulty == 2 ? 2 : 1);
    }

    /// <summary>
    /// Only the first defeat is recorded; later calls, including ones with a different type, leave
    /// the stored type unchanged. Defeat also sets corpseIncomeTurnDNA to 1.
    /// </summary>
    public void BeDefeated(EDefeatType type)
    {
        if (!isDefeated)
        {
            isDefeated = true;
            defeatType = type;
            corpseIncomeTurnDNA = 1.0f;
        }
    }

    /// <summary>
    /// Sets isPartnerDefeated once; later calls leave it unchanged.
    /// </summary>
    public void SetPartnerDefeated(EDefeatType type)
    {
        if (!isPartnerDefeated)
        {
            isPartnerDefeated = true;
        }
    }
}
