/*
 * Implements the multiplayer disease: nearly every overridden property stores its value in the
 * MPDiseaseData block held in mData, and that block is what the MPDiseaseExternal calls receive
 * for initialising, updating, checking and pricing. Each turn, GameUpdate does its own bookkeeping
 * and DNA-bubble rolls, runs the external update, updates every country's local disease, then runs
 * the post-local external update and derives the combat modifiers. The opponent is always taken as
 * the other of world diseases 0 and 1, so tech changes, cure rewards, research focus and parasite
 * income all move values between exactly two MPDisease objects. Bonus-icon rewards are granted
 * only outside replays and only on the AI game or server side. Techs evolved before the external
 * pointer exists are queued in preload rather than applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Multiplayer specific overrides to the Disease C# code;
/// most properties are backed by an MPDiseaseData block that is
/// shared with the native simulation library.
/// </summary>
public class MPDisease : Disease
{
    /// <summary>
    /// Created in the constructor and passed to each MPDiseaseExternal call in this class. Every
    /// linked property reads and writes this block, so it must be non-null before any of them is
    /// used.
    /// </summary>
    public MPDiseaseData mData;
    /// <summary>
    /// Built up from genes in ApplyGene. When this disease clicks a NEXUS_FOUND icon, this value is
    /// added to the base 15 points, together with the opponent's nexusOpponentSmashDnaModifier.
    /// </summary>
    public int nexusYouSmashDnaModifier = 0;
    /// <summary>
    /// Read from the other disease when this one smashes a nexus, so it changes the points the
    /// opponent earns, not this disease's own reward.
    /// </summary>
    public int nexusOpponentSmashDnaModifier = 0;
    /// <summary>
    /// Added to the base 2 points of a NEXUS_DNA click; summed from genes in ApplyGene.
    /// </summary>
    public int nexusBubbleDnaModifier = 0;
    /// <summary>
    /// In a NEXUS_FOUND reward, this is multiplied by the current DiseaseTurn and truncated to int.
    /// For example, 0.1 at turn 45 adds 4 points.
    /// </summary>
    public float nexusBonusTimeModifier = 0;
    public int currentScore = 0;
    public int spentPoints = 0;
    public int unscheduledCounterMax = 14; 
    public double totalAccumilatedPoints = 0;
    /// <summary>
    /// ApplyEvolveTech sets this to 1 or 0 from the sign of a tech's
    /// changeToAllowSpontaneousInfectionFlag, and ApplyDeEvolveTech reverses it. A zero change
    /// leaves it as it is.
    /// </summary>
    public int spontaneousInfectionFlag = 0;
    /// <summary>
    /// Changed only by the opponent's evolves and de-evolves, which add or subtract
    /// changeToDominationFlag on this object.
    /// </summary>
    public float DominationFlag;
    /// <summary>
    /// Set to 1 when the other disease smashes this disease's nexus through a NEXUS_FOUND click,
    /// and also shifted by the opponent's techs.
    /// </summary>
    public float NexusSmashedFlag;
    /// <summary>
    /// Base of the nuke countdown. When nukeTimer goes negative, GameUpdate reloads it as this
    /// value plus CUtils.IntRand(5, 10).
    /// </summary>
    public int immuneShockCounterMax = 14;
    public int benignCounterMax = 35;
    /// <summary>
    /// these 2 flags are used to replace (roughly) the iPad achievement logic.  Random pick where it is player choice;
    /// random start where there are multiple starts
    /// </summary>
    public bool timeoutRandomPick = false;

    public bool randomStartLocation = false;
    /// <summary>
    /// Backing store for scenario. The setter also keeps mData.isScenario in step with it.
    /// </summary>
    private string _scenario = null;
    public string diseaseTypeGui = null;
    /// <summary>
    /// DiseaseTurn at which the next free evo point is due. It starts at 0, so the first GameUpdate
    /// moves it forward, but no point is paid on turn 0.
    /// </summary>
    private int regularIncomeTarget;
    /// <summary>
    /// Carries the fractional part of parasite corpse income from turn to turn, so income below one
    /// point per turn still pays out eventually.
    /// </summary>
    private float parasiteCorpseIncomeTurnDNAAcc;

    /// <summary>
    /// Puts defaults into the block, and into the local and base fields, before Initialise passes
    /// mData to the external initialiser.
    /// </summary>
    public MPDisease()
    {
        // Must come first, because every linked property assigned below dereferences mData.
        this.mData = new MPDiseaseData();
        mData.cureRequirementBase = 2.5e7;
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
        mData.zdayDead = 1.0000000116860974E-7;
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

        // Modifiers start at 1 and attacks and defences at 0. With these values, controlInfection
        // and controlLethality in GameUpdate come to clamp(1 + 0 - 0) = 1 until techs or genes
        // change them.
        this.NonControlInfectMod = 1f;
        this.NonControlInfectAttack = 0f;
        this.ControlInfectDefence = 0f;
        this.NonControlLethalMod = 1f;
        this.NonControlLethalAttack = 0f;
        this.ControlLethalDefence = 0f;
        // end defaults

        this.nexusBubbleDnaModifier = 0;
        this.nexusYouSmashDnaModifier = 0;
        this.nexusOpponentSmashDnaModifier = 0;
        // These are base Disease fields, reset here to a known starting state for each match.
        this.tARandomMutations = false;
        this.evolveCostMultiplier = 1.0f;
        this.nexusVisibility = false;
        this.corpseIncomeMultiplier = 0;
        this.NexusSmashedFlag = 0;
        this.accumulatedInfections = 0;
        this.accumulatedCures = 0;
        this.accumulatedZombies = 0;
        this.accumulatedIntelligentApes = 0;
        this.bubblesPopped = 0;
        this.nuclearCountryChosen = false;
        this.nukeArmed = false;
        this.nukeTimer = 0;
        // A negative tick makes the first fungus turn in GameUpdate roll a fresh countdown of 15
        // to 35 turns.
        this.fungusSporeTick = -1;
        // Starts at the same 999 cap that GameUpdate applies when it increments this counter.
        this.turnsSinceFungusSporeReleased = 999;
        this.parasiteCorpseIncomeTurnDNA = 0;
        this.parasiteSeverityIncBuffer = 0;
        this.parasiteTotalSeverityFromOther = 0;

        // Techs evolved before the native data is ready are stacked up here and applied later
        this.preload = new List<Technology>();
    }

    /// <summary>
    /// Specifically designed to test the MPDisease <-> MPDiseaseData bridge.
    /// </summary>
    public static void TestLibrary()
    {
        // Round-trip check of the external bridge. data and data2 receive identical values; data2
        // is then changed by hand to the expected result, DiseaseTest is run on data, and each
        // field pair is compared.
        MPDiseaseData data = new MPDiseaseData();
        MPDiseaseData data2 = new MPDiseaseData();
        
        // Four separate blocks, with globalInfectedPercent of 0.5, 1.5, 2.5 and 3.5, are
        // registered through SetDiseases. The BEFORE and AFTER logs show whether the test call
        // changed any registered block.
        MPDiseaseData[] diseases = new MPDiseaseData[4];
        for (int i = 0; i < diseases.Length; ++i)
        {
            diseases[i] = new MPDiseaseData();
            diseases[i].globalInfectedPercent = 0.5f + i;
            Debug.Log("BEFORE " + i + ": " + diseases[i].globalInfectedPercent);
        }
        MPDiseaseExternal.SetDiseases(diseases);
        // Chained assignment gives both blocks the same starting value in one statement.
        data2.globalInfectedPercent = data.globalInfectedPercent = 4;
        data2.totalInfected = data.totalInfected = 10;
        data2.totalFlaskEmpty = data.totalFlaskEmpty = 3;
        data2.infectedCountryCount = data.infectedCountryCount = 2;
        data2.zombiesThisTurn = data.zombiesThisTurn = 17;
        data2.hordeWaterSpeed = data.hordeWaterSpeed = 5.5;
        data2.nexusMinInfect = data.nexusMinInfect = 7.3f;
        data2.nexusBonus = data.nexusBonus = false;
        data2.totalControlledInfected = data.totalControlledInfected = 18;
        data2.diseaseType = data.diseaseType = (EDiseaseType)4;
        data2.numCheats = data.numCheats = 3;
        data2.cheatFlags = data.cheatFlags = GetCheatFlag(ECheatType.IMMUNE) | GetCheatFlag(ECheatType.LUCKY_DIP) | GetCheatFlag(ECheatType.SHUFFLE);
        data2.apeBonusPriorityGlobal = data.apeBonusPriorityGlobal = 14;
        data2.populationImmunity = data.populationImmunity = 0.1f;
        data2.simianNarrativePath = data.simianNarrativePath = 3;
        data2.recomputePathsFlag = data.recomputePathsFlag = 0;
        data2.superCureCountryNumber = data.superCureCountryNumber = 23;

        // From here on only data2 changes. These edits are the results DiseaseTest is expected to
        // produce on data.
        data2.totalInfected += 57000;
        data2.totalFlaskEmpty += 666;
        data2.infectedCountryCount += 777;
        data2.zombiesThisTurn += 93;
        // A float literal is added to a double field, so the expected value is 5.5 plus the
        // widened 0.34f. The comparison below is exact, so the other side must add exactly that
        // amount.
        data2.hordeWaterSpeed += 0.34f;
        data2.nexusMinInfect += 0.123f;
        data2.nexusBonus = true;
        data2.totalControlledInfected += 67;
        // Set outright rather than incremented, so the expected type is NECROA whatever the
        // starting cast value was.
        data2.diseaseType = EDiseaseType.NECROA;
        data2.fortDifficultyModifier = 0.5;
        data2.isScenario = true;
        // OR-ing in TURBO keeps the three earlier cheat bits and adds one more.
        data2.cheatFlags |= GetCheatFlag(ECheatType.TURBO);
        data2.apeBonusPriorityGlobal += 50;
        data2.populationImmunity += 19;
        data2.simianNarrativePath += 2;
        data2.recomputePathsFlag += 1;
        data2.superCureCountryNumber += 1;

        // Only data is passed. data2 holds the expected values and is never sent across.
        MPDiseaseExternal.DiseaseTest(data);
        // Each check compares with exact equality, including the floating fields, and logs a
        // warning on mismatch rather than throwing.
        if (data.totalInfected != data2.totalInfected)
            Debug.LogWarning("DISEASE TEST 0 FAIL: " + data.totalInfected + " != " + data2.totalInfected);
        else
            Debug.Log("DISEASE TEST 0 SUCCEED");
        if (data.totalFlaskEmpty != data2.totalFlaskEmpty)
            Debug.LogWarning("DISEASE TEST 1 FAIL: " + data.totalFlaskEmpty + " != " + data2.totalFlaskEmpty);
        else
            Debug.Log("DISEASE TEST 1 SUCCEED");
        if (data.infectedCountryCount != data2.infectedCountryCount)
            Debug.LogWarning("DISEASE TEST 2 FAIL");
        else
            Debug.Log("DISEASE TEST 2 SUCCEED");
        if (data.zombiesThisTurn != data2.zombiesThisTurn)
            Debug.LogWarning("DISEASE TEST 3 FAIL: " + data.zombiesThisTurn + " != " + data2.zombiesThisTurn);
        else
            Debug.Log("DISEASE TEST 3 SUCCEED");
        if (data.hordeWaterSpeed != data2.hordeWaterSpeed)
            Debug.LogWarning("DISEASE TEST 4 FAIL");
        else
            Debug.Log("DISEASE TEST 4 SUCCEED");
        if (data.nexusMinInfect != data2.nexusMinInfect)
            Debug.LogWarning("DISEASE TEST 5 FAIL");
        else
            Debug.Log("DISEASE TEST 5 SUCCEED");
        if (data.nexusBonus != data2.nexusBonus)
            Debug.LogWarning("DISEASE TEST 6 FAIL");
        else
            Debug.Log("DISEASE TEST 6 SUCCEED");
        if (data.totalControlledInfected != data2.totalControlledInfected)
            Debug.LogWarning("DISEASE TEST 7 FAIL");
        else
            Debug.Log("DISEASE TEST 7 SUCCEED");
        if (data.diseaseType != data2.diseaseType)
            Debug.LogWarning("DISEASE TEST 8 FAIL");
        else
            Debug.Log("DISEASE TEST 8 SUCCEED");
        if (data.fortDifficultyModifier != data2.fortDifficultyModifier)
            Debug.LogWarning("DISEASE TEST 9 FAIL");
        else
            Debug.Log("DISEASE TEST 9 SUCCEED");
        if (data.isScenario != data2.isScenario)
            Debug.LogWarning("DISEASE TEST 10 FAIL");
        else
            Debug.Log("DISEASE TEST 10 SUCCEED");
        if (data.cheatFlags != data2.cheatFlags)
            Debug.LogWarning("DISEASE TEST 11 FAIL");
        else
            Debug.Log("DISEASE TEST 11 SUCCEED");
        if (data.populationImmunity != data2.populationImmunity)
            Debug.LogWarning("DISEASE TEST 12 FAIL");
        else
            Debug.Log("DISEASE TEST 12 SUCCEED");
        if (data.apeBonusPriorityGlobal != data2.apeBonusPriorityGlobal)
            Debug.LogWarning("DISEASE TEST 13 FAIL");
        else
            Debug.Log("DISEASE TEST 13 SUCCEED");
        if (data.simianNarrativePath != data2.simianNarrativePath)
            Debug.LogWarning("DISEASE TEST 14 FAIL");
        else
            Debug.Log("DISEASE TEST 14 SUCCEED"); 
        if (data.superCureCountryNumber != data2.superCureCountryNumber)
            Debug.LogWarning("DISEASE TEST 15 FAIL");
        else
            Debug.Log("DISEASE TEST 15 SUCCEED");

        // Printed after DiseaseTest, so these lines can be compared with the BEFORE lines to see
        // whether the call touched blocks registered earlier.
        for (int i = 0; i < diseases.Length; ++i)
        {
            Debug.Log("AFTER " + i + ": " + diseases[i].globalInfectedPercent);
        }
    }

    #region DATA <-> MEMORYPOINTER LINKED PROPERTIES
    /// <summary>
    /// Every property in this region keeps its value only in mData. Where mData holds a double, the
    /// float override casts on read, so reading back through the property can lose precision that
    /// the block itself keeps.
    /// </summary>
    public override int id
    {
        get { return mData.id; }
        set { mData.id = value; }
    }

    public override int evoPoints
    {
        get { return mData.evoPoints; }
        set
        {
            // Every assignment, including each += elsewhere in this class, is written to the
            // replay log before being stored. CGameManager.game and World.instance must therefore
            // exist whenever evoPoints is set.
            CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn, World.instance.eventTurn, this,
                "MPDisease[" + name + "].data - SET EVO:" + value);
            mData.evoPoints = value;
        }
    }

    public override bool closedBordersSpreadEnhance
    {
        get { return mData.closedBordersSpreadEnhance; }
        set { mData.closedBordersSpreadEnhance = value; }
    }

    public override bool nexusBonus
    {
        get { return mData.nexusBonus; }
        set { mData.nexusBonus = value; }
    }

    public override float globalInfectiousness
    {
        get { return (float) mData.globalInfectiousness; }
        set { mData.globalInfectiousness = value; }
    }

    public override float globalInfectiousnessMax
    {
        get { return (float) mData.globalInfectiousnessMax; }
        set { mData.globalInfectiousnessMax = value; }
    }

    public override float globalSeverity
    {
        get { return (float) mData.globalSeverity; }
        set { mData.globalSeverity = value; }
    }

    public override float globalSeverityMax
    {
        get { return (float) mData.globalSeverityMax; }
        set { mData.globalSeverityMax = value; }
    }

    public override float globalLethality
    {
        get { return (float) mData.globalLethality; }
        set { mData.globalLethality = value; }
    }

    public override float globalLethalityMax
    {
        get { return (float) mData.globalLethalityMax; }
        set { mData.globalLethalityMax = value; }
    }

    public override float cureRequirements
    {
        get { return (float) mData.cureRequirements; }
        set { mData.cureRequirements = value; }
    }

    public override float cureRequirementBase
    {
        get { return (float) mData.cureRequirementBase; }
        set { mData.cureRequirementBase = value; }
    }

    public override float cureBaseMultiplier
    {
        get { return (float) mData.cureBaseMultiplier; }
        set { mData.cureBaseMultiplier = value; }
    }

    public override float researchInefficiencyMultiplier
    {
        get { return (float) mData.researchInefficiencyMultiplier; }
        set { mData.researchInefficiencyMultiplier = value; }
    }

    public override float researchInefficiency
    {
        get { return (float) mData.researchInefficiency; }
        set { mData.researchInefficiency = value; }
    }

    public override float globalCureResearch
    {
        get { return (float) mData.globalCureResearch; }
        set { mData.globalCureResearch = value; }
    }

    public override float globalCureResearchThisTurn
    {
        get { return (float) mData.globalCureResearchThisTurn; }
        set { mData.globalCureResearchThisTurn = value; }
    }

    public override float cureCompletePercent
    {
        get { return (float) mData.cureCompletePercent; }
        set { mData.cureCompletePercent = value; }
    }

    public override float globalAirRate
    {
        get { return (float) mData.globalAirRate; }
        set { mData.globalAirRate = value; }
    }

    public override float globalSeaRate
    {
        get { return (float) mData.globalSeaRate; }
        set { mData.globalSeaRate = value; }
    }

    public override float globalLandRate
    {
        get { return (float) mData.globalLandRate; }
        set { mData.globalLandRate = value; }
    }

    public override float globalInfectedPercent
    {
        get { return (float) mData.globalInfectedPercent; }
        set { mData.globalInfectedPercent = value; }
    }

    public override float globalZombiePercent
    {
        get { return (float) mData.globalZombiePercent; }
        set { mData.globalZombiePercent = value; }
    }

    public override float infectedPointsPotAll
    {
        get { return (float) mData.infectedPointsPotAll; }
        set { mData.infectedPointsPotAll = value; }
    }

    public override float infectedPointsPot
    {
        get { return (float) mData.infectedPointsPot; }
        set { mData.infectedPointsPot = value; }
    }

    public override int dnaPointsGained
    {
        get { return mData.dnaPointsGained; }
        set { mData.dnaPointsGained = value; }
    }

    public override float globalSeverityPlusLethality
    {
        get { return (float) mData.globalSeverityPlusLethality; }
        set { mData.globalSeverityPlusLethality = value; }
    }

    public override int natCatCounter
    {
        get { return mData.natCatCounter; }
        set { mData.natCatCounter = value; }
    }

    public override int turnNumber
    {
        get { return mData.turnNumber; }
        set { mData.turnNumber = value; }
    }

    public override float uncontrolledAttackBias
    {
        get { return (float) mData.uncontrolledAttackBias; }
        set { mData.uncontrolledAttackBias = value; }
    }

    public override int evoPointsSpent
    {
        get { return mData.evoPointsSpent; }
        set { mData.evoPointsSpent = value; }
    }

    public override int evoPointsPrevTurn
    {
        get { return mData.evoPointsPrevTurn; }
        set { mData.evoPointsPrevTurn = value; }
    }

    public override int numTurnsWithoutEvoChange
    {
        get { return mData.numTurnsWithoutEvoChange; }
        set { mData.numTurnsWithoutEvoChange = value; }
    }

    public override int evoBoost
    {
        get { return mData.evoBoost; }
        set { mData.evoBoost = value; }
    }

    public override int symptomExtraCost
    {
        get { return mData.symptomExtraCost; }
        set { mData.symptomExtraCost = value; }
    }

    public override int abilityExtraCost
    {
        get { return mData.abilityExtraCost; }
        set { mData.abilityExtraCost = value; }
    }

    public override int transmissionExtraCost
    {
        get { return mData.transmissionExtraCost; }
        set { mData.transmissionExtraCost = value; }
    }

    public override bool symptomCostIncrease
    {
        get { return mData.symptomCostIncrease; }
        set { mData.symptomCostIncrease = value; }
    }

    public override bool abilityCostIncrease
    {
        get { return mData.abilityCostIncrease; }
        set { mData.abilityCostIncrease = value; }
    }

    public override bool transmissionCostIncrease
    {
        get { return mData.transmissionCostIncrease; }
        set { mData.transmissionCostIncrease = value; }
    }

    public override float geneticDrift
    {
        get { return (float) mData.geneticDrift; }
        set { mData.geneticDrift = value; }
    }

    public override float geneticDriftMax
    {
        get { return (float) mData.geneticDriftMax; }
        set { mData.geneticDriftMax = value; }
    }

    public override int numDNABubbles
    {
        get { return mData.numDNABubbles; }
        set { mData.numDNABubbles = value; }
    }

    public override int numDNABubblesWithoutTouch
    {
        get { return mData.numDNABubblesWithoutTouch; }
        set { mData.numDNABubblesWithoutTouch = value; }
    }

    public override int numCureBubblesWithoutTouch
    {
        get { return mData.numCureBubblesWithoutTouch; }
        set { mData.numCureBubblesWithoutTouch = value; }
    }

    public override int numInfectBubblesWithoutTouch
    {
        get { return mData.numInfectBubblesWithoutTouch; }
        set { mData.numInfectBubblesWithoutTouch = value; }
    }

    public override int orangeBubbleMult
    {
        get { return mData.orangeBubbleMult; }
        set { mData.orangeBubbleMult = value; }
    }

    public override int redBubbleMult
    {
        get { return mData.redBubbleMult; }
        set { mData.redBubbleMult = value; }
    }

    public override bool blueBubbleBonusDNA
    {
        get { return mData.blueBubbleBonusDNA; }
        set { mData.blueBubbleBonusDNA = value; }
    }

    public override bool bubbleAutopress
    {
        get { return mData.bubbleAutopress; }
        set { mData.bubbleAutopress = value; }
    }

    public override bool dnaBubbleShowing
    {
        get { return mData.dnaBubbleShowing; }
        set { mData.dnaBubbleShowing = value; }
    }

    public override int symptomDevolveCost
    {
        get { return mData.symptomDevolveCost; }
        set { mData.symptomDevolveCost = value; }
    }

    public override int symptomDevolveCostIncrease
    {
        get { return mData.symptomDevolveCostIncrease; }
        set { mData.symptomDevolveCostIncrease = value; }
    }

    public override int transmissionDevolveCost
    {
        get { return mData.transmissionDevolveCost; }
        set { mData.transmissionDevolveCost = value; }
    }

    public override int transmissionDevolveCostIncrease
    {
        get { return mData.transmissionDevolveCostIncrease; }
        set { mData.transmissionDevolveCostIncrease = value; }
    }

    public override int abilityDevolveCost
    {
        get { return mData.abilityDevolveCost; }
        set { mData.abilityDevolveCost = value; }
    }

    public override int abilityDevolveCostIncrease
    {
        get { return mData.abilityDevolveCostIncrease; }
        set { mData.abilityDevolveCostIncrease = value; }
    }

    public override bool cureFlag
    {
        get { return mData.cureFlag; }
        set { mData.cureFlag = value; }
    }

    public override bool cureFlagOverride
    {
        get { return mData.cureFlagOverride; }
        set { mData.cureFlagOverride = value; }
    }

    public override bool diseaseNoticed
    {
        get { return mData.diseaseNoticed; }
        set { mData.diseaseNoticed = value; }
    }

    public override float wealthy
    {
        get { return (float) mData.wealthy; }
        set { mData.wealthy = value; }
    }

    public override float poverty
    {
        get { return (float) mData.poverty; }
        set { mData.poverty = value; }
    }

    public override float urban
    {
        get { return (float) mData.urban; }
        set { mData.urban = value; }
    }

    public override float rural
    {
        get { return (float) mData.rural; }
        set { mData.rural = value; }
    }

    public override float hot
    {
        get { return (float) mData.hot; }
        set { mData.hot = value; }
    }

    public override float cold
    {
        get { return (float) mData.cold; }
        set { mData.cold = value; }
    }

    public override float humid
    {
        get { return (float) mData.humid; }
        set { mData.humid = value; }
    }

    public override float arid
    {
        get { return (float) mData.arid; }
        set { mData.arid = value; }
    }

    public override float landTransmission
    {
        get { return (float) mData.landTransmission; }
        set { mData.landTransmission = value; }
    }

    public override float seaTransmission
    {
        get { return (float) mData.seaTransmission; }
        set { mData.seaTransmission = value; }
    }

    public override float airTransmission
    {
        get { return (float) mData.airTransmission; }
        set { mData.airTransmission = value; }
    }

    public override float corpseTransmission
    {
        get { return (float) mData.corpseTransmission; }
        set { mData.corpseTransmission = value; }
    }

    public override float mutation
    {
        get { return (float) mData.mutation; }
        set { mData.mutation = value; }
    }

    public override float mutationCounter
    {
        get { return (float) mData.mutationCounter; }
        set { mData.mutationCounter = value; }
    }

    public override float mutationTrigger
    {
        get { return (float) mData.mutationTrigger; }
        set { mData.mutationTrigger = value; }
    }

    public override bool transmissionRandomMutations
    {
        get { return mData.transmissionRandomMutations; }
        set { mData.transmissionRandomMutations = value; }
    }

    public override bool abilityRandomMutations
    {
        get { return mData.abilityRandomMutations; }
        set { mData.abilityRandomMutations = value; }
    }

    public override bool mutatedThisTurn
    {
        get { return mData.mutatedThisTurn; }
        set { mData.mutatedThisTurn = value; }
    }

    public override float nexusMinInfect
    {
        get { return (float) mData.nexusMinInfect; }
        set { mData.nexusMinInfect = value; }
    }

    public override float nexusBonusGene
    {
        get { return (float) mData.nexusBonusGene; }
        set { mData.nexusBonusGene = value; }
    }

    public override float globalInfectiousnessTopMultipler
    {
        get { return (float) mData.globalInfectiousnessTopMultipler; }
        set { mData.globalInfectiousnessTopMultipler = value; }
    }

    public override float globalInfectiousnessBottomValue
    {
        get { return (float) mData.globalInfectiousnessBottomValue; }
        set { mData.globalInfectiousnessBottomValue = value; }
    }

    public override float globalSeverityTopMultipler
    {
        get { return (float) mData.globalSeverityTopMultipler; }
        set { mData.globalSeverityTopMultipler = value; }
    }

    public override float globalSeverityBottomValue
    {
        get { return (float) mData.globalSeverityBottomValue; }
        set { mData.globalSeverityBottomValue = value; }
    }

    public override float globalLethalityTopMultipler
    {
        get { return (float) mData.globalLethalityTopMultipler; }
        set { mData.globalLethalityTopMultipler = value; }
    }

    public override float globalLethalityBottomValue
    {
        get { return (float) mData.globalLethalityBottomValue; }
        set { mData.globalLethalityBottomValue = value; }
    }

    public override float cureRequirementBaseMultipler
    {
        get { return (float) mData.cureRequirementBaseMultipler; }
        set { mData.cureRequirementBaseMultipler = value; }
    }

    public override float infectedPointsPotChange
    {
        get { return (float) mData.infectedPointsPotChange; }
        set { mData.infectedPointsPotChange = value; }
    }

    public override int difficulty
    {
        get { return mData.difficulty; }
        set { mData.difficulty = value; }
    }

    public override float difficultyVariable
    {
        get { return (float) mData.difficultyVariable; }
        set { mData.difficultyVariable = value; }
    }

    public override bool zday
    {
        get { return mData.zday; }
        set { mData.zday = value; }
    }

    public override bool zdayDone
    {
        get { return mData.zdayDone; }
        set { mData.zdayDone = value; }
    }

    public override bool firstFortSelected
    {
        get { return mData.firstFortSelected; }
        set { mData.firstFortSelected = value; }
    }

    public override int zdayCounter
    {
        get { return mData.zdayCounter; }
        set { mData.zdayCounter = value; }
    }

    public override int zombieDecreaseTurnCount
    {
        get { return mData.zombieDecreaseTurnCount; }
        set { mData.zombieDecreaseTurnCount = value; }
    }

    public override int zdayLength
    {
        get { return mData.zdayLength; }
        set { mData.zdayLength = value; }
    }

    public override int daysUntilMinifortPlaneSpawn
    {
        get { return mData.daysUntilMinifortPlaneSpawn; }
        set { mData.daysUntilMinifortPlaneSpawn = value; }
    }

    public override int fortSelectionDay
    {
        get { return mData.fortSelectionDay; }
        set { mData.fortSelectionDay = value; }
    }

    public override int numAliveForts
    {
        get { return mData.numAliveForts; }
        set { mData.numAliveForts = value; }
    }

    public override float zdayDead
    {
        get { return (float) mData.zdayDead; }
        set { mData.zdayDead = value; }
    }

    public override float zdayInfected
    {
        get { return (float) mData.zdayInfected; }
        set { mData.zdayInfected = value; }
    }

    public override float zombieConversionMod
    {
        get { return (float) mData.zombieConversionMod; }
        set { mData.zombieConversionMod = value; }
    }

    public override float zombieCombatStrength
    {
        get { return (float) mData.zombieCombatStrength; }
        set { mData.zombieCombatStrength = value; }
    }

    public override float humanCombatStrength
    {
        get { return (float) mData.humanCombatStrength; }
        set { mData.humanCombatStrength = value; }
    }

    public override float zombieDecay
    {
        get { return (float) mData.zombieDecay; }
        set { mData.zombieDecay = value; }
    }

    public override float zombieInfect
    {
        get { return (float) mData.zombieInfect; }
        set { mData.zombieInfect = value; }
    }

    public override float zombieDecayTechMultiplier
    {
        get { return (float) mData.zombieDecayTechMultiplier; }
        set { mData.zombieDecayTechMultiplier = value; }
    }

    public override float globalZombieDecayMultiplier
    {
        get { return (float) mData.globalZombieDecayMultiplier; }
        set { mData.globalZombieDecayMultiplier = value; }
    }

    public override float hiZombifiedPopulation
    {
        get { return (float) mData.hiZombifiedPopulation; }
        set { mData.hiZombifiedPopulation = value; }
    }

    public override float fortDifficultyModifier
    {
        get { return (float) mData.fortDifficultyModifier; }
        set { mData.fortDifficultyModifier = value; }
    }

    public override float globalDecayChance
    {
        get { return (float) mData.globalDecayChance; }
        set { mData.globalDecayChance = value; }
    }

    public override float globalBattleVictoryCount
    {
        get { return (float) mData.globalBattleVictoryCount; }
        set { mData.globalBattleVictoryCount = value; }
    }

    public override bool hotDecayFlag
    {
        get { return mData.hotDecayFlag; }
        set { mData.hotDecayFlag = value; }
    }

    public override int _ep2
    {
        get { return mData._ep2; }
        set { mData._ep2 = value; }
    }

    public override float hordeSpeed
    {
        get { return (float) mData.hordeSpeed; }
        set { mData.hordeSpeed = value; }
    }

    public override float hordeSize
    {
        get { return (float) mData.hordeSize; }
        set { mData.hordeSize = value; }
    }

    public override float reanimateSize
    {
        get { return (float) mData.reanimateSize; }
        set { mData.reanimateSize = value; }
    }

    public override float hordeWaterSpeed
    {
        get { return (float) mData.hordeWaterSpeed; }
        set { mData.hordeWaterSpeed = value; }
    }

    public override float reanimateZombieCombatStrengthMod
    {
        get { return (float) mData.reanimateZombieCombatStrengthMod; }
        set { mData.reanimateZombieCombatStrengthMod = value; }
    }

    public override float wimpFlag
    {
        get { return (float) mData.wimpFlag; }
        set { mData.wimpFlag = value; }
    }

    public override int aaCostModifier
    {
        get { return mData.aaCostModifier; }
        set { mData.aaCostModifier = value; }
    }

    public override bool zombieWin
    {
        get { return mData.zombieWin; }
        set { mData.zombieWin = value; }
    }

    public override bool zombieLoss
    {
        get { return mData.zombieLoss; }
        set { mData.zombieLoss = value; }
    }

    public override bool isSpeedRun
    {
        get { return mData.isSpeedRun; }
        set { mData.isSpeedRun = value; }
    }

    public override bool showExtraPopups
    {
        get { return mData.showExtraPopups; }
        set { mData.showExtraPopups = value; }
    }

    public override float wormPlaneChance
    {
        get { return (float) mData.wormPlaneChance; }
        set { mData.wormPlaneChance = value; }
    }

    public override int wormBubbleLastDay
    {
        get { return mData.wormBubbleLastDay; }
        set { mData.wormBubbleLastDay = value; }
    }

    public override int numWormBubblesWithoutTouch
    {
        get { return mData.numWormBubblesWithoutTouch; }
        set { mData.numWormBubblesWithoutTouch = value; }
    }

    public override int daysToGameWin
    {
        get { return mData.daysToGameWin; }
        set { mData.daysToGameWin = value; }
    }

    public override int wormBubbleHiddenStatus
    {
        get { return mData.wormBubbleHiddenStatus; }
        set { mData.wormBubbleHiddenStatus = value; }
    }

    public override long totalInfected
    {
        get { return mData.totalInfected; }
        set
        {
            mData.totalInfected = value;
        }
    }

    public override long totalControlledInfected
    {
        get { return mData.totalControlledInfected; }
        set { mData.totalControlledInfected = value; }
    }

    public override long totalDead
    {
        get { return mData.totalDead; }
        set { mData.totalDead = value; }
    }

    public override long totalKilled
    {
        get { return mData.totalKilled; }
        set { mData.totalKilled = value; }
    }

    public override long totalZombie
    {
        get { return mData.totalZombie; }
        set { mData.totalZombie = value; }
    }

    public override long totalHealthy
    {
        get { return mData.totalHealthy; }
        set { mData.totalHealthy = value; }
    }

    public override long totalUninfected
    {
        get { return mData.totalUninfected; }
        set { mData.totalUninfected = value; }
    }

    public override long infectedThisTurn
    {
        get { return mData.infectedThisTurn; }
        set { mData.infectedThisTurn = value; }
    }

    public override long deadThisTurn
    {
        get { return mData.deadThisTurn; }
        set { mData.deadThisTurn = value; }
    }

    public override long zombiesThisTurn
    {
        get { return mData.zombiesThisTurn; }
        set { mData.zombiesThisTurn = value; }
    }

    public override long infectedApesThisTurn
    {
        get { return mData.infectedApesThisTurn; }
        set { mData.infectedApesThisTurn = value; }
    }

    public override double averageInfected
    {
        get { return mData.averageInfected; }
        set { mData.averageInfected = value; }
    }

    public override double averageDead
    {
        get { return mData.averageDead; }
        set { mData.averageDead = value; }
    }

    public override float globalPriority
    {
        get { return (float) mData.globalPriority; }
        set { mData.globalPriority = value; }
    }

    public override float globalAwareness
    {
        get { return (float) mData.globalAwareness; }
        set { mData.globalAwareness = value; }
    }

    public override float cureResearchAllocationAverage
    {
        get { return (float) mData.cureResearchAllocationAverage; }
        set { mData.cureResearchAllocationAverage = value; }
    }

    public override float publicOrderAverage
    {
        get { return (float) mData.publicOrderAverage; }
        set { mData.publicOrderAverage = value; }
    }

    public override float bonusPriority
    {
        get { return (float) mData.bonusPriority; }
        set { mData.bonusPriority = value; }
    }

    public override int priorityCounter
    {
        get { return mData.priorityCounter; }
        set { mData.priorityCounter = value; }
    }

    public override int recentEventCounter
    {
        get { return mData.recentEventCounter; }
        set { mData.recentEventCounter = value; }
    }

    public override float globalDeadPercent
    {
        get { return (float) mData.globalDeadPercent; }
        set { mData.globalDeadPercent = value; }
    }

    public override float globalHealthyPercent
    {
        get { return (float) mData.globalHealthyPercent; }
        set { mData.globalHealthyPercent = value; }
    }

    public override float globalUninfectedPercent
    {
        get { return (float) mData.globalUninfectedPercent; }
        set { mData.globalUninfectedPercent = value; }
    }

    public override float globalKilledPercent
    {
        get { return (float) mData.globalKilledPercent; }
        set { mData.globalKilledPercent = value; }
    }

    public override float globalDeadPriority
    {
        get { return (float) mData.globalDeadPriority; }
        set { mData.globalDeadPriority = value; }
    }

    public override float researchFocusPriority
    {
        get { return (float) mData.researchFocusPriority; }
        set { mData.researchFocusPriority = value; }
    }

    public override float researchFocusMod
    {
        get { return (float) mData.researchFocusMod; }
        set { mData.researchFocusMod = value; }
    }

    public override int infectedCountryCount
    {
        get { return mData.infectedCountryCount; }
        set { mData.infectedCountryCount = value; }
    }

    public override int uninfectedCountryCount
    {
        get { return mData.uninfectedCountryCount; }
        set { mData.uninfectedCountryCount = value; }
    }

    public override int lethalityDelayTurns
    {
        get { return mData.lethalityDelayTurns; }
        set { mData.lethalityDelayTurns = value; }
    }

    public override int turnsUntilGameEnd
    {
        get { return mData.turnsUntilGameEnd; }
        set { mData.turnsUntilGameEnd = value; }
    }

    public override int totalFlaskBroken
    {
        get { return mData.totalFlaskBroken; }
        set { mData.totalFlaskBroken = value; }
    }

    public override int totalFlaskResearched
    {
        get { return mData.totalFlaskResearched; }
        set { mData.totalFlaskResearched = value; }
    }

    public override int totalFlaskEmpty
    {
        get { return mData.totalFlaskEmpty; }
        set { mData.totalFlaskEmpty = value; }
    }

    public override EDiseaseType diseaseType
    {
        get { return mData.diseaseType; }
        set { mData.diseaseType = value; }
    }

    public override float zombieTechMummy
    {
        get { return (float) mData.zombieTechMummy; }
        set { mData.zombieTechMummy = value; }
    }

    public override int _t2
    {
        get { return mData._t2; }
        set { mData._t2 = value; }
    }

    public override bool isScenario
    {
        get { return mData.isScenario; }
        set { mData.isScenario = value; }
    }

    public override int numCheats
    {
        get { return mData.numCheats; }
        set { mData.numCheats = value; }
    }

    public override int cheatFlags
    {
        get { return mData.cheatFlags; }
        set { mData.cheatFlags = value; }
    }

    public override int countryOrigin
    {
        get { return mData.countryOrigin; }
        set { mData.countryOrigin = value; }
    }

    public override float populationImmunity
    {
        get { return (float) mData.populationImmunity; }
        set { mData.populationImmunity = value; }
    }

    public override float apeTotalHealthy
    {
        get { return (float) mData.apeTotalHealthy; }
        set { mData.apeTotalHealthy = value; }
    }

    public override float apeTotalInfected
    {
        get { return (float) mData.apeTotalInfected; }
        set { mData.apeTotalInfected = value; }
    }

    public override float apeTotalDead
    {
        get { return (float) mData.apeTotalDead; }
        set { mData.apeTotalDead = value; }
    }

    public override float apeTotalAliveGlobal
    {
        get { return (float) mData.apeTotalAliveGlobal; }
        set { mData.apeTotalAliveGlobal = value; }
    }

    public override float apeTotalHealthyPercent
    {
        get { return (float) mData.apeTotalHealthyPercent; }
        set { mData.apeTotalHealthyPercent = value; }
    }

    public override float apeTotalInfectedPercent
    {
        get { return (float) mData.apeTotalInfectedPercent; }
        set { mData.apeTotalInfectedPercent = value; }
    }

    public override float apeTotalDeadPercent
    {
        get { return (float) mData.apeTotalDeadPercent; }
        set { mData.apeTotalDeadPercent = value; }
    }

    public override float apeXSpeciesInfectiousness
    {
        get { return (float) mData.apeXSpeciesInfectiousness; }
        set { mData.apeXSpeciesInfectiousness = value; }
    }

    public override float apeInfectiousness
    {
        get { return (float) mData.apeInfectiousness; }
        set { mData.apeInfectiousness = value; }
    }

    public override float apeRescueAbility
    {
        get { return (float) mData.apeRescueAbility; }
        set { mData.apeRescueAbility = value; }
    }

    public override float apeStrength
    {
        get { return (float) mData.apeStrength; }
        set { mData.apeStrength = value; }
    }

    public override float apeLethality
    {
        get { return (float) mData.apeLethality; }
        set { mData.apeLethality = value; }
    }

    public override float apeIntelligence
    {
        get { return (float) mData.apeIntelligence; }
        set { mData.apeIntelligence = value; }
    }

    public override float apeSurvival
    {
        get { return (float) mData.apeSurvival; }
        set { mData.apeSurvival = value; }
    }

    public override float apeSpeed
    {
        get { return (float) mData.apeSpeed; }
        set { mData.apeSpeed = value; }
    }

    public override float changeToHumanImmunity
    {
        get { return (float) mData.changeToHumanImmunity; }
        set { mData.changeToHumanImmunity = value; }
    }

    public override long apeHordeStash
    {
        get { return mData.apeHordeStash; }
        set { mData.apeHordeStash = value; }
    }

    public override float apeHordeSpeed
    {
        get { return (float) mData.apeHordeSpeed; }
        set { mData.apeHordeSpeed = value; }
    }

    public override int daysSinceGlobalDrone
    {
        get { return mData.daysSinceGlobalDrone; }
        set { mData.daysSinceGlobalDrone = value; }
    }

    public override float apePriorityLevelGlobal
    {
        get { return (float) mData.apePriorityLevelGlobal; }
        set { mData.apePriorityLevelGlobal = value; }
    }

    public override float migrationCountryDistanceMax
    {
        get { return (float) mData.migrationCountryDistanceMax; }
        set { mData.migrationCountryDistanceMax = value; }
    }

    public override float migrationDistanceWaterMod
    {
        get { return (float) mData.migrationDistanceWaterMod; }
        set { mData.migrationDistanceWaterMod = value; }
    }

    public override float migrationDistanceLandMod
    {
        get { return (float) mData.migrationDistanceLandMod; }
        set { mData.migrationDistanceLandMod = value; }
    }

    public override int apeNoticed
    {
        get { return mData.apeNoticed; }
        set { mData.apeNoticed = value; }
    }

    public override int intelligentApeNoticed
    {
        get { return mData.intelligentApeNoticed; }
        set { mData.intelligentApeNoticed = value; }
    }

    public override int apeTotalLabs
    {
        get { return mData.apeTotalLabs; }
        set { mData.apeTotalLabs = value; }
    }

    public override int apeMaxLabs
    {
        get { return mData.apeMaxLabs; }
        set { mData.apeMaxLabs = value; }
    }

    public override int apeTotalColonies
    {
        get { return mData.apeTotalColonies; }
        set { mData.apeTotalColonies = value; }
    }

    public override int apeMaxColonies
    {
        get { return mData.apeMaxColonies; }
        set { mData.apeMaxColonies = value; }
    }

    public override int apeDaysSinceLastColonyBubble
    {
        get { return mData.apeDaysSinceLastColonyBubble; }
        set { mData.apeDaysSinceLastColonyBubble = value; }
    }

    public override int apeColonyChance
    {
        get { return mData.apeColonyChance; }
        set { mData.apeColonyChance = value; }
    }

    public override int apeNumCreateColonyAAUsed
    {
        get { return mData.apeNumCreateColonyAAUsed; }
        set { mData.apeNumCreateColonyAAUsed = value; }
    }

    public override float labBaseResearch
    {
        get { return (float) mData.labBaseResearch; }
        set { mData.labBaseResearch = value; }
    }

    public override int labCounter
    {
        get { return mData.labCounter; }
        set { mData.labCounter = value; }
    }

    public override int labSpawnThreshold
    {
        get { return mData.labSpawnThreshold; }
        set { mData.labSpawnThreshold = value; }
    }

    public override float apeBonusPriorityGlobal
    {
        get { return (float) mData.apeBonusPriorityGlobal; }
        set { mData.apeBonusPriorityGlobal = value; }
    }

    public override int labDayCounter
    {
        get { return mData.labDayCounter; }
        set { mData.labDayCounter = value; }
    }

    public override int apeTotalDestroyedLabs
    {
        get { return mData.apeTotalDestroyedLabs; }
        set { mData.apeTotalDestroyedLabs = value; }
    }

    public override int apeEscapeFlag
    {
        get { return mData.apeEscapeFlag; }
        set { mData.apeEscapeFlag = value; }
    }

    public override int genSysWorking
    {
        get { return mData.genSysWorking; }
        set { mData.genSysWorking = value; }
    }

    public override int simianNarrativePath
    {
        get { return mData.simianNarrativePath; }
        set { mData.simianNarrativePath = value; }
    }

    public override float colonyDNABoost
    {
        get { return (float) mData.colonyDNABoost; }
        set { mData.colonyDNABoost = value; }
    }

    public override float colonyInfectionBoost
    {
        get { return (float) mData.colonyInfectionBoost; }
        set { mData.colonyInfectionBoost = value; }
    }

    public override int droneAttackFlag
    {
        get { return mData.droneAttackFlag; }
        set { mData.droneAttackFlag = value; }
    }

    public override int apeHumanResponse
    {
        get { return mData.apeHumanResponse; }
        set { mData.apeHumanResponse = value; }
    }

    public override int apeColonyBonusPoints
    {
        get { return mData.apeColonyBonusPoints; }
        set { mData.apeColonyBonusPoints = value; }
    }

    public override int apeSlowDeathFlag
    {
        get { return mData.apeSlowDeathFlag; }
        set { mData.apeSlowDeathFlag = value; }
    }

    public override int apeInfectiousnessBonusFlag
    {
        get { return mData.apeInfectiousnessBonusFlag; }
        set { mData.apeInfectiousnessBonusFlag = value; }
    }

    public override int labDestroyDnaFlag
    {
        get { return mData.labDestroyDnaFlag; }
        set { mData.labDestroyDnaFlag = value; }
    }

    public override int reducedLabResearchFlag
    {
        get { return mData.reducedLabResearchFlag; }
        set { mData.reducedLabResearchFlag = value; }
    }

    public override int droneThreshold
    {
        get { return mData.droneThreshold; }
        set { mData.droneThreshold = value; }
    }

    public override long apeTotalPopulation
    {
        get { return mData.apeTotalPopulation; }
        set { mData.apeTotalPopulation = value; }
    }

    public override int noIdeaFlag
    {
        get { return mData.noIdeaFlag; }
        set { mData.noIdeaFlag = value; }
    }

    public override float sporeCounter
    {
        get { return (float)mData.sporeCounter; }
        set { mData.sporeCounter = value; }
    }

    public override float decayPercentReduction
    {
        get { return (float)mData.decayPercentReduction; }
        set { mData.decayPercentReduction = value; }
    }

    public override float geneCompressionCounter
    {
        get { return (float)mData.geneCompressionCounter; }
        set { mData.geneCompressionCounter = value; }
    }

    public override float nucleicAcidFlag
    {
        get { return (float)mData.nucleicAcidFlag; }
        set { mData.nucleicAcidFlag = value; }
    }

    public override float replicationOverloadFlag
    {
        get { return (float)mData.replicationOverloadFlag; }
        set { mData.replicationOverloadFlag = value; }
    }

    public override float interceptorOverloadFlag
    {
        get { return (float)mData.interceptorOverloadFlag; }
        set { mData.interceptorOverloadFlag = value; }
    }

    public override float apeIntelligenceFlag
    {
        get { return (float)mData.apeIntelligenceFlag; }
        set { mData.apeIntelligenceFlag = value; }
    }

    public override float recomputePathsFlag
    {
        get { return (float)mData.recomputePathsFlag; }
        set { mData.recomputePathsFlag = value; }
    }

    public override int transcendenceFlag
    {
        get { return mData.transcendenceFlag; }
        set { mData.transcendenceFlag = value; }
    }

    public override int trojanInfectiousness
    {
        get { return mData.trojanInfectiousness; }
        set { mData.trojanInfectiousness = value; }
    }

    public override int trojanLethality
    {
        get { return mData.trojanLethality; }
        set { mData.trojanLethality = value; }
    }

    public override int trojanPublicOrder
    {
        get { return mData.trojanPublicOrder; }
        set { mData.trojanPublicOrder = value; }
    }

    public override int trojanDna
    {
        get { return mData.trojanDna; }
        set { mData.trojanDna = value; }
    }

    public override int trojanInfected
    {
        get { return mData.trojanInfected; }
        set { mData.trojanInfected = value; }
    }

    public override int migrationCounter
    {
        get { return mData.migrationCounter; }
        set { mData.migrationCounter = value; }
    }

    /// <summary>
    /// Unlike the overrides above, these income properties are declared by this class itself but
    /// are still stored in mData.
    /// </summary>
    public float incomeRemainder
    {
        get { return (float)mData.incomeRemainder; }   
        set { mData.incomeRemainder = value; }
    }

    public float infectedIncome
    {
        get { return (float)mData.infectedIncome; }
        set { mData.infectedIncome = value; }
    }

    public float infectedIncomeTurnDNA
    {
        get { return (float)mData.infectedIncomeTurnDNA; }
        set { mData.infectedIncomeTurnDNA = value; }
    }

    public float corpseIncome
    {
        get { return (float)mData.corpseIncome; }
        set { mData.corpseIncome = value; }
    }

    /// <summary>
    /// An opposing PARASITE disease reads this in its own GameUpdate and takes 45% of it each turn.
    /// </summary>
    public float corpseIncomeTurnDNA
    {
        get { return (float)mData.corpseIncomeTurnDNA; }
        set { mData.corpseIncomeTurnDNA = value; }
    }

    /// <summary>
    /// Set to 0 by the constructor, then raised and lowered by tech changeToCorpseIncomeMultiplier
    /// in ApplyEvolveTech and ApplyDeEvolveTech.
    /// </summary>
    public float corpseIncomeMultiplier
    {
        get { return (float)mData.corpseIncomeMultiplier; }
        set { mData.corpseIncomeMultiplier = value; }
    }
    #endregion // DATA <-> MEMORYPOINTER LINKED PROPERTIES

    /// <summary>
    /// Only the setter does extra work. It keeps isScenario in the block in line with whether a
    /// scenario name is present.
    /// </summary>
    public override string scenario
    {
        get { return _scenario; }
        set
        {
            _scenario = value;
            // Null and the empty string both count as no scenario; any other text sets the flag.
            mData.isScenario = string.IsNullOrEmpty(_scenario) == false;
        }
    }

    /// <summary>
    /// Only the setter is overridden, and the getter comes from the base. The country is mirrored
    /// into the block as a number, with -1 for none.
    /// </summary>
    public override Country nexus
    {
        set
        {
            base.nexus = value;
            // -1 marks no nexus. Otherwise the country's countryNumber is stored, not the object.
            if (value == null) mData.nexusCountryNumber = -1;
            else mData.nexusCountryNumber = value.countryNumber;
        }
    }

    /// <summary>
    /// Uses the same number-or-minus-one mirroring as nexus, for the super cure country.
    /// </summary>
    public override Country superCureCountry
    {
        set
        {
            base.superCureCountry = value;
            if (value == null) mData.superCureCountryNumber = -1;
            else mData.superCureCountryNumber = value.countryNumber;
        }
    }

    #region LOCAL FIELDS
    /// <summary>
    /// Unlike the region above, these are plain auto-properties not stored in mData. relative and
    /// control values are recomputed at the end of each GameUpdate.
    /// </summary>
    public float relativeInfection { get; set; }
    public float controlInfection { get; set; }

    public float relativeLethality { get; set; }
    public float controlLethality { get; set; }

    /// <summary>
    /// The mod, attack and defence inputs are changed by techs and genes. An opponent reads this
    /// disease's defences when it computes its own control values.
    /// </summary>
    public float NonControlInfectMod { get; set; }
    public float NonControlInfectAttack { get; set; }
    public float ControlInfectDefence { get; set; }


    public float NonControlLethalMod { get; set; }
    public float NonControlLethalAttack { get; set; }
    public float ControlLethalDefence { get; set; }

    #endregion // LOCAL FIELDS
    /// <summary>
    /// Runs the external initialiser on the block first. The three devolve cost increases are set
    /// afterwards, so they override anything the initialiser put there.
    /// </summary>
    public override void Initialise()
    {
        MPDiseaseExternal.DiseaseInitialise(mData);
        transmissionDevolveCostIncrease = 2;
        symptomDevolveCostIncrease = 2;
        abilityDevolveCostIncrease = 2;

        // Cheat flags are reported as an error but not cleared, so the match carries on with them
        // set.
        if (cheatFlags != 0)
            Debug.LogError("Attempted to create MP disease with cheat flags: " + cheatFlags + " - not supported");
    }

    /// <summary>
    /// Runs one turn for this disease. Bookkeeping, bubble rolls and bio-weapon growth happen
    /// before DiseaseUpdate; local updates and fungus spores happen before DiseasePostLocalUpdate;
    /// averages, control values, nukes and parasite income come after. The opponent's priority and
    /// defence values are whatever its last update left, so the order in which the world updates
    /// the two diseases affects the result.
    /// </summary>
    public override void GameUpdate()
    {
        // Cleared at the start of every turn, so it only ever reflects a mutation made during this
        // turn's updates.
        mData.mutatedThisTurn = false;
        World mpWorld = World.instance;
        // Copies the world's ape population into the block before the external update reads it.
        mData.apeTotalPopulation = mpWorld.apeTotalPopulation;

        // Counts consecutive turns in which the evo total did not change since the last call. This
        // method only increments it, and the bubble roll below requires it to be above zero.
        if (mData.evoPointsPrevTurn == evoPoints)
        {
            mData.numTurnsWithoutEvoChange++;
        }
        mData.evoPointsPrevTurn = evoPoints;

        // Grows on turns 0, 3, 6 and so on, raising the DNA bubble chance. Clicking a DNA,
        // NEXUS_FOUND or NEXUS_DNA icon resets it to 0.
        if (mpWorld.DiseaseTurn % 3 == 0)
        {
            mData.evoBoost++;
        }
        // Pays one free evo point every 7 to 14 turns. For example, if the target moves from 0 to
        // 10 on turn 0, turn 10 pays a point and moves it to 10 plus a new roll.
        if (mpWorld.DiseaseTurn >= regularIncomeTarget)
        {
            regularIncomeTarget += ModelUtils.IntRand(7, 14);
            if (mpWorld.DiseaseTurn > 0)
                mData.evoPoints++;
        }

        // Each queued increment, added when the opponent evolves while this disease is a parasite,
        // raises severity max by a roll of IntRand(0, 2). The same amount is tracked separately in
        // parasiteTotalSeverityFromOther.
        while (parasiteSeverityIncBuffer > 0)
        {
            int seVar = ModelUtils.IntRand(0, 2);
            globalSeverityMax += seVar;
            parasiteTotalSeverityFromOther += seVar;
            parasiteSeverityIncBuffer--;
        }

        // A DNA bubble can only spawn when something is infected, after turn 10, once evo has gone
        // unchanged for at least one turn, and while no DNA bubble is already showing.
        if (infectedCountries.Count > 0 &&
            mpWorld.DiseaseTurn > 10 &&
            mData.numTurnsWithoutEvoChange > 0 &&
            !mData.dnaBubbleShowing)
        {
            bool createBubble = false;
            if (diseaseType == EDiseaseType.NEURAX)
            {
                // NEURAX also needs more than 25 turns since wormBubbleLastDay. Both branches use
                // the same roll: with 3 bubbles so far, evoBoost 4 and cure 0.5, the threshold is
                // 10 - 3 + 4 + 5 = 16.
                if (mpWorld.DiseaseTurn - mData.wormBubbleLastDay > 25)
                    createBubble = ModelUtils.IntRand(1, 100) < 10 - mData.numDNABubbles + (mData.evoBoost + mData.cureCompletePercent * 10);
            }
            else
            {
                // For other types the roll from IntRand(1, 100) must come in below 10 minus
                // bubbles spawned plus evoBoost plus ten times the cure fraction. More bubbles
                // lower the chance; a stalled evo total and cure progress raise it.
                int r = ModelUtils.IntRand(1, 100);
                createBubble = r < 10 - mData.numDNABubbles + (mData.evoBoost + mData.cureCompletePercent * 10);
                
            }
                
            if (createBubble)
            {
                mData.numDNABubbles++;
                mData.numDNABubblesWithoutTouch++;
                mData.dnaBubbleShowing = true;
                // The host country is chosen with UnityEngine.Random, not ModelUtils, so this
                // choice draws on a separate random generator from the roll above.
                mpWorld.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
            }
        }

        // Bio-Weapon code
        if (diseaseType == EDiseaseType.BIO_WEAPON &&
           ModelUtils.IntRand(0, 11) < 1)
        {
            globalLethalityMax += 0.7f;
            NonControlInfectAttack += 0.11f;
            NonControlLethalAttack += 0.065f;
        }

        // Captured before either external update, so the cure reward further down fires only on
        // the turn the flag first becomes true.
        var preCureFlag = mData.cureFlag;
        MPDiseaseExternal.DiseaseUpdate(mData, World.instance.totalPopulation);

        // MULTI-SPECIFIC: This is really a second inefficiency, the concept of research focus and 
        // the comparison between the two diseases will never change within a turn
        MPDisease otherDisease = (World.instance.GetDisease(0) == this) ? (MPDisease)World.instance.GetDisease(1) : (MPDisease)World.instance.GetDisease(0);

        // The priority gap to the opponent is mapped to a symmetric band. For example, own 70 + 10
        // against the opponent's 30 + 15 gives 35, which falls in the over-20 band, so the mod is
        // 0.45. The mirror gap of -35 gives -0.45.
        researchFocusPriority = globalPriority + globalDeadPriority - (otherDisease.globalPriority + otherDisease.globalDeadPriority);
        if (researchFocusPriority > 50f)
        {
            researchFocusMod = 0.99f;
        }
        else if (researchFocusPriority > 20f)
        {
            researchFocusMod = 0.45f;
        }
        else if (researchFocusPriority > 10f)
        {
            researchFocusMod = 0.2f;
        }
        else if (researchFocusPriority > -10f)
        {
            researchFocusMod = 0f;
        }
        else if (researchFocusPriority > -20f)
        {
            researchFocusMod = -0.2f;
        }
        else if (researchFocusPriority > -50f)
        {
            researchFocusMod = -0.45f;
        }
        else
        {
            researchFocusMod = -0.99f;
        }

        // clear Infected Countries field
        infectedCountries = new List<Country>();

        for (int p = 0; p < World.instance.countries.Count; p++)
        {
            Country country = World.instance.countries[p];
            // Runs the per-country update for this disease. Any country still holding infected
            // people afterwards is listed.
            LocalDisease data = GetLocalDisease(country);
            data.GameUpdate();

            if (data.allInfected > 0)
            {
                infectedCountries.Add(country);
            }
        }

        mData.infectedCountryCount = infectedCountries.Count;
        mData.uninfectedCountryCount = World.instance.countries.Count - mData.infectedCountryCount;

        // Sums controlledInfected over every local disease in every country, including the
        // opponent's entries, and passes the total into the post-local update.
        long totalControlled = 0L;
        for (int s = 0; s < World.instance.countries.Count; s++)
        {
            Country country2 = World.instance.countries[s];
            for (int t = 0; t < country2.localDiseases.Count; t++)
            {
                totalControlled += country2.localDiseases[t].controlledInfected;
            }
        }
        // Fungus spores: a countdown that only runs while global infection is above 0.00005. When
        // it hits 0, it seeds 50 to 2000 infected into a random uninfected country and restarts at
        // 15 to 35.
        if (diseaseType == EDiseaseType.FUNGUS)
        {
            // Counts turns since the last release, stopping at 999.
            turnsSinceFungusSporeReleased = Mathf.Min(turnsSinceFungusSporeReleased + 1, 999);
            if (fungusSporeTick < 0)
            {
                fungusSporeTick = ModelUtils.IntRand(15, 35);
            }
            if (fungusSporeTick == 0)
            {
                // Only countries where this disease has no infected people are candidates for a
                // spore landing.
                List<Country> countries = new List<Country>();
                for (int u2 = 0; u2 < mpWorld.countries.Count; u2++)
                {
                    if (mpWorld.countries[u2].GetLocalDisease(this).allInfected <= 0L)
                    {
                        countries.Add(mpWorld.countries[u2]);
                    }
                }
                if (countries.Count > 0)
                {
                    MPCountry cnt = (MPCountry)countries[ModelUtils.IntRand(0, countries.Count - 1)];
                    cnt.TransferInfected(ModelUtils.IntRand(50, 2000), this);
                    // Purely visual: a spread wave at a random point of the seeded country, tagged
                    // with this disease's id.
                    CountryView tranferView = CInterfaceManager.instance.GetCountryView(cnt.id);
                    tranferView.AddSpreadWave(tranferView.GetRandomPositionInsideCountry(), this.id);
                    fungusSporeTick = ModelUtils.IntRand(15, 35);
                    turnsSinceFungusSporeReleased = 0;
                }
                else
                {
                    // With no uninfected country left, the tick is parked at 9999 and has to count
                    // all the way down before another attempt.
                    fungusSporeTick = 9999;
                }
            }
            else if (globalInfectedPercent > 0.00005f)
            {
                fungusSporeTick--;
            }
        }
        MPDiseaseExternal.DiseasePostLocalUpdate(mData, World.instance.totalPopulation, totalControlled);
        // When this disease's cure flag first turns on this turn, the opponent gets 10 evo points.
        // The award goes through the evoPoints setter, so it is logged for replay.
        if (!preCureFlag && mData.cureFlag)
        {
            if (this == World.instance.GetDisease(0))
            {
                World.instance.diseases[1].evoPoints += 10; 
            }
            else
            {
                World.instance.diseases[0].evoPoints += 10;
            }
        }

        // Running mean over turns: new = (old × (turn - 1) + x) / turn, with negative x counted as
        // 0. For example, an average of 100 at turn 3 with x = 400 becomes (200 + 400) / 3 = 200.
        long infectedToAdd = mData.infectedThisTurn;
        if (infectedToAdd < 0) infectedToAdd = 0;
        mData.averageInfected = ((mData.averageInfected * (mData.turnNumber - 1L)) + infectedToAdd) / mData.turnNumber;

        infectedToAdd = mData.deadThisTurn;
        if (infectedToAdd < 0) infectedToAdd = 0;
        mData.averageDead = ((mData.averageDead * (mData.turnNumber - 1L)) + infectedToAdd) / mData.turnNumber;

        // Control values are clamped to the range 0.01 to 10. If this disease's attack beats the
        // opponent's defence, the attack counts double: mod 1, attack 0.3, defence 0.1 gives 1 +
        // 0.6 - 0.1 = 1.5. With attack 0.1 and defence 0.3 it gives 1 + 0.1 - 0.3 = 0.8.
        relativeInfection = NonControlInfectAttack - otherDisease.ControlInfectDefence;
        controlInfection = Mathf.Clamp(NonControlInfectMod + (((relativeInfection > 0f) ? 2f : 1f) * NonControlInfectAttack - otherDisease.ControlInfectDefence), 0.01f, 10f);
        relativeLethality = NonControlLethalAttack - otherDisease.ControlLethalDefence;
        controlLethality = Mathf.Clamp(NonControlLethalMod + (((relativeLethality > 0f) ? 2f : 1f) * NonControlLethalAttack - otherDisease.ControlLethalDefence), 0.01f, 10f);

        // The running totals below are kept only for the disease owned by the local player.
        if (this == CNetworkManager.network.LocalPlayerInfo.disease)
        {
            // A negative turn change counts as cures only while the cure flag is set. Otherwise a
            // negative value adds nothing.
            if (infectedThisTurn >= 0)
            {
                accumulatedInfections += infectedThisTurn;
            }
            else if (cureFlag)
            {
                accumulatedCures += -infectedThisTurn;
            }
            if (zombiesThisTurn > 0)
            {
                if (diseaseType == EDiseaseType.NECROA)
                    accumulatedZombies += zombiesThisTurn;
            }
            if (infectedApesThisTurn > 0)
            {
                if (diseaseType == EDiseaseType.SIMIAN_FLU)
                    accumulatedIntelligentApes += infectedApesThisTurn;
            }
        }

        // A negative timer reloads the countdown. A positive timer counts down, and on reaching 0
        // while armed it raises a nuke icon that stays up. A timer already at 0 stays there.
        if (nukeTimer < 0)
        {
            nukeTimer = immuneShockCounterMax + CUtils.IntRand(5, 10);
        }
        else if (nukeTimer > 0)
        {
            nukeTimer--;
            if (nukeTimer == 0 && nukeArmed)
            {
                // Targets the first nuclear country in infectedCountries. If none is nuclear,
                // nuclearCountry keeps whatever value it had before.
                for (int n = 0; n < infectedCountries.Count; n++)
                {
                    if (infectedCountries[n].isNuclear)
                    {
                        nuclearCountry = infectedCountries[n];
                        break;
                    }
                }
                BonusIcon b = new BonusIcon(this, nuclearCountry, BonusIcon.EBonusIconType.NUKE);
                b.disableAutoHide = true;
                World.instance.AddBonusIcon(b);
            }
        }
        // A parasite earns 45% of the opponent's corpse income each turn. For example, 0.8 per
        // turn gives 0.36, so after three turns the store is 1.08, one point is paid and 0.08 is
        // carried.
        if (diseaseType == EDiseaseType.PARASITE)
        {
            parasiteCorpseIncomeTurnDNA = (otherDisease.corpseIncomeTurnDNA * 0.45f);
            parasiteCorpseIncomeTurnDNAAcc += parasiteCorpseIncomeTurnDNA;
            // The test is strictly greater than 1, so a store of exactly 1.0 waits for the next
            // turn.
            if (parasiteCorpseIncomeTurnDNAAcc > 1f)
            {
                evoPoints += (int)parasiteCorpseIncomeTurnDNAAcc;
                parasiteCorpseIncomeTurnDNAAcc -= (int)parasiteCorpseIncomeTurnDNAAcc;
            }
        }
    }

    /// <summary>
    /// Handles a clicked bonus icon. Counters and flags are reset on every peer, but points are
    /// rolled and granted only outside replays and only in an AI game or on the server. That side
    /// sends the pre-add total through SendEvoPoints and then adds the points locally.
    /// </summary>
    public override void OnBonusIconClicked(BonusIcon b)
    {
        UnityEngine.Debug.Log("["+World.instance.DiseaseTurn+"]["+World.instance.eventTurn+"] - [seed:" + UnityEngine.Random.seed + "], b.d:" + b.disease.name + ", b.t:" + b.type);
        // CGameManager.game must be a MultiplayerGame here; otherwise game is null and the next
        // line throws.
        MultiplayerGame game = (CGameManager.game) as MultiplayerGame;

        if(!game.IsReplayActive)     // Don't log replay specific stuff
            game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn,
                World.instance.eventTurn, null, World.instance.DiseaseTurn + "/" + World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - pre evo:" + evoPoints);
        switch (b.type)
        {
            // A cure bubble gives 2 to 5 extra DNA only when blueBubbleBonusDNA is set. The
            // achievement is recorded either way, on the granting side.
            case BonusIcon.EBonusIconType.CURE:
                numCureBubblesWithoutTouch = 0;
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        if (blueBubbleBonusDNA)
                        {
                            int evoPointsToAdd = ModelUtils.IntRand(2, 5);
                            UnityEngine.Debug.Log(World.instance.DiseaseTurn + "/" +
                                World.instance.eventTurn + ": MpDisease[" + name + "].OnBonusIconClicked[" + b.type + ", id:" + b.id + "] - bonus evo: " + evoPointsToAdd);
                            // Sent before the local add, so the message carries the total as it
                            // was before this award.
                            game.SendEvoPoints(this, evoPoints, evoPointsToAdd, true);
                            evoPoints += evoPointsToAdd;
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
                        // Points are round(rand(0.4, 1.0) × ln(severity) + 1), with a minimum of
                        // 1. For example, severity 20 (ln about 3.0) with a roll of 0.8 gives
                        // round(3.4) = 3. Severity of 1 or below can only give 1.
                        float minEvoPoints = 1f;
                        float temp = Mathf.Round(ModelUtils.FloatRand(0.4f, 1.0f) *
                                                 ((globalSeverity > 0.0f ? Mathf.Log(globalSeverity) : 0f) * minEvoPoints) +
                                                 minEvoPoints);
                        float evoPointsToAdd = Mathf.Max(minEvoPoints, temp);
                        // redBubbleMult shifts the award by one point with a chance that grows
                        // with its size; a positive value adds and a negative value subtracts. The
                        // result is still floored at 1 below.
                        if (redBubbleMult > 0 && ModelUtils.IntRand(0, 12) < redBubbleMult)
                            evoPointsToAdd += 1f;
                        else if (redBubbleMult < 0 && ModelUtils.IntRand(0, 11) < (-redBubbleMult))
                            evoPointsToAdd -= 1f;
                        UnityEngine.Debug.Log("---evoPointsToAdd:" + evoPointsToAdd);
                        int ptsToAdd = (int) Mathf.Max(evoPointsToAdd, 1);
                        game.SendEvoPoints(this, evoPoints, ptsToAdd, false);
                        evoPoints += ptsToAdd;
                    }
                }
                // Reset outside the grant check, so replays and clients also clear the
                // untouched-bubble counter.
                numInfectBubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.DNA:
                // Cleared on every peer, so GameUpdate may spawn the next DNA bubble.
                dnaBubbleShowing = false;
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // Rolls 1 to 3 points, shifted by one when a roll against orangeBubbleMult
                        // hits, and floored at 1. The award also counts towards dnaPointsGained.
                        int points = ModelUtils.IntRand(1, 3);
                        if (orangeBubbleMult > 0 && ModelUtils.IntRand(0, 7) < orangeBubbleMult)
                            points += 1;
                        else if (orangeBubbleMult < 0 && ModelUtils.IntRand(0, 7) < orangeBubbleMult * -1)
                            points -= 1;
                        points = Mathf.Max(points, 1);
                        game.SendEvoPoints(this, evoPoints, points, true);
                        game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn,
                            World.instance.eventTurn, null, "----evoPoints:" + evoPoints +", points:" + points);
                        evoPoints += points;
                        dnaPointsGained += points;
                    }
                }
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                break;
           case BonusIcon.EBonusIconType.NEXUS_FOUND:
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // Worked example: own modifier 3, opponent modifier 2, time modifier 0.1
                        // at turn 40 gives 15 + 3 + 2 + 4 = 24 points. The opponent must be an
                        // MPDisease, or the cast leaves null and this line throws.
                        MPDisease otherDisease = (World.instance.GetDisease(0) == this ? World.instance.GetDisease(1) : World.instance.GetDisease(0)) as MPDisease;
                        int points = 15 + nexusYouSmashDnaModifier + otherDisease.nexusOpponentSmashDnaModifier + (int)(nexusBonusTimeModifier * World.instance.DiseaseTurn);
                        game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn,
                            World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + points);
                        game.SendEvoPoints(this, evoPoints, points, false);
                        evoPoints += points;
                    }
                }
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                // Only a nexus owned by another disease is marked as smashed. Clicking your own
                // nexus icon grants the points but sets no flag.
                if (b.country.diseaseNexus != null && b.country.diseaseNexus != this)
                {
                    (b.country.diseaseNexus as MPDisease).NexusSmashedFlag = 1f;
                    CInterfaceManager.instance.SetNexusFound(b.country as MPCountry);
                }
                break;
            case BonusIcon.EBonusIconType.NEXUS_DNA:
                if (!game.IsReplayActive)
                {
                    if (game.IsAIGame || CNetworkManager.network.IsServer)
                    {
                        // Fixed base of 2 plus the gene-summed bubble modifier.
                        int nexusDnaPoints = 2 + nexusBubbleDnaModifier;
                        game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, World.instance.DiseaseTurn,
                            World.instance.eventTurn, null, "----evoPoints:" + evoPoints + ", points:" + nexusDnaPoints);
                        game.SendEvoPoints(this, evoPoints, nexusDnaPoints, false);
                        evoPoints += nexusDnaPoints;
                    }
                }
                evoBoost = 0;
                numDNABubblesWithoutTouch = 0;
                break;
            case BonusIcon.EBonusIconType.NUKE:
                // Only the local player's own nuke icon enters strike mode. It aims at
                // nuclearCountry from GameUpdate and grants no points.
                if (!game.IsReplayActive && b.disease == CNetworkManager.network.LocalPlayerInfo.disease)
                {
                    CountryView countryView = CInterfaceManager.instance.GetCountryView(nuclearCountry.id);
                    CInterfaceManager.instance.splineStartPosition = b.spawnPosition;
                    CInterfaceManager.instance.mpTargetBubbleStart = countryView;
                    CHUDScreen.instance.HudInterfaceMode = EHudMode.NukeStrike;
                }
                break;
            default:
                UnityEngine.Debug.Log("MpDisease["+name+"] - BONUS ICON CLICKED BUT NO IDEA WHAT TO DO: " + b.type);
                break;
        }
    }

    /// <summary>
    /// Registers the new local disease with the country, in this disease's list and in countryData.
    /// It copies id, so id must already be set when this is called.
    /// </summary>
    public override LocalDisease CreateLocalDisease(Country c)
    {
        LocalDisease localDisease = new MPLocalDisease();
        localDisease.disease = this;
        localDisease.country = c;
        localDisease.countryNumber = c.countryNumber;
        localDisease.diseaseID = this.id;
        c.AddLocalDisease(localDisease);
        localDiseases.Add(localDisease);
        base.countryData[c] = localDisease;
        return localDisease;
    }

    /// <summary>
    /// The score grows with severity × (2 × unspent evo + spent evo) and the difficulty factor (1
    /// gives 4, 2 gives 8, 3 gives 12, anything else 1). It is divided by half the cure percentage
    /// (at least 1) times the turn factor, and the dead percentage is added. For example, severity
    /// 10, 20 unspent, 60 spent, difficulty 1, cure 25% and turn factor 3 give 4000 / 37.5 + 20 =
    /// 126.
    /// </summary>
    public override int GetScore(bool won, bool scenario)
    {
        double infectScore = mData.globalSeverity * (double)(evoPoints * 2 + mData.evoPointsSpent);
        double difficultyCoefficient = 1.0;
        if (mData.difficulty == 2)
        {
            difficultyCoefficient = 8.0;
        }
        else if (mData.difficulty == 1)
        {
            difficultyCoefficient = 4.0;
        }
        else if (mData.difficulty == 3)
        {
            difficultyCoefficient = 12.0;
        }
        double cure = 0.0;
        // Without a positive requirement, cure stays 0 and the division is skipped.
        if (mData.cureRequirements > 0.0)
        {
            cure = mData.globalCureResearch / mData.cureRequirements;
        }
        double cureP = ModelUtils.Clamp(cure * 100.0, 0.0, 100.0);
        // The divisor grows with the floored log of the turn number, so long games score lower.
        // Below turn 3 the floored log is 0, so it is raised to 1 to keep the divisor above zero.
        int turnCoefficient = Mathf.Max(1, ModelUtils.FloorToInt(ModelUtils.Log((double)mData.turnNumber)));
        int finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0.0, infectScore * difficultyCoefficient / (ModelUtils.Max(cureP, 1.0) / 2.0 * turnCoefficient)) + mData.globalDeadPercent * 100.0);
        // A loss is compressed to ten times the log of the score, floored at 0. A win is
        // multiplied by 10, so the 126 above becomes 1260.
        if (!won)
        {
            finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0.0, ModelUtils.Log((double)finalScore) * 10.0));
        }
        else
        {
            finalScore *= 10;
        }
        // Scenarios replace the whole score. A loss gets 0; a win gets 1e7 / (turn / 2) × ((1 -
        // cure) / 3 + 1) × the world multiplier. For example, turn 100, cure 0.4 and multiplier 1
        // give 200000 × 1.2 = 240000.
        if (scenario)
        {
            if (won)
            {
                finalScore = ModelUtils.FloorToInt(ModelUtils.Max(0.0, 10000000f / (mData.turnNumber / 2f) * ((1.0 - cure) / 3.0 + 1.0) * World.instance.scenarioScoreMultiplier));
            }
            else
            {
                finalScore = 0;
            }
        }
        return finalScore;
    }

    /// <summary>
    /// The grid type picks the extra cost, and other grid types add 0. The value passed on is the
    /// negated tech cost plus that extra: cost 10 with extra 2 sends -8. The external genetic-drift
    /// calculation then gives the result, and 0 is returned when there is no block.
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
        int cost = -tech.cost + extraCost;
        if (mData != null)
        {
            return MPDiseaseExternal.GetGeneticDriftCost(mData, cost);
        }
        return 0;
    }

    /// <summary>
    /// With a positive multiplier, the devolve cost for the grid type is first made non-negative,
    /// then scaled and floored. The result is never below the negated evolve cost. For example, -6
    /// with multiplier 1.5 becomes 9, and against an evolve cost of -8, 9 is kept while 3 would be
    /// raised to 8.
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
        if (tech.devolveCostMultipler > 0f)
        {
            if (extraCost < 0)
            {
                extraCost = -extraCost;
            }
            extraCost = Mathf.FloorToInt((float)extraCost * tech.devolveCostMultipler);
        }
        int cost = GetEvolveCost(tech);
        if (extraCost < -cost)
        {
            extraCost = -cost;
        }
        return extraCost;
    }

    /// <summary>
    /// The external check decides; this override only logs the result.
    /// </summary>
    public override bool CheckEvo()
    {
        bool result = MPDiseaseExternal.CheckEvo(mData);
        UnityEngine.Debug.Log("INFO: Check Evo: " + result);
        return result;
    }

    /// <summary>
    /// The same pattern as CheckEvo, for the turn check.
    /// </summary>
    public override bool CheckTurn()
    {
        bool result = MPDiseaseExternal.CheckTurn(mData);
        UnityEngine.Debug.Log("INFO: Check Turn: " + result);
        return result;
    }

    /// <summary>
    /// Assigning nexus updates the number in the block as well. c must be non-null. Hot and cold
    /// are handled as either-or, and a country that is neither gets +2 infectiousness max instead.
    /// The remaining pairs apply independently, so a country flagged both urban and rural nets
    /// urban 0 and rural +0.3.
    /// </summary>
    public override void SetNexus(Country c)
    {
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
            globalInfectiousnessMax += 2f;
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
        // Goes through the evoPoints setter, so the starting bonus is logged for replay.
        evoPoints += c.startCountryEvoBonus;
    }

    /// <summary>
    /// Modifiers are summed, the boolean unlocks are only ever switched on here, and the cost
    /// multiplier compounds: genes of 0.9 and 0.8 give 0.72. The base class applies the rest
    /// afterwards.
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
        if (gene.nexusVisibility)
        {
            nexusVisibility = true;
        }
        NonControlLethalAttack += gene.bonusNonControlLethalAttack;
        NonControlInfectAttack += gene.bonusNonControlInfectAttack;
        base.ApplyGene(gene);
    }

    public override void EvolveTech(Technology tech, bool free)
    {
        // While the native data isn't ready, stack up the tech and apply it later
        if (MPDiseaseExternal.GetPointer(mData, false) == IntPtr.Zero)
        {
            // Queued techs are not applied or priced here; they stay in preload for a later pass
            // to apply.
            preload.Add(tech);
            return;
        }
        // Unlike DeEvolveTech, this path checks the external pointer first.
        ApplyEvolveTech(tech, free);
    }

    /// <summary>
    /// This is the actual evo method that is called externally on a Disease object, called normally in post load
    /// </summary>
    /// <param name="tech">Technology affecting the player</param>
    /// <param name="free">Is this a free evo</param>
    public override void ApplyEvolveTech(Technology tech, bool free)
    {
        // The base tech effects come first. Then the tech's own attack, defence and income changes
        // apply to this disease, and its other-disease changes apply to the opponent. Each call
        // adds one entry to the world history, indexed by the history's current count.
        base.ApplyEvolveTech(tech, free);
        
        var enemy = (World.instance.diseases[0] == this) ? (MPDisease)World.instance.diseases[1] : (MPDisease)World.instance.diseases[0];
        NonControlInfectAttack += tech.changeToNonControlInfectAttack;
        NonControlLethalAttack += tech.changeToNonControlLethalAttack;
        ControlInfectDefence += tech.changeToControlInfectDefence;
        ControlLethalDefence += tech.changeToControlLethalDefence;
        corpseIncomeMultiplier += tech.changeToCorpseIncomeMultiplier;
        enemy.globalInfectiousnessMax += tech.changeToOtherInfectiousness;
        enemy.globalSeverityMax += tech.changeToOtherSeverity;
        enemy.globalLethalityMax += tech.changeToOtherLethality;
        enemy.cureBaseMultiplier += tech.changeToOtherCureBaseMultiplier;
        enemy.researchInefficiencyMultiplier += tech.changeToOtherResearchInefficiencyMultiplier;
        // An opposing parasite gets one queued severity increase for every tech this disease
        // evolves, whatever the tech is. The de-evolve path does not take it back.
        if (enemy.diseaseType == EDiseaseType.PARASITE)
        {
            enemy.parasiteSeverityIncBuffer++;
        }
        if (tech.changeToAllowSpontaneousInfectionFlag > 0f)
        {
            spontaneousInfectionFlag = 1;
        }
        if (tech.changeToAllowSpontaneousInfectionFlag < 0f)
        {
            spontaneousInfectionFlag = 0;
        }
        enemy.DominationFlag += tech.changeToDominationFlag;
        enemy.NexusSmashedFlag += tech.changeToNexusSmashedFlag;
        (World.instance as MPWorld).allHistory.Add(new TechHistory(tech.id, true, turnNumber, (World.instance as MPWorld).allHistory.Count, this));
    }

    /// <summary>
    /// Passes straight through, with no pointer check or queueing.
    /// </summary>
    public override void DeEvolveTech(Technology tech, bool free = false)
    {
        ApplyDeEvolveTech(tech, free);
    }

    /// <summary>
    /// Mirrors ApplyEvolveTech by subtracting the same changes and inverting the
    /// spontaneous-infection flag. The history entry is recorded with false.
    /// </summary>
    public override void ApplyDeEvolveTech(Technology tech, bool free = false)
    {
        base.ApplyDeEvolveTech(tech, free);


        var enemy = (World.instance.diseases[0] == this) ? (MPDisease)World.instance.diseases[1] : (MPDisease)World.instance.diseases[0];
        NonControlInfectAttack -= tech.changeToNonControlInfectAttack;
        NonControlLethalAttack -= tech.changeToNonControlLethalAttack;
        ControlInfectDefence -= tech.changeToControlInfectDefence;
        ControlLethalDefence -= tech.changeToControlLethalDefence;
        corpseIncomeMultiplier -= tech.changeToCorpseIncomeMultiplier;
        enemy.globalInfectiousnessMax -= tech.changeToOtherInfectiousness;
        enemy.globalSeverityMax -= tech.changeToOtherSeverity;
        enemy.globalLethalityMax -= tech.changeToOtherLethality;
        enemy.cureBaseMultiplier -= tech.changeToOtherCureBaseMultiplier;
        enemy.researchInefficiencyMultiplier -= tech.changeToOtherResearchInefficiencyMultiplier;
        if (tech.changeToAllowSpontaneousInfectionFlag > 0f)
        {
            spontaneousInfectionFlag = 0;
        }
        if (tech.changeToAllowSpontaneousInfectionFlag < 0f)
        {
            spontaneousInfectionFlag = 1;
        }
        enemy.DominationFlag -= tech.changeToDominationFlag;
        enemy.NexusSmashedFlag -= tech.changeToNexusSmashedFlag;
        (World.instance as MPWorld).allHistory.Add(new TechHistory(tech.id, false, turnNumber, (World.instance as MPWorld).allHistory.Count, this));
    }

    /// <summary>
    /// The world history entry is added before the base class records the use.
    /// </summary>
    public override void RecordActiveAbilityUse(EAbilityType type)
    {
        (World.instance as MPWorld).allHistory.Add(new AbilityHistory(type, turnNumber, (World.instance as MPWorld).allHistory.Count, this));
        base.RecordActiveAbilityUse(type);
    }

    /// <summary>
    /// Benign mimic costs more while this disease is the research focus: ceil(mod × 4) adds 1 for
    /// 0.2, 2 for 0.45 and 4 for 0.99. A zero or negative mod adds nothing.
    /// </summary>
    public override float GetActiveAbilityCost(ActiveAbility ability, EAbilityType abilityType)
    {
        float cost = base.GetActiveAbilityCost(ability, abilityType);
        if (abilityType == EAbilityType.benign_mimic && researchFocusMod > 0f)
        {
            cost += (float)Mathf.CeilToInt(researchFocusMod * 4f);
        }
        return cost;
    }
}
