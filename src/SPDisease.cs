/*
 * Bridges the game's disease model and a native simulation library. Almost every Disease property
 * is overridden to read and write one SPDiseaseData object. That object is passed to
 * SPDiseaseExternal calls for initialisation, per-turn updates, per-country steps, evolve costs
 * and turn checks. The constructor fills it with defaults. Initialise runs the native setup, then
 * applies randomised vampire values, a scenario tweak and cheats. GameUpdate drives each turn by
 * alternating native calls with managed work: DNA and worm bubbles, per-country loops, fort, lab
 * and drone spawning, and running averages. Vampire games take a separate turn path,
 * GameUpdate_Vampire. Icon clicks, score and cost queries and the GameEventFunction methods all
 * share the same diseaseData, so the order of native and managed steps within a turn decides which
 * values each side sees.
 */
using UnityEngine;
using System.Collections.Generic;

using static IGame;

using BravoVel;

using System;

/// <summary>
/// Beyond diseaseData and _scenario the class declares no fields of its own; every override
/// forwards to diseaseData. ITutorial is implemented so that Initialise can register this instance
/// with TutorialSystem.
/// </summary>
public class SPDisease : Disease, ITutorial
{
	/// <summary>
	/// This is the single store shared with the native library: it is passed to every
	/// SPDiseaseExternal call, so a value written through a property is what the next native call
	/// reads. Assigning a different object here would leave every wrapper pointing at the new one
	/// and drop all earlier values.
	/// </summary>
	public SPDiseaseData diseaseData;
	
	public SPDisease()
	{
		// The object must exist before any line below runs, because the later assignments without
		// the diseaseData prefix also write into it through the property wrappers.
		diseaseData = new SPDiseaseData();
		
		// Cure tuning values are only stored here. This class never combines them. GetScore reads
		// just the resulting cureRequirements and globalCureResearch.
		diseaseData.cureRequirementBase = 25000000f;
		diseaseData.cureBaseMultiplier = 1.0f;
		diseaseData.geneticDriftMax = 1.0f;
		diseaseData.nexusMinInfect = 8.0f;
		diseaseData.nexusBonusGene = 5f;
		
		// Top multipliers and bottom values are kept in pairs for infectiousness, severity and
		// lethality. The lethality pair (0.05 and 0.4) is set lower than the other two pairs (0.1
		// and 1).
		diseaseData.globalInfectiousnessTopMultipler = 0.1f;
		diseaseData.globalInfectiousnessBottomValue = 1f;
		diseaseData.globalSeverityTopMultipler = 0.1f;
		diseaseData.globalSeverityBottomValue = 1f;
		diseaseData.globalLethalityTopMultipler = 0.05f;
		diseaseData.globalLethalityBottomValue = 0.4f;
		diseaseData.cureRequirementBaseMultipler = 1.45f;
		
		diseaseData.infectedPointsPotChange = 5f;
		
		// All three tech grids start with cost increases switched on. In this class the flags are
		// only stored. GetEvolveCost reads the separate per-grid ExtraCost values instead.
		diseaseData.symptomCostIncrease = true;
		diseaseData.abilityCostIncrease = true;
		diseaseData.transmissionCostIncrease = true;
		
		// zdayDead starts very small because NecroaUpdate multiplies it by 1.25 on every active
		// Z-day turn. After 20 such turns it has grown about 87 times, since 1.25^20 is roughly
		// 86.7.
		diseaseData.zdayDead = 0.0000001f;
		diseaseData.zombieConversionMod = 0.69f;
		diseaseData.zombieDecay = 0.003f;
		diseaseData.zombieInfect = 0.001f;
		// Both decay multipliers start at 1. After Z-day is done, NecroaUpdate raises the tech
		// multiplier in steps of 0.01 and either grows the global multiplier or resets it to 1.
		diseaseData.zombieDecayTechMultiplier 	= 1.0f;
		diseaseData.globalZombieDecayMultiplier = 1.0f;
		
		// Horde speed, size and reanimation values are stored for the native side. Apart from
		// TestLibrary, this class never reads them.
		diseaseData.hordeSpeed = 3.5f;
		diseaseData.hordeSize = 7.0f;
		diseaseData.reanimateSize = 0.035f;
		diseaseData.hordeWaterSpeed = 0.25f;
		
		// The turn limit starts at 100. Nothing in this class counts it down.
		diseaseData.turnsUntilGameEnd = 100;
		
		// Disease specific
		diseaseData.lethalityDelayTurns = -1;
		// The mutation trigger is stored for the native update. mutatedThisTurn itself is cleared
		// at the start of every turn by both update paths.
		diseaseData.mutationTrigger = 60.0f;
		// int.MaxValue keeps the mini-fort countdown from reaching 0 in the post-decrement checks.
		// It stays there until a first fort is placed, which replaces it with IntRand(12, 30).
		diseaseData.daysUntilMinifortPlaneSpawn = int.MaxValue;
		// Using the largest int means no win countdown can run out from this default. Nothing in
		// this class lowers it.
		diseaseData.daysToGameWin = int.MaxValue;
		
		diseaseData.showExtraPopups = true;
		// Cheats start cleared. cheatFlags is a bit set built by OR-ing GetCheatFlag values, as
		// TestLibrary shows, and Initialise tests it through HasCheat.
		diseaseData.numCheats = 0;
		diseaseData.cheatFlags = 0;
		
		diseaseData.countryOrigin = 0;

		// Simian defaults allow 3 labs and 2 colonies. SimianFluUpdate only grows labCounter while
		// apeTotalLabs is at most apeMaxLabs.
		diseaseData.apeXSpeciesInfectiousness = 0.0f;
		diseaseData.apeInfectiousness = 0.0f;
		diseaseData.apeRescueAbility = 1.0f;	
		diseaseData.apeMaxLabs = 3;	
		diseaseData.apeMaxColonies = 2;
		diseaseData.apeDaysSinceLastColonyBubble = 0;
		diseaseData.apeColonyChance = 0;
		
		// Base research per lab is stored for the native side. It is not read in this class.
		diseaseData.labBaseResearch = 25000.0f;
		
		diseaseData.migrationDistanceLandMod = 1.0f;
		diseaseData.migrationDistanceWaterMod = 1.0f;
		diseaseData.migrationCountryDistanceMax = 0.0f;
		
		diseaseData.apeHordeSpeed = 2.0f;	
		
		diseaseData.apeStrength = 1.0f;
		
		// The drone threshold is stored only. Drone attacks in this class are gated by
		// droneAttackFlag and lairDroneAttackTimer instead.
		diseaseData.droneThreshold = 350;
		
		// Several of these flags are floats that hold 0 or 1. TestLibrary, for example, raises
		// recomputePathsFlag from 0 to 1.
		diseaseData.noIdeaFlag = 0;
		diseaseData.sporeCounter = 0.0f;
		diseaseData.decayPercentReduction = 0.0f;
		
		diseaseData.geneCompressionCounter = 0;
		
		diseaseData.nucleicAcidFlag = 0.0f;
		diseaseData.replicationOverloadFlag = 0.0f;
		diseaseData.interceptorOverloadFlag = 0.0f;		
		diseaseData.apeIntelligenceFlag = 0.0f;
		
		diseaseData.recomputePathsFlag = 0.0f;
		
		diseaseData.transcendenceFlag = 0;
		
        // These accumulated totals and the two nuke flags below are inherited members that this
        // class does not map onto diseaseData. The vday and vampire names further down do land in
        // diseaseData, through their wrappers.
        accumulatedInfections = 0;
        accumulatedCures = 0;
        accumulatedZombies = 0;
        accumulatedIntelligentApes = 0;
        bubblesPopped = 0;
		
		// Both update paths consume these flags at the end of a turn: they play the strike effect
		// once and clear the flag.
		nukeRussia = false;
		nukeChina = false;
		
		// The V-day and shadow-day lengths are 0 here. Initialise later rolls the real lengths.
		vday = false;
		vdayDone = false;
		shadowDay = false;
		vampireBonus = 0;
		shadowDayDone = false;
		shadowDayCounter = 0;
		vdayCounter = 0;
		shadowDayLength = 0;
		vdayLength = 0;
		vampLabWorking = 0;
		
		vampireInfectionBoost = 0;
		castleHealingMod = 0.0f;
		vampireConversionPot = 0;
		// This is the starting vampire conversion trigger. CreatePurityVampire subtracts it from
		// the pot and then multiplies it by 1.2 and by a 0.8 to 1.1 roll. For example, 500,000,000
		// becomes between 480,000,000 and 660,000,000.
		vampireConversionPotTrigger = 500000000;
		castleColdClimateResearchMod = 0;
		vampireStealthMod = 0;
		vampireConversionMod = 1.0f;
		shadowPlagueActive = false;
		
		castleWealthyResearchMod = 0.0f;
		
		// The hypnosis cost and impact are stored only; this class never reads them.
		massHypnosisCost = 500;
		vampireHypnosisImpact = 50;
		
		numCastleBubblesWithoutTouch = 0;
		castleDnaCounter = 0;
		
		castleReturnSpeed = 0.0f;
		castleColdResearch = 0.0f;
		castleHotResearch = 0.0f;
		castleWealthyResearch = 0.0f;
		
		castleHeatClimateResearchMod = 0.0f;
		
		vcomAlert = 0.0f;
		
		vampireActivity = 0.0f;
		
		castleNumber = 0;
		
		fortDamageBonus = 0.0f;
		fortCureBonus = 0.0f;
		fortDestroyedNumber = 0;
		
		// vampireLabLastspawn is a countdown. GameUpdate_Vampire decrements it on qualifying turns
		// and spawns a lab once it falls to IntRand(0, 5 + globalPriority / 4). With
		// globalPriority near 0, about 29 qualifying turns pass before the first vampire lab.
		vampireLabLastspawn = 34;
		
		purityEnabledFlag = 0;
		vampLabsDestroyed = 0;
		vampLabsCurrent = 0;
		
		// The cap is 0 here. Initialise replaces it with 10 plus difficulty plus a small roll.
		maxVampLabs = 0;
		// The fort count is kept as a float. GameUpdate_Vampire truncates it with an int cast
		// before spawning, so 2.7 spawns 2 forts.
		numberOfFortsToSpawn = 0;
		vampHealSacrificeMod = 0.0f;
		globalVampireActivityBonus = 0;
		// Starting at 0 means the timer does not hold back the first lair drone attack. The
		// post-decrement test 0 <= 0 passes on the first turn the other drone conditions allow.
		lairDroneAttackTimer = 0;
		// Duration is stored only; the drone path in GameUpdate_Vampire passes its own value of 30
		// to SetTargetingPath.
		lairDroneAttackDuration = 8;
		templarDestroyed = 0;
		numberOfFortsCreated = 0;
		vampireNarrativeStory = 0;
		
		// These upgrade flags are ints used as booleans and tested with > 0. For example,
		// vampLairDefenseBonus scales lair drone damage by 1.25, and vampLabFortDnaBonus adds DNA
		// when a fort falls.
		vampHealthIncrease = 0;
		vampLabFortDnaBonus = 0;
		vampRageCostZero = 0;
		vampBloodRageCasulatiesIncreased = 0;
		vampBloodRageBonusDna = 0;
		vampBatRangeBonus = 0;
		vampFlightCostsZero = 0;
		vampMoreHealthFasterFlight = 0;
		vampFlyFasterLoseHealth = 0;
		vampAutomaticBloodRage = 0;
		vampHealingBonus = 0;
		vampLairDefenseBonus = 0;
		vampActivityLairCountryBonus = 0;
		vampLairDnaQuicker = 0;
	}
	
	// Used for development testing
	public static void TestLibrary()
	{
		// Builds two data objects with identical seeded values and applies a set of increments
		// only to the managed copy. It then lets the native DiseaseTest act on the other copy.
		// Each numbered check passes only when the native side left a field equal to the managed
		// copy.
		var fromNative = new SPDiseaseData();
		var fromManaged = new SPDiseaseData();
		
		// Chained assignment gives both copies the same start. Only fromManaged is changed
		// afterwards, so every later match depends entirely on what DiseaseTest does to
		// fromNative.
		fromManaged.superCureCountryNumber = fromNative.superCureCountryNumber = 23;
		fromManaged.totalInfected = fromNative.totalInfected = 10;
		fromManaged.totalFlaskEmpty = fromNative.totalFlaskEmpty = 3;
		fromManaged.infectedCountryCount = fromNative.infectedCountryCount = 2;
		fromManaged.zombiesThisTurn = fromNative.zombiesThisTurn = 17L;
		fromManaged.hordeWaterSpeed = fromNative.hordeWaterSpeed = 5.5f;
		fromManaged.nexusMinInfect = fromNative.nexusMinInfect = 7.3f;
		fromManaged.nexusBonus = fromNative.nexusBonus = false;
		fromManaged.totalControlledInfected = fromNative.totalControlledInfected = 18L;
		fromManaged.diseaseType = fromNative.diseaseType = EDiseaseType.NECROA;
		fromManaged.numCheats = fromNative.numCheats = 3;
		// cheatFlags combines cheats as OR-ed bits. The managed copy later ORs in TURBO, so check
		// 11 needs the native side to set that bit as well.
		fromManaged.cheatFlags = fromNative.cheatFlags = GetCheatFlag(ECheatType.IMMUNE) | GetCheatFlag(ECheatType.LUCKY_DIP) | GetCheatFlag(ECheatType.SHUFFLE);
		fromManaged.apeBonusPriorityGlobal = fromNative.apeBonusPriorityGlobal = 14f;
		fromManaged.populationImmunity = fromNative.populationImmunity = 0.1f;
		fromManaged.simianNarrativePath = fromNative.simianNarrativePath = 3;
		fromManaged.recomputePathsFlag = fromNative.recomputePathsFlag = 0.0f;
		fromManaged.vampireConversionPotTrigger = fromNative.vampireConversionPotTrigger = 2356L;
		fromManaged.vampHealSacrificeMod = fromNative.vampHealSacrificeMod = 3.4f;
		fromManaged.templarDestroyed = fromNative.templarDestroyed = 43;
		fromManaged.brexitExecute = fromNative.brexitExecute = 54;
		
		// These are the expected native results. For example, totalInfected must go from 10 to
		// 57010 and totalFlaskEmpty from 3 to 669 for checks 0 and 1 to pass.
		fromManaged.totalInfected += 57000;
		fromManaged.totalFlaskEmpty += 666;
		fromManaged.infectedCountryCount += 777;
		fromManaged.zombiesThisTurn += 93;
		fromManaged.hordeWaterSpeed += 0.34f;
		fromManaged.nexusMinInfect += 0.123f;
		fromManaged.nexusBonus = true;
		fromManaged.totalControlledInfected += 67;
		fromManaged.diseaseType = EDiseaseType.NECROA;
		// fortDifficultyModifier and isScenario are set only on the managed copy. Checks 9 and 10
		// therefore expect the native call to produce 0.5 and true from the fresh defaults, not to
		// add to a seeded value.
		fromManaged.fortDifficultyModifier = 0.5f;
		fromManaged.isScenario = true;
		fromManaged.cheatFlags |= GetCheatFlag(ECheatType.TURBO);
		fromManaged.apeBonusPriorityGlobal += 50f;
		fromManaged.populationImmunity += 19f;
		fromManaged.simianNarrativePath += 2;
		fromManaged.recomputePathsFlag += 1.0f;
		fromManaged.superCureCountryNumber += 1;
		fromManaged.vampireConversionPotTrigger += 43L;
		fromManaged.vampHealSacrificeMod += 43.27f;
		fromManaged.templarDestroyed += 245;
		fromManaged.brexitExecute += 7;
		
		// Only the native-side copy is passed. fromManaged never reaches the library and serves
		// purely as the expected result.
		SPDiseaseExternal.DiseaseTest(fromNative);
		
		// Failures log a warning and successes a plain log line. Only checks 0, 1 and 3 print both
		// values.
		if (fromNative.totalInfected != fromManaged.totalInfected)
			Debug.LogWarning("DISEASE TEST 0 FAIL: " + fromNative.totalInfected + " != " + fromManaged.totalInfected);
		else
			Debug.Log("DISEASE TEST 0 SUCCEED");

		if (fromNative.totalFlaskEmpty != fromManaged.totalFlaskEmpty)
			Debug.LogWarning("DISEASE TEST 1 FAIL: " + fromNative.totalFlaskEmpty + " != " + fromManaged.totalFlaskEmpty);
		else
			Debug.Log("DISEASE TEST 1 SUCCEED");

		if (fromNative.infectedCountryCount != fromManaged.infectedCountryCount)
			Debug.LogWarning("DISEASE TEST 2 FAIL");
		else
			Debug.Log("DISEASE TEST 2 SUCCEED");

		if (fromNative.zombiesThisTurn != fromManaged.zombiesThisTurn)
			Debug.LogWarning("DISEASE TEST 3 FAIL: " + fromNative.zombiesThisTurn + " != " + fromManaged.zombiesThisTurn);
		else
			Debug.Log("DISEASE TEST 3 SUCCEED");

		// Floats are compared with exact equality. The native arithmetic must therefore give the
		// same float results as 5.5 + 0.34 and 7.3 + 0.123 computed in managed float.
		if (fromNative.hordeWaterSpeed != fromManaged.hordeWaterSpeed)
			Debug.LogWarning("DISEASE TEST 4 FAIL");
		else
			Debug.Log("DISEASE TEST 4 SUCCEED");

		if (fromNative.nexusMinInfect != fromManaged.nexusMinInfect)
			Debug.LogWarning("DISEASE TEST 5 FAIL");
		else
			Debug.Log("DISEASE TEST 5 SUCCEED");

		if (fromNative.nexusBonus != fromManaged.nexusBonus)
			Debug.LogWarning("DISEASE TEST 6 FAIL");
		else
			Debug.Log("DISEASE TEST 6 SUCCEED");

		if (fromNative.totalControlledInfected != fromManaged.totalControlledInfected)
			Debug.LogWarning("DISEASE TEST 7 FAIL");
		else
			Debug.Log("DISEASE TEST 7 SUCCEED");

		if (fromNative.diseaseType != fromManaged.diseaseType)
			Debug.LogWarning("DISEASE TEST 8 FAIL");
		else
			Debug.Log("DISEASE TEST 8 SUCCEED");

		if (fromNative.fortDifficultyModifier != fromManaged.fortDifficultyModifier)
			Debug.LogWarning("DISEASE TEST 9 FAIL");
		else
			Debug.Log("DISEASE TEST 9 SUCCEED");

		if (fromNative.isScenario != fromManaged.isScenario)
			Debug.LogWarning("DISEASE TEST 10 FAIL");
		else
			Debug.Log("DISEASE TEST 10 SUCCEED");

		if (fromNative.cheatFlags != fromManaged.cheatFlags)
			Debug.LogWarning("DISEASE TEST 11 FAIL");
		else
			Debug.Log("DISEASE TEST 11 SUCCEED");

		if (fromNative.populationImmunity != fromManaged.populationImmunity)
			Debug.LogWarning("DISEASE TEST 12 FAIL");
		else
			Debug.Log("DISEASE TEST 12 SUCCEED");

		if (fromNative.apeBonusPriorityGlobal != fromManaged.apeBonusPriorityGlobal)
			Debug.LogWarning("DISEASE TEST 13 FAIL");
		else
			Debug.Log("DISEASE TEST 13 SUCCEED");

		if (fromNative.simianNarrativePath != fromManaged.simianNarrativePath)
			Debug.LogWarning("DISEASE TEST 14 FAIL");
		else
			Debug.Log("DISEASE TEST 14 SUCCEED");

		if (fromNative.superCureCountryNumber != fromManaged.superCureCountryNumber)
			Debug.LogWarning("DISEASE TEST 15 FAIL");
		else
			Debug.Log("DISEASE TEST 15 SUCCEED");

		if (fromNative.vampireConversionPotTrigger != fromManaged.vampireConversionPotTrigger)
			Debug.LogWarning("DISEASE TEST 16 FAIL");
		else
			Debug.Log("DISEASE TEST 16 SUCCEED");

		if (fromNative.vampHealSacrificeMod != fromManaged.vampHealSacrificeMod)
			Debug.LogWarning("DISEASE TEST 17 FAIL");
		else
			Debug.Log("DISEASE TEST 17 SUCCEED");

		if (fromNative.templarDestroyed != fromManaged.templarDestroyed)
			Debug.LogWarning("DISEASE TEST 18 FAIL");
		else
			Debug.Log("DISEASE TEST 18 SUCCEED");

		if (fromNative.brexitExecute != fromManaged.brexitExecute)
			Debug.LogWarning("DISEASE TEST 19 FAIL");
		else
			Debug.Log("DISEASE TEST 19 SUCCEED");
	}
	
////////
/// STORED WRAPPERS
/// 
#region Variables
	public override int id
	{
		// Every wrapper in this region forwards get and set straight to the same-named field of
		// diseaseData. There is no validation or clamping, so any value, including a negative one,
		// reaches the native library unchanged.
		get { return diseaseData.id; }
		set { diseaseData.id = value; }
	}

	public override int evoPoints
	{
		// evoPoints is the total that bubble clicks, fort destruction, cheats and the tutorial add
		// to. Both update paths compare it with evoPointsPrevTurn to detect turns where it did not
		// change.
		get { return diseaseData.evoPoints; }
		set { diseaseData.evoPoints = value; }
	}
	
        public override bool closedBordersSpreadEnhance
        {
            get { return diseaseData.closedBordersSpreadEnhance; }
            set { diseaseData.closedBordersSpreadEnhance = value; }
        }
	
	public override bool nexusBonus
	{
		get { return diseaseData.nexusBonus; }
		set { diseaseData.nexusBonus = value; }
	}

	public override float globalInfectiousness
	{
		get { return diseaseData.globalInfectiousness; }
		set { diseaseData.globalInfectiousness = value; }
	}

	public override float globalInfectiousnessMax
	{
		get { return diseaseData.globalInfectiousnessMax; }
		set { diseaseData.globalInfectiousnessMax = value; }
	}

	public override float globalSeverity
	{
		get { return diseaseData.globalSeverity; }
		set { diseaseData.globalSeverity = value; }
	}
	
	public override float globalSeverityMax
	{
		get { return diseaseData.globalSeverityMax; }
		set { diseaseData.globalSeverityMax = value; }
	}

	public override float globalLethality
	{
		get { return diseaseData.globalLethality; }
		set { diseaseData.globalLethality = value; }
	}

	public override float globalLethalityMax
	{
		get { return diseaseData.globalLethalityMax; }
		set { diseaseData.globalLethalityMax = value; }
	}

	public override float cureRequirements
	{
		get { return diseaseData.cureRequirements; }
		set { diseaseData.cureRequirements = value; }
	}

	public override float cureRequirementBase
	{
		get { return diseaseData.cureRequirementBase; }
		set { diseaseData.cureRequirementBase = value; }
	}

	public override float cureBaseMultiplier
	{
		get { return diseaseData.cureBaseMultiplier; }
		set { diseaseData.cureBaseMultiplier = value; }
	}

	public override float researchInefficiencyMultiplier
	{
		get { return diseaseData.researchInefficiencyMultiplier; }
		set { diseaseData.researchInefficiencyMultiplier = value; }
	}

	public override float researchInefficiency
	{
		get { return diseaseData.researchInefficiency; }
		set { diseaseData.researchInefficiency = value; }
	}

	public override float globalCureResearch
	{
		get { return diseaseData.globalCureResearch; }
		set { diseaseData.globalCureResearch = value; }
	}

	public override float globalCureResearchThisTurn
	{
		get { return diseaseData.globalCureResearchThisTurn; }
		set { diseaseData.globalCureResearchThisTurn = value; }
	}

	public override float cureCompletePercent
	{
		get { return diseaseData.cureCompletePercent; }
		set { diseaseData.cureCompletePercent = value; }
	}

	public override float globalAirRate
	{
		get { return diseaseData.globalAirRate; }
		set { diseaseData.globalAirRate = value; }
	}

	public override float globalSeaRate
	{
		get { return diseaseData.globalSeaRate; }
		set { diseaseData.globalSeaRate = value; }
	}

	public override float globalLandRate
	{
		get {	 return diseaseData.globalLandRate; }
		set { diseaseData.globalLandRate = value; }
	}

	public override float globalInfectedPercent
	{
		get { return diseaseData.globalInfectedPercent; }
		set { diseaseData.globalInfectedPercent = value; }
	}

	public override float globalZombiePercent
	{
		get { return diseaseData.globalZombiePercent; }
		set { diseaseData.globalZombiePercent = value; }
	}

	public override float infectedPointsPotAll
	{
		get { return diseaseData.infectedPointsPotAll; }
		set { diseaseData.infectedPointsPotAll = value; }
	}

	public override float infectedPointsPot
	{
		get { return diseaseData.infectedPointsPot; }
		set { diseaseData.infectedPointsPot = value; }
	}

	public override int dnaPointsGained
	{
		get { return diseaseData.dnaPointsGained; }
		set { diseaseData.dnaPointsGained = value; }
	}

	public override float globalSeverityPlusLethality
	{
		get { return diseaseData.globalSeverityPlusLethality; }
		set { diseaseData.globalSeverityPlusLethality = value; }
	}

	public override int natCatCounter
	{
		get { return diseaseData.natCatCounter; }
		set { diseaseData.natCatCounter = value; }
	}

	public override int turnNumber
	{
		get { return diseaseData.turnNumber; }
		set { diseaseData.turnNumber = value; }
	}

	public override float uncontrolledAttackBias
	{
		get { return diseaseData.uncontrolledAttackBias; }
		set { diseaseData.uncontrolledAttackBias = value; }
	}

	public override int evoPointsSpent
	{
		get { return diseaseData.evoPointsSpent; }
		set { diseaseData.evoPointsSpent = value; }
	}

	public override int evoPointsPrevTurn
	{
		get { return diseaseData.evoPointsPrevTurn; }
		set { diseaseData.evoPointsPrevTurn = value; }
	}

	/// <summary>
	/// Counts consecutive turns in which evoPoints stayed the same. Both update paths reset it to 0
	/// when it reaches 3 and raise evoBoost at the same time.
	/// </summary>
	public override int numTurnsWithoutEvoChange
	{
		get { return diseaseData.numTurnsWithoutEvoChange; }
		set { diseaseData.numTurnsWithoutEvoChange = value; }
	}

	/// <summary>
	/// Raised by 1 every third unchanged turn and cleared to 0 when a DNA bubble is clicked. It
	/// adds directly to the DNA bubble spawn threshold.
	/// </summary>
	public override int evoBoost
	{
		get { return diseaseData.evoBoost; }
		set { diseaseData.evoBoost = value; }
	}

	public override int symptomExtraCost
	{
		get { return diseaseData.symptomExtraCost; }
		set { diseaseData.symptomExtraCost = value; }
	}

	public override int abilityExtraCost
	{
		get { return diseaseData.abilityExtraCost; }
		set { diseaseData.abilityExtraCost = value; }
	}

	public override int transmissionExtraCost
	{
		get { return diseaseData.transmissionExtraCost; }
		set { diseaseData.transmissionExtraCost = value; }
	}

	public override bool symptomCostIncrease
	{
		get { return diseaseData.symptomCostIncrease; }
		set { diseaseData.symptomCostIncrease = value; }
	}

	public override bool abilityCostIncrease
	{
		get { return diseaseData.abilityCostIncrease; }
		set { diseaseData.abilityCostIncrease = value; }
	}

	public override bool transmissionCostIncrease
	{
		get { return diseaseData.transmissionCostIncrease; }
		set { diseaseData.transmissionCostIncrease = value; }
	}

	public override float geneticDrift
	{
		get { return diseaseData.geneticDrift; }
		set { diseaseData.geneticDrift = value; }
	}

	public override float geneticDriftMax
	{
		get { return diseaseData.geneticDriftMax; }
		set { diseaseData.geneticDriftMax = value; }
	}

	/// <summary>
	/// Counts every DNA bubble spawned and is never reset in this class. It is subtracted from the
	/// non-parasite spawn threshold, so each spawn makes the next one less likely.
	/// </summary>
	public override int numDNABubbles
	{
		get { return diseaseData.numDNABubbles; }
		set { diseaseData.numDNABubbles = value; }
	}

	public override int numDNABubblesWithoutTouch
	{
		get { return diseaseData.numDNABubblesWithoutTouch; }
		set { diseaseData.numDNABubblesWithoutTouch = value; }
	}

	public override int numCureBubblesWithoutTouch
	{
		get { return diseaseData.numCureBubblesWithoutTouch; }
		set { diseaseData.numCureBubblesWithoutTouch = value; }
	}
	public override int numInfectBubblesWithoutTouch
	{
		get { return diseaseData.numInfectBubblesWithoutTouch; }
		set { diseaseData.numInfectBubblesWithoutTouch = value; }
	}

	/// <summary>
	/// A signed modifier for DNA bubble clicks. A positive value can add a point and a negative
	/// value can remove one, each through a roll against its magnitude.
	/// </summary>
	public override int orangeBubbleMult
	{
		get { return diseaseData.orangeBubbleMult; }
		set { diseaseData.orangeBubbleMult = value; }
	}

	/// <summary>
	/// The same signed scheme as orangeBubbleMult, applied to infect bubble clicks.
	/// </summary>
	public override int redBubbleMult
	{
		get { return diseaseData.redBubbleMult; }
		set { diseaseData.redBubbleMult = value; }
	}

	public override bool blueBubbleBonusDNA
	{
		get { return diseaseData.blueBubbleBonusDNA; }
		set { diseaseData.blueBubbleBonusDNA = value; }
	}

	public override bool bubbleAutopress
	{
		get { return diseaseData.bubbleAutopress; }
		set { diseaseData.bubbleAutopress = value; }
	}

	/// <summary>
	/// Both update paths require this to be false before spawning a DNA bubble, and a DNA click
	/// clears it. So at most one DNA bubble is on the map at a time.
	/// </summary>
	public override bool dnaBubbleShowing
	{
		get { return diseaseData.dnaBubbleShowing; }
		set { diseaseData.dnaBubbleShowing = value; }
	}

	public override int symptomDevolveCost
	{
		get { return diseaseData.symptomDevolveCost; }
		set { diseaseData.symptomDevolveCost = value; }
	}

	public override int symptomDevolveCostIncrease
	{
		get { return diseaseData.symptomDevolveCostIncrease; }
		set { diseaseData.symptomDevolveCostIncrease = value; }
	}

	public override int transmissionDevolveCost
	{
		get { return diseaseData.transmissionDevolveCost; }
		set { diseaseData.transmissionDevolveCost = value; }
	}

	public override int transmissionDevolveCostIncrease
	{
		get { return diseaseData.transmissionDevolveCostIncrease; }
		set { diseaseData.transmissionDevolveCostIncrease = value; }
	}

	public override int abilityDevolveCost
	{
		get { return diseaseData.abilityDevolveCost; }
		set { diseaseData.abilityDevolveCost = value; }
	}

	public override int abilityDevolveCostIncrease
	{
		get { return diseaseData.abilityDevolveCostIncrease; }
		set { diseaseData.abilityDevolveCostIncrease = value; }
	}

	public override bool cureFlag
	{
		get { return diseaseData.cureFlag; }
		set { diseaseData.cureFlag = value; }
	}

	public override bool cureFlagOverride
	{
		get { return diseaseData.cureFlagOverride; }
		set { diseaseData.cureFlagOverride = value; }
	}

	public override bool diseaseNoticed
	{
		get { return diseaseData.diseaseNoticed; }
		set { diseaseData.diseaseNoticed = value; }
	}

	public override float wealthy
	{
		get { return diseaseData.wealthy; }
		set { diseaseData.wealthy = value; }
	}

	public override float poverty
	{
		get { return diseaseData.poverty; }
		set { diseaseData.poverty = value; }
	}

	public override float urban
	{
		get { return diseaseData.urban; }
		set { diseaseData.urban = value; }
	}

	public override float rural
	{
		get { return diseaseData.rural; }
		set { diseaseData.rural = value; }
	}

	public override float hot
	{
		get { return diseaseData.hot; }
		set { diseaseData.hot = value; }
	}

	public override float cold
	{
		get { return diseaseData.cold; }
		set { diseaseData.cold = value; }
	}
	public override float humid
	{
		get { return diseaseData.humid; }
		set { diseaseData.humid = value; }
	}

	public override float arid
	{
		get { return diseaseData.arid; }
		set { diseaseData.arid = value; }
	}

	public override float landTransmission
	{
		get { return diseaseData.landTransmission; }
		set { diseaseData.landTransmission = value; }
	}

	public override float seaTransmission
	{
		get { return diseaseData.seaTransmission; }
		set { diseaseData.seaTransmission = value; }
	}

	public override float airTransmission
	{
		get { return diseaseData.airTransmission; }
		set { diseaseData.airTransmission = value; }
	}

	public override float corpseTransmission
	{
		get { return diseaseData.corpseTransmission; }
		set { diseaseData.corpseTransmission = value; }
	}

	public override float mutation
	{
		get { return diseaseData.mutation; }
		set { diseaseData.mutation = value; }
	}

	public override float mutationCounter
	{
		get { return diseaseData.mutationCounter; }
		set { diseaseData.mutationCounter = value; }
	}

	public override float mutationTrigger
	{
		get { return diseaseData.mutationTrigger; }
		set { diseaseData.mutationTrigger = value; }
	}

	public override bool transmissionRandomMutations
	{
		get { return diseaseData.transmissionRandomMutations; }
		set { diseaseData.transmissionRandomMutations = value; }
	}

	public override bool abilityRandomMutations
	{
		get { return diseaseData.abilityRandomMutations; }
		set { diseaseData.abilityRandomMutations = value; }
	}

	public override bool mutatedThisTurn
	{
		get { return diseaseData.mutatedThisTurn; }
		set { diseaseData.mutatedThisTurn = value; }
	}

	public override float nexusMinInfect
	{
		get { return diseaseData.nexusMinInfect; }
		set { diseaseData.nexusMinInfect = value; }
	}

	public override float nexusBonusGene
	{
		get { return diseaseData.nexusBonusGene; }
		set { diseaseData.nexusBonusGene = value; }
	}

	public override float globalInfectiousnessTopMultipler
	{
		get { return diseaseData.globalInfectiousnessTopMultipler; }
		set { diseaseData.globalInfectiousnessTopMultipler = value; }
	}

	public override float globalInfectiousnessBottomValue
	{
		get { return diseaseData.globalInfectiousnessBottomValue; }
		set { diseaseData.globalInfectiousnessBottomValue = value; }
	}

	public override float globalSeverityTopMultipler
	{
		get { return diseaseData.globalSeverityTopMultipler; }
		set { diseaseData.globalSeverityTopMultipler = value; }
	}

	public override float globalSeverityBottomValue
	{
		get { return diseaseData.globalSeverityBottomValue; }
		set { diseaseData.globalSeverityBottomValue = value; }
	}

	public override float globalLethalityTopMultipler
	{
		get { return diseaseData.globalLethalityTopMultipler; }
		set { diseaseData.globalLethalityTopMultipler = value; }
	}

	public override float globalLethalityBottomValue
	{
		get { return diseaseData.globalLethalityBottomValue; }
		set { diseaseData.globalLethalityBottomValue = value; }
	}

	public override float cureRequirementBaseMultipler
	{
		get { return diseaseData.cureRequirementBaseMultipler; }
		set { diseaseData.cureRequirementBaseMultipler = value; }
	}

	public override float infectedPointsPotChange
	{
		get { return diseaseData.infectedPointsPotChange; }
		set { diseaseData.infectedPointsPotChange = value; }
	}

	public override int difficulty
	{
		get { return diseaseData.difficulty; }
		set { diseaseData.difficulty = value; }
	}

	public override float difficultyVariable
	{
		get { return diseaseData.difficultyVariable; }
		set { diseaseData.difficultyVariable = value; }
	}

	public override bool zday
	{
		get { return diseaseData.zday; }
		set { diseaseData.zday = value; }
	}

	public override bool zdayDone
	{
		get { return diseaseData.zdayDone; }
		set { diseaseData.zdayDone = value; }
	}

	public override bool firstFortSelected
	{
		get { return diseaseData.firstFortSelected; }
		set { diseaseData.firstFortSelected = value; }
	}

	public override int zdayCounter
	{
		get { return diseaseData.zdayCounter; }
		set { diseaseData.zdayCounter = value; }
	}

	/// <summary>
	/// Counts consecutive turns in which totalZombie did not rise. NecroaUpdate doubles zombie
	/// decay once this passes 25 and its other conditions hold.
	/// </summary>
	public override int zombieDecreaseTurnCount
	{
		get { return diseaseData.zombieDecreaseTurnCount; }
		set { diseaseData.zombieDecreaseTurnCount = value; }
	}

	public override int zdayLength
	{
		get { return diseaseData.zdayLength; }
		set { diseaseData.zdayLength = value; }
	}
	public override int daysUntilMinifortPlaneSpawn
	{
		get { return diseaseData.daysUntilMinifortPlaneSpawn; }
		set { diseaseData.daysUntilMinifortPlaneSpawn = value; }
	}

	public override int fortSelectionDay
	{
		get { return diseaseData.fortSelectionDay; }
		set { diseaseData.fortSelectionDay = value; }
	}

	public override int numAliveForts
	{
		get { return diseaseData.numAliveForts; }
		set { diseaseData.numAliveForts = value; }
	}

	public override float zdayDead
	{
		get { return diseaseData.zdayDead; }
		set { diseaseData.zdayDead = value; }
	}

	public override float zdayInfected
	{
		get { return diseaseData.zdayInfected; }
		set { diseaseData.zdayInfected = value; }
	}

	public override float zombieConversionMod
	{
		get { return diseaseData.zombieConversionMod; }
		set { diseaseData.zombieConversionMod = value; }
	}

	public override float zombieCombatStrength
	{
		get { return diseaseData.zombieCombatStrength; }
		set { diseaseData.zombieCombatStrength = value; }
	}
	public override float humanCombatStrength
	{
		get { return diseaseData.humanCombatStrength; }
		set { diseaseData.humanCombatStrength = value; }
	}

	public override float zombieDecay
	{
		get { return diseaseData.zombieDecay; }
		set { diseaseData.zombieDecay = value; }
	}

	public override float zombieInfect
	{
		get { return diseaseData.zombieInfect; }
		set { diseaseData.zombieInfect = value; }
	}

	public override float zombieDecayTechMultiplier
	{
		get { return diseaseData.zombieDecayTechMultiplier; }
		set { diseaseData.zombieDecayTechMultiplier = value; }
	}

	public override float globalZombieDecayMultiplier
	{
		get { return diseaseData.globalZombieDecayMultiplier; }
		set { diseaseData.globalZombieDecayMultiplier = value; }
	}

	public override float hiZombifiedPopulation
	{
		get { return diseaseData.hiZombifiedPopulation; }
		set { diseaseData.hiZombifiedPopulation = value; }
	}

	public override float fortDifficultyModifier
	{
		get { return diseaseData.fortDifficultyModifier; }
		set { diseaseData.fortDifficultyModifier = value; }
	}

	public override float globalDecayChance
	{
		get { return diseaseData.globalDecayChance; }
		set { diseaseData.globalDecayChance = value; }
	}

	/// <summary>
	/// Reset to 0 and recomputed each turn from the alive forts, so no value carries over between
	/// turns.
	/// </summary>
	public override float globalBattleVictoryCount
	{
		get { return diseaseData.globalBattleVictoryCount; }
		set { diseaseData.globalBattleVictoryCount = value; }
	}

	public override bool hotDecayFlag
	{
		get { return diseaseData.hotDecayFlag; }
		set { diseaseData.hotDecayFlag = value; }
	}

	public override int _ep2
	{
		get { return diseaseData._ep2; }
		set { diseaseData._ep2 = value; }
	}

	public override float hordeSpeed
	{
		get { return diseaseData.hordeSpeed; }
		set { diseaseData.hordeSpeed = value; }
	}

	public override float hordeSize
	{
		get { return diseaseData.hordeSize; }
		set { diseaseData.hordeSize = value; }
	}

	public override float reanimateSize
	{
		get
		{
			return diseaseData.reanimateSize;
		}
		set
		{
			diseaseData.reanimateSize = value;
		}
	}

	public override float hordeWaterSpeed
	{
		get { return diseaseData.hordeWaterSpeed; }
		set { diseaseData.hordeWaterSpeed = value; }
	}

	public override float reanimateZombieCombatStrengthMod
	{
		get { return diseaseData.reanimateZombieCombatStrengthMod; }
		set { diseaseData.reanimateZombieCombatStrengthMod = value; }
	}

	public override float wimpFlag
	{
		get { return diseaseData.wimpFlag; }
		set { diseaseData.wimpFlag = value; }
	}

	public override int aaCostModifier
	{
		get { return diseaseData.aaCostModifier; }
		set { diseaseData.aaCostModifier = value; }
	}

	public override bool zombieWin
	{
		get { return diseaseData.zombieWin; }
		set { diseaseData.zombieWin = value; }
	}

	public override bool zombieLoss
	{
		get { return diseaseData.zombieLoss; }
		set { diseaseData.zombieLoss = value; }
	}

	public override bool isSpeedRun
	{
		get { return diseaseData.isSpeedRun; }
		set { diseaseData.isSpeedRun = value; }
	}

	public override bool showExtraPopups
	{
		get { return diseaseData.showExtraPopups; }
		set { diseaseData.showExtraPopups = value; }
	}

	public override float wormPlaneChance
	{
		get
		{
			return diseaseData.wormPlaneChance;
		}
		set
		{
			diseaseData.wormPlaneChance = value;
		}
	}

	/// <summary>
	/// The turn of the last worm bubble. It gates both worm bubbles and Neurax DNA bubbles.
	/// </summary>
	public override int wormBubbleLastDay
	{
		get { return diseaseData.wormBubbleLastDay; }
		set { diseaseData.wormBubbleLastDay = value; }
	}

	public override int numWormBubblesWithoutTouch
	{
		get { return diseaseData.numWormBubblesWithoutTouch; }
		set { diseaseData.numWormBubblesWithoutTouch = value; }
	}
	
	public override int daysToGameWin
	{
		get { return diseaseData.daysToGameWin; }
		set { diseaseData.daysToGameWin = value; }
	}

	/// <summary>
	/// A DNA bubble click on a Neurax worm adds 2 to this status. Nothing else here changes it.
	/// </summary>
	public override int wormBubbleHiddenStatus
	{
		get { return diseaseData.wormBubbleHiddenStatus; }
		set { diseaseData.wormBubbleHiddenStatus = value; }
	}

	public override long totalInfected
	{
		get { return diseaseData.totalInfected; }
		set { diseaseData.totalInfected = value; }
	}

	public override long totalControlledInfected
	{
		get { return diseaseData.totalControlledInfected; }
		set { diseaseData.totalControlledInfected = value; }
	}

	public override long totalDead
	{
		get { return diseaseData.totalDead; }
		set { diseaseData.totalDead = value; }
	}

	public override long totalKilled
	{
		get { return diseaseData.totalKilled; }
		set { diseaseData.totalKilled = value; }
	}
		
	public override long totalZombie
	{
		get { return diseaseData.totalZombie; }
		set { diseaseData.totalZombie = value; }
	}
	
	public override long totalHealthy
	{
		get { return diseaseData.totalHealthy; }
		set { diseaseData.totalHealthy = value; }
	}

	public override long totalUninfected
	{
		get { return diseaseData.totalUninfected; }
		set { diseaseData.totalUninfected = value; }
	}

	public override long infectedThisTurn
	{
		get { return diseaseData.infectedThisTurn; }
		set { diseaseData.infectedThisTurn = value; }
	}

	public override long deadThisTurn
	{
		get { return diseaseData.deadThisTurn; }
		set { diseaseData.deadThisTurn = value; }
	}

	public override long zombiesThisTurn
	{
		get { return diseaseData.zombiesThisTurn; }
		set { diseaseData.zombiesThisTurn = value; }
	}

	public override long infectedApesThisTurn
	{
		get { return diseaseData.infectedApesThisTurn; }
		set { diseaseData.infectedApesThisTurn = value; }
	}

	/// <summary>
	/// A running mean over turnNumber turns. Both update paths maintain it from the clamped
	/// per-turn value.
	/// </summary>
	public override double averageInfected
	{
		get { return diseaseData.averageInfected; }
		set { diseaseData.averageInfected = value; }
	}

	public override double averageDead
	{
		get { return diseaseData.averageDead; }
		set { diseaseData.averageDead = value; }
	}

	public override float globalPriority
	{
		get { return diseaseData.globalPriority; }
		set { diseaseData.globalPriority = value; }
	}

	public override float globalAwareness
	{
		get { return diseaseData.globalAwareness; }
		set { diseaseData.globalAwareness = value; }
	}

	public override float cureResearchAllocationAverage
	{
		get { return diseaseData.cureResearchAllocationAverage; }
		set { diseaseData.cureResearchAllocationAverage = value; }
	}

	public override float publicOrderAverage
	{
		get { return diseaseData.publicOrderAverage; }
		set { diseaseData.publicOrderAverage = value; }
	}

	public override float bonusPriority
	{
		get { return diseaseData.bonusPriority; }
		set { diseaseData.bonusPriority = value; }
	}

	public override int priorityCounter
	{
		get { return diseaseData.priorityCounter; }
		set { diseaseData.priorityCounter = value; }
	}

	public override int recentEventCounter
	{
		get { return diseaseData.recentEventCounter; }
		set { diseaseData.recentEventCounter = value; }
	}
	
	public override float globalDeadPercent
	{
		get { return diseaseData.globalDeadPercent; }
		set { diseaseData.globalDeadPercent = value; }
	}

	public override float globalHealthyPercent
	{
		get { return diseaseData.globalHealthyPercent; }
		set { diseaseData.globalHealthyPercent = value; }
	}

	public override float globalUninfectedPercent
	{
		get { return diseaseData.globalUninfectedPercent; }
		set { diseaseData.globalUninfectedPercent = value; }
	}

	public override float globalKilledPercent
	{
		get { return diseaseData.globalKilledPercent; }
		set { diseaseData.globalKilledPercent = value; }
	}

	public override float globalDeadPriority
	{
		// These three properties ignore writes and always return 0, so nothing stored through them
		// is kept.
		get { return 0f; } // Unused
		set { }
	}
	
	public override float researchFocusPriority
	{
		get { return 0f; } // Unused
		set { }
	}

    public override float researchFocusMod
    {
        get { return 0f; } // Unused
        set { }
    }

	public override int infectedCountryCount
	{
		get { return diseaseData.infectedCountryCount; }
		set { diseaseData.infectedCountryCount = value; }
	}

	public override int uninfectedCountryCount
	{
		get { return diseaseData.uninfectedCountryCount; }
		set { diseaseData.uninfectedCountryCount = value; }
	}

	public override int lethalityDelayTurns
	{
		get { return diseaseData.lethalityDelayTurns; }
		set { diseaseData.lethalityDelayTurns = value; }
	}

	public override int turnsUntilGameEnd
	{
		get { return diseaseData.turnsUntilGameEnd; }
		set { diseaseData.turnsUntilGameEnd = value; }
	}

	public override int totalFlaskBroken
	{
		get { return diseaseData.totalFlaskBroken; }
		set { diseaseData.totalFlaskBroken = value; }
	}
	
	public override int totalFlaskResearched
	{
		get { return diseaseData.totalFlaskResearched; }
		set { diseaseData.totalFlaskResearched = value; }
	}
	
	public override int totalFlaskEmpty
	{
		get { return diseaseData.totalFlaskEmpty; }
		set { diseaseData.totalFlaskEmpty = value; }
	}

	public override EDiseaseType diseaseType
	{
		get { return diseaseData.diseaseType; }
		set { diseaseData.diseaseType = value; }
	}

	public override float zombieTechMummy
	{
		get { return diseaseData.zombieTechMummy; }
		set { diseaseData.zombieTechMummy = value; }
	}

	public override int _t2
	{
		get { return diseaseData._t2; }
		set { diseaseData._t2 = value; }
	}

	public override bool isScenario
	{
		get { return diseaseData.isScenario; }
		set { diseaseData.isScenario = value; }
	}
	
	/// <summary>
	/// Kept only in managed memory. The native side sees nothing but the isScenario flag derived
	/// from it.
	/// </summary>
	private string _scenario;
	public override string scenario {
		get {
			return _scenario;
		}
		set {
			_scenario = value;
			// string.IsNullOrEmpty treats an empty name the same as null, so both leave isScenario
			// false.
			diseaseData.isScenario = !string.IsNullOrEmpty(_scenario);
		}
	}

	public override int numCheats
	{
		get { return diseaseData.numCheats; }
		set { diseaseData.numCheats = value; }
	}

	public override int cheatFlags
	{
		get { return diseaseData.cheatFlags; }
		set { diseaseData.cheatFlags = value; }
	}

	public override int countryOrigin
	{
		get { return diseaseData.countryOrigin; }
		set { diseaseData.countryOrigin = value; }
	}

	public override float populationImmunity
	{
		get { return diseaseData.populationImmunity; }
		set { diseaseData.populationImmunity = value; }
	}

	public override float apeTotalHealthy
	{
		get { return diseaseData.apeTotalHealthy; }
		set { diseaseData.apeTotalHealthy = value; }
	}

	public override float apeTotalInfected
	{
		get { return diseaseData.apeTotalInfected; }
		set { diseaseData.apeTotalInfected = value; }
	}

	public override float apeTotalDead
	{
		get { return diseaseData.apeTotalDead; }
		set { diseaseData.apeTotalDead = value; }
	}

	public override float apeTotalAliveGlobal
	{
		get { return diseaseData.apeTotalAliveGlobal; }
		set { diseaseData.apeTotalAliveGlobal = value; }
	}

	public override float apeTotalHealthyPercent
	{
		get { return diseaseData.apeTotalHealthyPercent; }
		set { diseaseData.apeTotalHealthyPercent = value; }
	}

	public override float apeTotalInfectedPercent
	{
		get { return diseaseData.apeTotalInfectedPercent; }
		set { diseaseData.apeTotalInfectedPercent = value; }
	}

	public override float apeTotalDeadPercent
	{
		get { return diseaseData.apeTotalDeadPercent; }
		set { diseaseData.apeTotalDeadPercent = value; }
	}

	public override float apeXSpeciesInfectiousness
	{
		get { return diseaseData.apeXSpeciesInfectiousness; }
		set { diseaseData.apeXSpeciesInfectiousness = value; }
	}

	public override float apeInfectiousness
	{
		get { return diseaseData.apeInfectiousness; }
		set { diseaseData.apeInfectiousness = value; }
	}

	public override float apeRescueAbility
	{
		get { return diseaseData.apeRescueAbility; }
		set { diseaseData.apeRescueAbility = value; }
	}

	public override float apeStrength
	{
		get { return diseaseData.apeStrength; }
		set { diseaseData.apeStrength = value; }
	}

	public override float apeLethality
	{
		get { return diseaseData.apeLethality; }
		set { diseaseData.apeLethality = value; }
	}
	public override float apeIntelligence
	{
		get { return diseaseData.apeIntelligence; }
		set { diseaseData.apeIntelligence = value; }
	}

	public override float apeSurvival
	{
		get { return diseaseData.apeSurvival; }
		set { diseaseData.apeSurvival = value; }
	}

	public override float apeSpeed
	{
		get { return diseaseData.apeSpeed; }
		set { diseaseData.apeSpeed = value; }
	}

	public override float changeToHumanImmunity
	{
		get { return diseaseData.changeToHumanImmunity; }
		set { diseaseData.changeToHumanImmunity = value; }
	}

	public override long apeHordeStash
	{
		get { return diseaseData.apeHordeStash; }
		set { diseaseData.apeHordeStash = value; }
	}

	public override float apeHordeSpeed
	{
		get { return diseaseData.apeHordeSpeed; }
		set { diseaseData.apeHordeSpeed = value; }
	}

	public override int daysSinceGlobalDrone
	{
		get { return diseaseData.daysSinceGlobalDrone; }
		set { diseaseData.daysSinceGlobalDrone = value; }
	}
	public override float apePriorityLevelGlobal
	{
		get { return diseaseData.apePriorityLevelGlobal; }
		set { diseaseData.apePriorityLevelGlobal = value; }
	}

	public override float migrationCountryDistanceMax
	{
		get { return diseaseData.migrationCountryDistanceMax; }
		set { diseaseData.migrationCountryDistanceMax = value; }
	}

	public override float migrationDistanceWaterMod
	{
		get { return diseaseData.migrationDistanceWaterMod; }
		set { diseaseData.migrationDistanceWaterMod = value; }
	}

	public override float migrationDistanceLandMod
	{
		get { return diseaseData.migrationDistanceLandMod; }
		set { diseaseData.migrationDistanceLandMod = value; }
	}
	public override int apeNoticed
	{
		get { return diseaseData.apeNoticed; }
		set { diseaseData.apeNoticed = value; }
	}

	public override int intelligentApeNoticed
	{
		get { return diseaseData.intelligentApeNoticed; }
		set { diseaseData.intelligentApeNoticed = value; }
	}

	public override int apeTotalLabs
	{
		get { return diseaseData.apeTotalLabs; }
		set { diseaseData.apeTotalLabs = value; }
	}

	public override int apeMaxLabs
	{
		get { return diseaseData.apeMaxLabs; }
		set { diseaseData.apeMaxLabs = value; }
	}

	public override int apeTotalColonies
	{
		get { return diseaseData.apeTotalColonies; }
		set { diseaseData.apeTotalColonies = value; }
	}

	public override int apeMaxColonies
	{
		get { return diseaseData.apeMaxColonies; }
		set { diseaseData.apeMaxColonies = value; }
	}

	public override int apeDaysSinceLastColonyBubble
	{
		get { return diseaseData.apeDaysSinceLastColonyBubble; }
		set { diseaseData.apeDaysSinceLastColonyBubble = value; }
	}

	public override int apeColonyChance
	{
		get { return diseaseData.apeColonyChance; }
		set { diseaseData.apeColonyChance = value; }
	}

	public override int apeNumCreateColonyAAUsed
	{
		get { return diseaseData.apeNumCreateColonyAAUsed; }
		set { diseaseData.apeNumCreateColonyAAUsed = value; }
	}

	public override float labBaseResearch
	{
		get { return diseaseData.labBaseResearch; }
		set { diseaseData.labBaseResearch = value; }
	}

	public override int labCounter
	{
		get { return diseaseData.labCounter; }
		set { diseaseData.labCounter = value; }
	}

	public override int labSpawnThreshold
	{
		get { return diseaseData.labSpawnThreshold; }
		set { diseaseData.labSpawnThreshold = value; }
	}

	public override float apeBonusPriorityGlobal
	{
		get { return diseaseData.apeBonusPriorityGlobal; }
		set { diseaseData.apeBonusPriorityGlobal = value; }
	}

	public override int labDayCounter
	{
		get { return diseaseData.labDayCounter; }
		set { diseaseData.labDayCounter = value; }
	}

	public override int apeTotalDestroyedLabs
	{
		get { return diseaseData.apeTotalDestroyedLabs; }
		set { diseaseData.apeTotalDestroyedLabs = value; }
	}

	public override int apeEscapeFlag
	{
		get { return diseaseData.apeEscapeFlag; }
		set { diseaseData.apeEscapeFlag = value; }
	}

	public override int genSysWorking
	{
		get { return diseaseData.genSysWorking; }
		set { diseaseData.genSysWorking = value; }
	}

	public override int simianNarrativePath
	{
		get { return diseaseData.simianNarrativePath; }
		set { diseaseData.simianNarrativePath = value; }
	}

	public override float colonyDNABoost
	{
		get { return diseaseData.colonyDNABoost; }
		set { diseaseData.colonyDNABoost = value; }
	}

	public override float colonyInfectionBoost
	{
		get { return diseaseData.colonyInfectionBoost; }
		set { diseaseData.colonyInfectionBoost = value; }
	}

	public override int droneAttackFlag
	{
		get { return diseaseData.droneAttackFlag; }
		set { diseaseData.droneAttackFlag = value; }
	}
	public override int apeHumanResponse
	{
		get { return diseaseData.apeHumanResponse; }
		set { diseaseData.apeHumanResponse = value; }
	}

	public override int apeColonyBonusPoints
	{
		get { return diseaseData.apeColonyBonusPoints; }
		set { diseaseData.apeColonyBonusPoints = value; }
	}

	public override int apeSlowDeathFlag
	{
		get { return diseaseData.apeSlowDeathFlag; }
		set { diseaseData.apeSlowDeathFlag = value; }
	}

	public override int apeInfectiousnessBonusFlag
	{
		get { return diseaseData.apeInfectiousnessBonusFlag; }
		set { diseaseData.apeInfectiousnessBonusFlag = value; }
	}
	public override int labDestroyDnaFlag
	{
		get { return diseaseData.labDestroyDnaFlag; }
		set { diseaseData.labDestroyDnaFlag = value; }
	}

	public override int reducedLabResearchFlag
	{
		get { return diseaseData.reducedLabResearchFlag; }
		set { diseaseData.reducedLabResearchFlag = value; }
	}
	
	public override int droneThreshold
	{
		get { return diseaseData.droneThreshold; }
		set { diseaseData.droneThreshold = value; }
	}

	public override long apeTotalPopulation
	{
		get { return diseaseData.apeTotalPopulation; }
		set { diseaseData.apeTotalPopulation = value; }
	}

	public override int noIdeaFlag
	{
		get { return diseaseData.noIdeaFlag; }
		set { diseaseData.noIdeaFlag = value; }
	}

	public override float sporeCounter
	{
		get { return diseaseData.sporeCounter; }
		set { diseaseData.sporeCounter = value; }
	}

	public override float decayPercentReduction
	{
		get { return diseaseData.decayPercentReduction; }
		set { diseaseData.decayPercentReduction = value; }
	}

	public override float geneCompressionCounter
	{
		get { return diseaseData.geneCompressionCounter; }
		set { diseaseData.geneCompressionCounter = value; }
	}
	public override float nucleicAcidFlag
	{
		get { return diseaseData.nucleicAcidFlag; }
		set { diseaseData.nucleicAcidFlag = value; }
	}

	public override float replicationOverloadFlag
	{
		get { return diseaseData.replicationOverloadFlag; }
		set { diseaseData.replicationOverloadFlag = value; }
	}

	public override float interceptorOverloadFlag
	{
		get { return diseaseData.interceptorOverloadFlag; }
		set { diseaseData.interceptorOverloadFlag = value; }
	}
	
	public override float apeIntelligenceFlag
	{
		get { return diseaseData.apeIntelligenceFlag; }
		set { diseaseData.apeIntelligenceFlag = value; }
	}

	public override float recomputePathsFlag
	{
		get { return diseaseData.recomputePathsFlag; }
		set { diseaseData.recomputePathsFlag = value; }
	}

	public override int transcendenceFlag
	{
		get { return diseaseData.transcendenceFlag; }
		set { diseaseData.transcendenceFlag = value; }
	}

	public override int trojanInfectiousness
	{
		get { return diseaseData.trojanInfectiousness; }
		set { diseaseData.trojanInfectiousness = value; }
	}

	public override int trojanLethality
	{
		get { return diseaseData.trojanLethality; }
		set { diseaseData.trojanLethality = value; }
	}

	public override int trojanPublicOrder
	{
		get { return diseaseData.trojanPublicOrder; }
		set { diseaseData.trojanPublicOrder = value; }
	}

	public override int trojanDna
	{
		get { return diseaseData.trojanDna; }
		set { diseaseData.trojanDna = value; }
	}

	public override int trojanInfected
	{
		get { return diseaseData.trojanInfected; }
		set { diseaseData.trojanInfected = value; }
	}
	
	public override int migrationCounter
	{
		get { return diseaseData.migrationCounter; }
		set { diseaseData.migrationCounter = value; }
	}

	public override bool isVampire
	{
		get { return diseaseData.isVampire; }
		set { diseaseData.isVampire = value; }
	}

	public override bool vday
	{
		get { return diseaseData.vday; }
		set { diseaseData.vday = value; }
	}

	public override bool vdayDone
	{
		get { return diseaseData.vdayDone; }
		set { diseaseData.vdayDone = value; }
	}

	public override bool shadowDay
	{
		get { return diseaseData.shadowDay; }
		set { diseaseData.shadowDay = value; }
	}

	public override int vampireBonus
	{
		get { return diseaseData.vampireBonus; }
		set { diseaseData.vampireBonus = value; }
	}
	
	public override bool shadowDayDone
	{
		get { return diseaseData.shadowDayDone; }
		set { diseaseData.shadowDayDone = value; }
	}

	public override int shadowDayCounter
	{
		get { return diseaseData.shadowDayCounter; }
		set { diseaseData.shadowDayCounter = value; }
	}

	public override int vdayCounter
	{
		get { return diseaseData.vdayCounter; }
		set { diseaseData.vdayCounter = value; }
	}

	public override int shadowDayLength
	{
		get { return diseaseData.shadowDayLength; }
		set { diseaseData.shadowDayLength = value; }
	}

	public override int vdayLength
	{
		get { return diseaseData.vdayLength; }
		set { diseaseData.vdayLength = value; }
	}

	public override int vampireInfectionBoost
	{
		get { return diseaseData.vampireInfectionBoost; }
		set { diseaseData.vampireInfectionBoost = value; }
	}

	public override float castleHealingMod
	{
		get { return diseaseData.castleHealingMod; }
		set { diseaseData.castleHealingMod = value; }
	}

	public override float castleColdClimateResearchMod
	{
		get { return diseaseData.castleColdClimateResearchMod; }
		set { diseaseData.castleColdClimateResearchMod = value; }
	}

	public override int vampireStealthMod
	{
		get { return diseaseData.vampireStealthMod; }
		set { diseaseData.vampireStealthMod = value; }
	}

	public override float vampireConversionMod
	{
		get { return diseaseData.vampireConversionMod; }
		set { diseaseData.vampireConversionMod = value; }
	}

	public override bool shadowPlagueActive
	{
		get { return diseaseData.shadowPlagueActive; }
		set { diseaseData.shadowPlagueActive = value; }
	}

	public override float castleWealthyResearchMod
	{
		get { return diseaseData.castleWealthyResearchMod; }
		set { diseaseData.castleWealthyResearchMod = value; }
	}

	/// <summary>
	/// The property is a float, while the constructor assigns the int 500, which C# widens
	/// implicitly.
	/// </summary>
	public override float massHypnosisCost
	{
		get { return diseaseData.massHypnosisCost; }
		set { diseaseData.massHypnosisCost = value; }
	}

	public override float vampireHypnosisImpact
	{
		get { return diseaseData.vampireHypnosisImpact; }
		set { diseaseData.vampireHypnosisImpact = value; }
	}

	public override int numCastleBubblesWithoutTouch
	{
		get { return diseaseData.numCastleBubblesWithoutTouch; }
		set { diseaseData.numCastleBubblesWithoutTouch = value; }
	}

	public override int castleDnaCounter
	{
		get { return diseaseData.castleDnaCounter; }
		set { diseaseData.castleDnaCounter = value; }
	}

	public override float castleReturnSpeed
	{
		get { return diseaseData.castleReturnSpeed; }
		set { diseaseData.castleReturnSpeed = value; }
	}

	public override float castleColdResearch
	{
		get { return diseaseData.castleColdResearch; }
		set { diseaseData.castleColdResearch = value; }
	}

	public override float castleHotResearch
	{
		get { return diseaseData.castleHotResearch; }
		set { diseaseData.castleHotResearch = value; }
	}

	public override float castleWealthyResearch
	{
		get { return diseaseData.castleWealthyResearch; }
		set { diseaseData.castleWealthyResearch = value; }
	}

	public override float castleHeatClimateResearchMod
	{
		get { return diseaseData.castleHeatClimateResearchMod; }
		set { diseaseData.castleHeatClimateResearchMod = value; }
	}
	
	public override float vcomAlert
	{
		get { return diseaseData.vcomAlert; }
		set { diseaseData.vcomAlert = value; }
	}
	
	public override int pulseCastles
	{
		get { return diseaseData.pulseCastles; }
		set { diseaseData.pulseCastles = value; }
	}
	public override float vampireActivity
	{
		get { return diseaseData.vampireActivity; }
		set { diseaseData.vampireActivity = value; }
	}

	public override int vampireLabLastspawn
	{
		get { return diseaseData.vampireLabLastspawn; }
		set { diseaseData.vampireLabLastspawn = value; }
	}

	public override long vampireConversionPot
	{
		get { return diseaseData.vampireConversionPot; }
		set { diseaseData.vampireConversionPot = value; }
	}

	public override long vampireConversionPotTrigger
	{
		get { return diseaseData.vampireConversionPotTrigger; }
		set { diseaseData.vampireConversionPotTrigger = value; }
	}
	
	public override int purityEnabledFlag
	{
		get { return diseaseData.purityEnabledFlag; }
		set { diseaseData.purityEnabledFlag = value; }
	}

	public override int vampLabWorking
	{
		get { return diseaseData.vampLabWorking; }
		set { diseaseData.vampLabWorking = value; }
	}

	public override int vampLabsDestroyed
	{
		get { return diseaseData.vampLabsDestroyed; }
		set { diseaseData.vampLabsDestroyed = value; }
	}

	public override int vampLabsCurrent
	{
		get { return diseaseData.vampLabsCurrent; }
		set { diseaseData.vampLabsCurrent = value; }
	}
	
	public override float globalVampireActivityBonus
	{
		get { return diseaseData.globalVampireActivityBonus; }
		set { diseaseData.globalVampireActivityBonus = value; }
	}
	
	public override int vampireNarrativeStory
	{
		get { return diseaseData.vampireNarrativeStory; }
		set { diseaseData.vampireNarrativeStory = value; }
	}
	public override int vampHealthIncrease
	{
		get { return diseaseData.vampHealthIncrease; }
		set { diseaseData.vampHealthIncrease = value; }
	}

	public override int vampLabFortDnaBonus
	{
		get { return diseaseData.vampLabFortDnaBonus; }
		set { diseaseData.vampLabFortDnaBonus = value; }
	}

	public override int vampRageCostZero
	{
		get { return diseaseData.vampRageCostZero; }
		set { diseaseData.vampRageCostZero = value; }
	}

	public override int vampBloodRageCasulatiesIncreased
	{
		get { return diseaseData.vampBloodRageCasulatiesIncreased; }
		set { diseaseData.vampBloodRageCasulatiesIncreased = value; }
	}

	public override int vampBloodRageBonusDna
	{
		get { return diseaseData.vampBloodRageBonusDna; }
		set { diseaseData.vampBloodRageBonusDna = value; }
	}

	public override int vampBatRangeBonus
	{
		get { return diseaseData.vampBatRangeBonus; }
		set { diseaseData.vampBatRangeBonus = value; }
	}
	
	public override int vampFlightCostsZero
	{
		get { return diseaseData.vampFlightCostsZero; }
		set { diseaseData.vampFlightCostsZero = value; }
	}

	public override int vampMoreHealthFasterFlight
	{
		get { return diseaseData.vampMoreHealthFasterFlight; }
		set { diseaseData.vampMoreHealthFasterFlight = value; }
	}

	public override int vampFlyFasterLoseHealth
	{
		get { return diseaseData.vampFlyFasterLoseHealth; }
		set { diseaseData.vampFlyFasterLoseHealth = value; }
	}

	public override int vampAutomaticBloodRage
	{
		get { return diseaseData.vampAutomaticBloodRage; }
		set { diseaseData.vampAutomaticBloodRage = value; }
	}

	public override int vampHealingBonus
	{
		get { return diseaseData.vampHealingBonus; }
		set { diseaseData.vampHealingBonus = value; }
	}

	public override int vampLairDefenseBonus
	{
		get { return diseaseData.vampLairDefenseBonus; }
		set { diseaseData.vampLairDefenseBonus = value; }
	}
	
	public override int vampActivityLairCountryBonus
	{
		get { return diseaseData.vampActivityLairCountryBonus; }
		set { diseaseData.vampActivityLairCountryBonus = value; }
	}

	public override int vampLairDnaQuicker
	{
		get { return diseaseData.vampLairDnaQuicker; }
		set { diseaseData.vampLairDnaQuicker = value; }
	}
	
	public override int castleNumber
	{
		get { return diseaseData.castleNumber; }
		set { diseaseData.castleNumber = value; }
	}

	public override int fortDestroyedNumber
	{
		get { return diseaseData.fortDestroyedNumber; }
		set { diseaseData.fortDestroyedNumber = value; }
	}

	public override int numberOfFortsCreated
	{
		get { return diseaseData.numberOfFortsCreated; }
		set { diseaseData.numberOfFortsCreated = value; }
	}

	public override float fortDamageBonus
	{
		get { return diseaseData.fortDamageBonus; }
		set { diseaseData.fortDamageBonus = value; }
	}
	
	public override float fortCureBonus
	{
		get { return diseaseData.fortCureBonus; }
		set { diseaseData.fortCureBonus = value; }
	}

	/// <summary>
	/// A float count of forts still to spawn. GameUpdate_Vampire truncates it and sets it back to 0
	/// after spawning.
	/// </summary>
	public override float numberOfFortsToSpawn
	{
		get { return diseaseData.numberOfFortsToSpawn; }
		set { diseaseData.numberOfFortsToSpawn = value; }
	}

	public override int maxVampLabs
	{
		get { return diseaseData.maxVampLabs; }
		set { diseaseData.maxVampLabs = value; }
	}

	public override float vampHealSacrificeMod
	{
		get { return diseaseData.vampHealSacrificeMod; }
		set { diseaseData.vampHealSacrificeMod = value; }
	}

	/// <summary>
	/// The countdown to the next lair drone attack. GameUpdate_Vampire post-decrements it and
	/// re-rolls it after each attack check.
	/// </summary>
	public override int lairDroneAttackTimer
	{
		get { return diseaseData.lairDroneAttackTimer; }
		set { diseaseData.lairDroneAttackTimer = value; }
	}

	public override float lairDroneAttackDuration
	{
		get { return diseaseData.lairDroneAttackDuration; }
		set { diseaseData.lairDroneAttackDuration = value; }
	}

	public override int templarDestroyed
	{
		get { return diseaseData.templarDestroyed; }
		set { diseaseData.templarDestroyed = value; }
	}
	
	public override long vampireHordeStash
	{
		get { return diseaseData.vampireHordeStash; }
		set { diseaseData.vampireHordeStash = value; }
	}

	public override bool vampireWin
	{
		get { return diseaseData.vampireWin; }
		set { diseaseData.vampireWin = value; }
	}

	public override bool vampireLoss
	{
		get { return diseaseData.vampireLoss; }
		set { diseaseData.vampireLoss = value; }
	}

	public override int brexitExecute
	{
		get { return diseaseData.brexitExecute; }
		set { diseaseData.brexitExecute = value; }
	}

#endregion

////////
/// WRAPPERS
/// Wraps around managed -> native data writes

#region Variables

	public override Country nexus
	{
		// Only the setter is overridden, so reads use the base property. The native side receives
		// the country's number instead of a reference.
		set
		{
			base.nexus = value;
			// The native data holds an index, so "no country" has to be written as -1.
			if (value == null)
				diseaseData.nexusCountryNumber = -1;
			else
				diseaseData.nexusCountryNumber = value.countryNumber;
		}
	}

	public override Country superCureCountry
	{
		set
		{	
			// The base value is set first, then the number is mirrored the same way as for nexus,
			// with -1 standing for no country.
			base.superCureCountry = value;
			if (value == null)
				diseaseData.superCureCountryNumber = -1;
			else
				diseaseData.superCureCountryNumber = value.countryNumber;
		}
	}
#endregion
	
////////
/// NON-TRIVIAL
/// Managed code needed as well as wrapper
	
	public override void Initialise()
	{
		// The native initialisation runs first, so the values written below are the ones left in
		// diseaseData afterwards.
		SPDiseaseExternal.DiseaseInitialise(diseaseData);

		// Disease Specific
		shadowDayLength = 5 + ModelUtils.IntRand(1, 10);
		// With rolls of 4, the shadow day above lasts 9 turns and the V-day 19. GameUpdate_Vampire
		// compares its pre-incremented counters against these lengths.
		vdayLength = 15 + ModelUtils.IntRand(1, 10);
		// The bonus starts negative and climbs. Difficulty 2 gives -4.0, and GameUpdate_Vampire
		// adds 0.008 + 0.007 × difficulty per turn (0.022 at difficulty 2). About 182 turns
		// therefore pass before it reaches 0 without any fort kills.
		fortDamageBonus = -5f + ((float) difficulty) * 0.5f;
		// For example, difficulty 2 with a roll of 1 allows 13 labs. The spawn check compares
		// current plus destroyed labs against this cap, so destroyed labs also use it up.
		maxVampLabs = 10 + difficulty + ModelUtils.IntRand(0,2);
		
		// With a chance of 0, the threshold in CheckNeuraxBubble is 0 whatever the other factors
		// are, so only a roll below 0 could pass.
		if (scenario == "christmas_spirit")
		{
			wormPlaneChance = 0.0f;
		}

		// CHEAT LOGIC
		if (HasCheat(ECheatType.UNLIMITED))
			evoPoints += 2000;
		// This writes straight to diseaseData after native initialisation, so the extra 1 is added
		// on top of whatever value the native setup chose.
		if (HasCheat(ECheatType.IMMUNE))
			diseaseData.researchInefficiencyMultiplier += 1f;
		// Shuffle and lucky dip both receive this disease and run after native setup, on the tech
		// data already initialised.
		if (HasCheat(ECheatType.SHUFFLE))
			DataImporter.ShuffleTech(this);
		if (HasCheat(ECheatType.LUCKY_DIP))
			DataImporter.ApplyLuckyDip(this);
        // Registration makes this instance receive the ITutorial callbacks, which are all empty
        // below.
        TutorialSystem.RegisterInterface(this);
		
		// Tutorial games start with 15 extra points on top of any cheat bonus.
		if (CGameManager.gameType == GameType.Tutorial)
			evoPoints += 15;
	}

	
	public override void GameUpdate()
	{
		// Vampire games return early. The rest of this method, including the native DiseaseUpdate,
		// never runs for them; GameUpdate_Vampire calls its own _Vampire entry points instead.
		if (diseaseType == EDiseaseType.VAMPIRE)
		{
			GameUpdate_Vampire();
			return;
		}

		// Cleared before the native update so the flag reflects only this turn's mutations.
		diseaseData.mutatedThisTurn = false;
		
		var W = World.instance;
		// Copied from World before any native call, so the library works with the current ape
		// population.
		diseaseData.apeTotalPopulation = W.apeTotalPopulation;
		
		// For example, if evoPoints stays at 12 for three turns, the counter reaches 3, is reset
		// to 0, and evoBoost rises by 1. That third turn then fails the numTurnsWithoutEvoChange >
		// 0 bubble check.
		if (diseaseData.evoPointsPrevTurn == evoPoints)
			diseaseData.numTurnsWithoutEvoChange += 1;
		diseaseData.evoPointsPrevTurn = evoPoints;

		if (diseaseData.numTurnsWithoutEvoChange >= 3)
		{
			diseaseData.numTurnsWithoutEvoChange = 0;
			diseaseData.evoBoost += 1;
		}

		// Pop a new bubble
		if ((infectedCountries.Count > 0) && (W.DiseaseTurn > 10) && (diseaseData.numTurnsWithoutEvoChange > 0) && !diseaseData.dnaBubbleShowing)
		{
			bool newBubble = false;
			// Parasite rolls 1 to 150 and ignores numDNABubbles. It stops spawning once
			// dnaPointsGained, fed by DNA and death bubble clicks, reaches 200.
			if ((diseaseData.diseaseType == EDiseaseType.PARASITE) && (diseaseData.dnaPointsGained < 200))
			{
				newBubble = ModelUtils.IntRand(1, 150) < 10 + diseaseData.evoBoost + (diseaseData.cureCompletePercent * 10);
			}
			else if (diseaseType == EDiseaseType.NEURAX)
			{
				// Neurax only rolls more than 25 turns after its last worm bubble, which ties its
				// DNA bubbles to the worm schedule in CheckNeuraxBubble.
				if ((W.DiseaseTurn - diseaseData.wormBubbleLastDay) > 25)
					newBubble = ModelUtils.IntRand(1, 100) < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + (diseaseData.cureCompletePercent * 10);
			}
			else
			{
				// For example, 3 earlier bubbles, evoBoost 2 and cureCompletePercent 0.5 give a
				// threshold of 10 - 3 + 2 + 5 = 14, so any roll of 13 or less spawns a bubble.
				var rand = ModelUtils.IntRand(1,100);
				newBubble = rand < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + (diseaseData.cureCompletePercent * 10);
			}

			if (newBubble)
			{
				// numDNABubbles lowers later chances, numDNABubblesWithoutTouch is cleared on
				// click, and dnaBubbleShowing blocks further spawns until that click.
				diseaseData.numDNABubbles += 1;
				diseaseData.numDNABubblesWithoutTouch += 1;
				diseaseData.dnaBubbleShowing = true;
				// Unity's int Random.Range excludes its maximum, so passing Count as the upper
				// bound can pick any index in the list.
				W.AddBonusIcon(new BonusIcon(this, infectedCountries[UnityEngine.Random.Range(0, infectedCountries.Count)], BonusIcon.EBonusIconType.DNA));
				// tutorial
				if (CGameManager.gameType == GameType.Tutorial && TutorialSystem.IsModuleComplete("4B")) 
					TutorialSystem.CheckModule(() => true, "5A", false);
			}
		}

		// The worm bubble check runs before the native update, using last turn's infected list and
		// dead percentage.
		if (diseaseType == EDiseaseType.NEURAX)
			CheckNeuraxBubble();
		
		// The main native update runs after the managed bubble logic and before the early seeding
		// and the per-country passes.
		SPDiseaseExternal.DiseaseUpdate(diseaseData);

		// Bit of a correction for growth rate
		if (diseaseData.diseaseType == EDiseaseType.SIMIAN_FLU)
		{
			// Early-game seeding: before turn 40, while fewer than 25 are infected, one nexus
			// person becomes infected with a chance of nexusMinInfect + 2 clamped to 2..10. The
			// default of 8 gives the cap of 10. Simian takes the person from the susceptible
			// healthy group that CreateLocalDisease sets up.
			if ((W.DiseaseTurn < 40) && (diseaseData.totalInfected < 25) && (ModelUtils.IntRand(0, 100) < Mathf.Min(10f, Mathf.Max(2f, diseaseData.nexusMinInfect + 2f))))
			{
				nexus.TransferPopulation(1, Country.EPopulationType.HEALTHY_SUSCEPTIBLE, this, Country.EPopulationType.INFECTED);
			}
		}
		else
		{
			// Other types take the person from the plain healthy population.
			if ((W.DiseaseTurn < 40) && (diseaseData.totalInfected < 25) && (ModelUtils.IntRand(0, 100) < Mathf.Min(10f, Mathf.Max(2f, diseaseData.nexusMinInfect + 2f))))
			{
				nexus.TransferPopulation(1, Country.EPopulationType.HEALTHY, this, Country.EPopulationType.INFECTED);
			}
		}
		
		// A snapshot from before the totals are rebuilt. It is compared after the country pass to
		// tell whether zombies rose.
		var localTotalZombie = diseaseData.totalZombie;
		SPDiseaseExternal.DiseasePrepareTotals(diseaseData);

		// The lists are rebuilt every turn and only the loop below adds to them, so a country
		// drops out in the same turn it stops qualifying.
		infectedCountries = new List<Country>();
		apeLabCountries = new List<Country>();
		apeColonyCountries = new List<Country>();
		
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			var country = World.instance.countries[i];
			var ld = GetLocalDisease(country);
			
			// The casts require SP country and local disease types; any other type would throw
			// InvalidCastException. Each country's mData goes to the native step together with the
			// shared diseaseData.
			SPDiseaseExternal.DiseaseCountryUpdate(diseaseData, ((SPCountry)country).mData, ((SPLocalDisease)ld).mData);

			// allInfected is read after the native country step, so a country infected this turn
			// is listed this turn.
			if (ld.allInfected > 0)
				infectedCountries.Add(country);
			if (country.hasApeLab)
				apeLabCountries.Add(country);
			if (country.hasApeColony)
				apeColonyCountries.Add(country);
		}
		diseaseData.infectedCountryCount = infectedCountries.Count;
		diseaseData.uninfectedCountryCount = World.instance.countries.Count - diseaseData.infectedCountryCount;
		// Labs still travelling on tracked lab planes count towards apeTotalLabs, so the cap check
		// in SimianFluUpdate sees them too.
		diseaseData.apeTotalLabs = apeLabCountries.Count + World.instance.trackedLabPlanes.Count;
		diseaseData.apeTotalColonies = apeColonyCountries.Count;

		// The horde stash is added before the comparison, so the new total and the snapshot from
		// last turn both include it.
		diseaseData.totalZombie += diseaseData.apeHordeStash;
		
		// For example, 5000 last turn and 5000 or fewer now adds 1 to the count, while any rise
		// resets it to 0.
		if (localTotalZombie >= diseaseData.totalZombie) 
			diseaseData.zombieDecreaseTurnCount += 1;
		else
			diseaseData.zombieDecreaseTurnCount = 0;

		// The post-country native step gets the country count and world population after every
		// country has been stepped.
		SPDiseaseExternal.DiseasePostCountryUpdate(diseaseData, World.instance.countries.Count, World.instance.totalPopulation);

		// Local diseases update only after the native post-country step. Government actions for
		// each country are checked right after that country's local update.
		diseaseData.hiZombifiedPopulation = 0;
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			var country = World.instance.countries[i];
			var ld = GetLocalDisease(country);
			ld.GameUpdate();
			W.CheckGovernmentActions(country);
			// Sums this turn's H2Z, I2Z and D2Z over all countries. NecroaUpdate treats a sum
			// below 1 as one of its faster-decay conditions.
			diseaseData.hiZombifiedPopulation += ld.H2Z + ld.I2Z + ld.D2Z;
		}
		
		// Runs after every local update and before the type-specific managed logic.
		SPDiseaseExternal.DiseasePostLocalUpdate(diseaseData, World.instance.totalPopulation);
												 
		// Necroa and Simian logic runs last, after all native steps of the turn have finished.
		if (diseaseType == EDiseaseType.SIMIAN_FLU)
			SimianFluUpdate();
		else if (diseaseType == EDiseaseType.NECROA)
			NecroaUpdate();


		
		// Update accumulated totals
		long infectedThisTurnLongRunningAverageInt = diseaseData.infectedThisTurn;
		// Negative per-turn values are floored at 0 before averaging. For example, after 3 turns
		// averaging 100, a fourth turn of 200 gives (100 × 3 + 200) / 4 = 125.
		if (infectedThisTurnLongRunningAverageInt < 0)
			infectedThisTurnLongRunningAverageInt = 0;
		diseaseData.averageInfected = ((diseaseData.averageInfected * ((diseaseData.turnNumber) - 1)) + infectedThisTurnLongRunningAverageInt) / (diseaseData.turnNumber);

		long deadThisTurnLongRunningAverageInt = diseaseData.deadThisTurn;
		if (deadThisTurnLongRunningAverageInt < 0)
			deadThisTurnLongRunningAverageInt = 0;
		diseaseData.averageDead = ((diseaseData.averageDead * ((diseaseData.turnNumber) - 1)) + deadThisTurnLongRunningAverageInt) / (diseaseData.turnNumber);


		
        // Accumulated statistics are only kept for the disease owned by the local player.
        var localPlayerInfo = CNetworkManager.network.LocalPlayerInfo;
		if (this == localPlayerInfo.disease)
		{
			// A negative infectedThisTurn is counted as cures only once cureFlag is set; before
			// that, drops are not recorded.
			if (infectedThisTurn >= 0)
				accumulatedInfections += infectedThisTurn;
			else if (cureFlag)
				accumulatedCures += -infectedThisTurn;
			// Zombie totals count only for Necroa and intelligent ape totals only for Simian.
			if ((zombiesThisTurn > 0) && (diseaseType == EDiseaseType.NECROA))
				accumulatedZombies += zombiesThisTurn;
			if ((infectedApesThisTurn > 0) && (diseaseType == EDiseaseType.SIMIAN_FLU))
				accumulatedIntelligentApes += infectedApesThisTurn;
		}
		
		// EVENTS!!
		// These need to be here and not in the library as we're not messing with time
		if (nukeRussia)
		{
			// The view is looked up by id when the strike plays. The second argument is true only
			// when this disease belongs to the local player.
			var russianPanel = CInterfaceManager.instance.GetCountryView("russia");
			russianPanel.NukeStrikeEffect(russianPanel.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeRussia = false;
		}
		if (nukeChina)
		{
			var chinaPanel = CInterfaceManager.instance.GetCountryView("china");
			chinaPanel.NukeStrikeEffect(chinaPanel.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeChina = false;
		}
	}
	
	
	private void CheckNeuraxBubble()
	{
		var W = World.instance;
		// Measured from the last worm bubble. The value starts from wormBubbleLastDay's default
		// until a bubble has been placed.
		int turnsSinceBubble = W.DiseaseTurn - wormBubbleLastDay;
		
		// turnsSinceBubble / 25 is integer division, so the threshold is 0 below 25 turns and
		// doubles at 50. For example, wormPlaneChance 5, globalDeadPercent 0.1 and 30 turns give 5
		// × 1.0 × 1 = 5, compared against a 0 to 11 roll.
		var chance = ModelUtils.FloatRand(0.0f, 11.0f);
		// A bubble also needs less than 95% dead, more than 8 turns since the last one, and no
		// cure yet.
		if ((chance < wormPlaneChance * (1.1f - globalDeadPercent) * (turnsSinceBubble/25)) && (globalDeadPercent < 0.95f) && (turnsSinceBubble > 8) && !cureFlag)
		{
			var suitableCountries = new List<Country>();

			for (int i = 0; i < infectedCountries.Count; i++)
			{
				var ld = GetLocalDisease(infectedCountries[i]);
				// Only countries with over 3.37% infected and under 74.83% dead can host the
				// bubble.
				if ((ld.infectedPercent > 0.0337f) && (ld.deadPercent < 0.7483f))
					suitableCountries.Add(infectedCountries[i]);
			}

			if (suitableCountries.Count > 0)
			{
				// The timer moves only when a bubble is actually placed. With no suitable country
				// it keeps running, and the chance steps up at each further multiple of 25 turns.
				diseaseData.numWormBubblesWithoutTouch += 1;
				diseaseData.wormBubbleLastDay = W.DiseaseTurn;
				W.AddNeuraxBubble(suitableCountries[ModelUtils.IntRand(0, suitableCountries.Count - 1)], this);
			}
		}
	}

	
	
	
	/// <summary>
	/// Runs once per Necroa turn, after all native steps. It advances the Z-day phase and tunes
	/// zombie decay once Z-day is done. It places the first fort on its chosen day, then audits
	/// forts, averages their victories to decide on a new fort plane, and counts down to mini-fort
	/// planes.
	/// </summary>
	private void NecroaUpdate()
	{
		// ZDAY
		if ((diseaseData.zday) && diseaseData.globalZombiePercent > 0)
		{
			// zdayDead grows by 25% and zdayInfected by 0.005 on every active Z-day turn. After 4
			// turns zdayInfected has risen by 0.02 and zdayDead has grown about 2.44 times.
			diseaseData.zdayDead *= 1.25f;
			
			diseaseData.zdayInfected += 0.005f;
			
			// Count turns zday has been active
			if (++diseaseData.zdayCounter > diseaseData.zdayLength)
			{
				// Z-day ends once the pre-incremented counter passes zdayLength. The fort day is
				// then set IntRand(10, 30) turns past the counter, which keeps rising in the
				// branch below.
				diseaseData.zday = false;
				diseaseData.zdayDone = true;
				diseaseData.fortSelectionDay = diseaseData.zdayCounter + ModelUtils.IntRand(10, 30);
			}
		}
		else if (diseaseData.zdayDone)
		{
			// Increase zombie decay if entire world is balanced
			if ((diseaseData.globalHealthyPercent > diseaseData.globalInfectedPercent + diseaseData.globalDeadPercent + diseaseData.globalZombiePercent)
			    && (evoPoints < 25)
			    && (diseaseData.zombieDecreaseTurnCount > 25))
			{
				// Adding the multiplier to itself doubles it each turn: 1, 2, 4, 8. This continues
				// while healthy people outnumber all other groups, evoPoints is below 25, and
				// zombies have not risen for over 25 turns.
				diseaseData.globalZombieDecayMultiplier += diseaseData.globalZombieDecayMultiplier;
			}
			else if ((diseaseData.hiZombifiedPopulation < 1f)
			    && (evoPoints < 11)
			    && (diseaseData.zdayCounter > 100)
			    && (diseaseData.globalInfectedPercent < 0.001f))
			{
				// This growth is gentler. Starting from 1 it goes to 1.105 and then 1.2205, and it
				// applies only when almost nothing is being zombified or infected late in the
				// game.
				diseaseData.globalZombieDecayMultiplier += 0.005f + (0.1f * diseaseData.globalZombieDecayMultiplier);
			}
			else
			{
				// Any turn that meets neither condition sets the global decay multiplier back to
				// exactly 1.
				diseaseData.globalZombieDecayMultiplier = 1f;
			}
			
			// Only a roll of 0 passes, so a larger globalDecayChance widens the range and makes
			// the 0.01 tech decay step rarer.
			if (ModelUtils.IntRand(0, (int)(14f + diseaseData.globalDecayChance)) < 1)
			{
				diseaseData.zombieDecayTechMultiplier += 0.01f;
			}

			// Fort selection
			if (diseaseData.zdayCounter++ == diseaseData.fortSelectionDay)
			{
				// The post-increment test fires on exactly one turn, when the counter equals
				// fortSelectionDay. The counter keeps rising on every turn after Z-day.
				float highestHealthyPercent = 0;
				var n = new List<Country>();
				
				// Prefer most stable
				for (int i = 0; i < World.instance.countries.Count; i++)
				{
					var c = World.instance.countries[i];
					// Keeps only countries tied for the highest healthy percentage: a strictly
					// higher value clears the list, and an equal value joins it. A country also
					// needs no fort, no poverty, and more than 25% healthy plus infected.
					if (!c.HasFort()
					    && (!c.poverty)
					    && (c.healthyPercent >= highestHealthyPercent)
					    && (c.healthyPercent + c.infectedPercent > 0.25f))
					{
						if (c.healthyPercent > highestHealthyPercent)
						{
							highestHealthyPercent = c.healthyPercent;
							n.Clear();
						}
						n.Add(World.instance.countries[i]);
					}
				}
				// A tie among equally healthy countries is broken by a random pick.
				var selectedC = n[ModelUtils.IntRand(0, n.Count - 1)];
				selectedC.fortState = EFortState.FORT_ALIVE;
				Debug.LogWarning("ZCOM SELECTED: " + selectedC.id);
				diseaseData.firstFortSelected = true;

				World.instance.AddFort(selectedC);
				// The first fort starts the mini-fort countdown, which until now held
				// int.MaxValue.
				diseaseData.daysUntilMinifortPlaneSpawn = ModelUtils.IntRand(12, 30);
			}
		}

		// Both values are recomputed from scratch every turn, even when there are no forts.
		diseaseData.globalBattleVictoryCount = 0;
		diseaseData.numAliveForts = 0;
		// This count is taken before UpdateDestroyedForts, so destroyed forts still in the list
		// add to the divisor used below.
		int forts = World.instance.fortCountries.Count;
		if (forts > 0)
		{
			// Count battle victories and flags destroyed ones
			for (int i = 0; i < forts; i++)
			{
				var c = World.instance.fortCountries[i];
				
				// Death check
				if ((c.fortState == EFortState.FORT_ALIVE)
				    && (c.healthyPopulation + c.totalInfected < ModelUtils.IntRand(200, 7000))
				    && (c.totalZombie > 100))
				{
					// A fort falls when it has more than 100 zombies and its healthy plus infected
					// count is below a fresh IntRand(200, 7000) roll. Near that range the outcome
					// can differ from turn to turn.
					c.fortState = EFortState.FORT_DESTROYED;
					c.fortWasDestroyed = true;
				}
				
				// Save general data
				if (c.fortState == EFortState.FORT_ALIVE)
				{
					// Only alive forts add victories. Fallen forts still count in the divisor.
					diseaseData.globalBattleVictoryCount += c.battleVictoryCount;
					diseaseData.numAliveForts += 1;
				}
			}
			World.instance.UpdateDestroyedForts();
			// For example, two alive forts with 1.5 and 0.9 victories among 3 listed forts, with a
			// modifier of 0.5, give 2.4 / 1.5 = 1.6. That reaches the threshold of 1 for a new
			// fort.
			diseaseData.globalBattleVictoryCount /= (forts * diseaseData.fortDifficultyModifier);
			
			// New fort
			if (diseaseData.globalBattleVictoryCount >= 1f)
			{
				var options = new List<Country>();
				for (int i = 0; i < World.instance.countries.Count; i++)
				{
					var c = World.instance.countries[i];
					// Each list entry is one ticket in a uniform draw. A country gets 2 tickets,
					// plus 1 if hot, 2 if wealthy, 2 above 60% healthy, and 2 with no zombies. A
					// hot, wealthy, 70% healthy country with zombies therefore holds 7 tickets
					// against a plain country's 2.
					if ((c.fortState == EFortState.FORT_NONE) && (c.healthyPercent > 0.1f))
					{
						options.Add(c);
						options.Add(c);
						if (c.hot)
						{
							options.Add(c);
						}
						if (c.wealthy)
						{
							options.Add(c);
							options.Add(c);
						}
						if (c.healthyPercent > 0.6f)
						{
							options.Add(c);
							options.Add(c);
						}
						if (c.totalZombie < 1)
						{
							options.Add(c);
							options.Add(c);
						}
					}
				}

				if (options.Count > 0)
				{
					var selectedC = options[ModelUtils.IntRand(0, options.Count - 1)];
					
					var bestCFort = 0f;
					Country bestC = null;
					
					// The plane starts from the alive fort with the most victories. bestC stays
					// null when every alive fort has 0 victories.
					for (int i = 0; i < World.instance.fortCountries.Count; i++)
					{
						var c = World.instance.fortCountries[i];
						if (c.fortState == EFortState.FORT_ALIVE && c.battleVictoryCount > bestCFort)
						{
							bestCFort = c.battleVictoryCount;
							bestC = c;
						}
					}

					Debug.LogWarning("ZCOM NEW FORT: " + selectedC.id + " FROM: " + bestC);
					if (bestC == null)
					{
						Debug.Log("No source fort country available.");
					}
					else
					{
						bool inf = false;
						// Infected passengers are added only when the target looks lost. With over
						// 300 infected and a healthy-to-infected ratio under 0.4, a roll of
						// IntRand(0, 100) below 10 adds them. With no healthy people left, they
						// are always added.
						if (selectedC.totalInfected > 300 && selectedC.healthyPopulation / selectedC.totalInfected < 0.4f)
							inf = ModelUtils.IntRand(0, 100) < 10;
						else if(selectedC.healthyPopulation < 1)
							inf = true;
						var infCount = ModelUtils.IntRand(10, 250);
						
						var vehicle = Vehicle.Create();
						vehicle.type = Vehicle.EVehicleType.Airplane;
						vehicle.subType = Vehicle.EVehicleSubType.Fort;
						// The passenger count comes from IntRand(10, 250) and is used only when
						// inf is true.
						if (inf)
							vehicle.AddInfected(this, infCount);
						vehicle.SetRoute(bestC, selectedC);
						vehicle.actingDisease = this;
						
						// The source fort is marked as having launched a plane.
						bestC.fortPlaneSpawned = true;

						// Victory counts for every country are zeroed only after a plane actually
						// launches. A turn without a source fort keeps the counts for the next
						// check.
						World.instance.AddVehicle(vehicle);

						// reset
						for (int i = 0; i < World.instance.countries.Count; i++)
							World.instance.countries[i].battleVictoryCount = 0f;
					}
				}
			}
			
			// Second fort spawn
			if (diseaseData.daysUntilMinifortPlaneSpawn-- == 0)
			{
				// The post-decrement test fires once, when the countdown reaches 0. After a
				// successful launch this method does not set it again, so it keeps falling below
				// 0. Only the 10-turn retry or a new first-fort selection sets a fresh value.
				var options = new List<Country>();
				for (int i = 0; i < World.instance.fortCountries.Count; i++)
				{
					var c = World.instance.fortCountries[i];
					if (c.fortState == EFortState.FORT_ALIVE)
					{
						options.Add(c);
					}
				}
				
				if (options.Count < 2)
				{
					Debug.Log("Not enough forts to spawn a minifort plane");
					// With fewer than two alive forts, the launch is retried in 10 turns.
					diseaseData.daysUntilMinifortPlaneSpawn = 10;
				}
				else
				{
					var start = options[ModelUtils.IntRand(0, options.Count - 1)];
					// Removing the start before the second pick guarantees that start and end are
					// different forts.
					options.Remove(start);
					var end = options[ModelUtils.IntRand(0, options.Count - 1)];

					var vehicle = Vehicle.Create();
					vehicle.type = Vehicle.EVehicleType.Airplane;
					vehicle.subType = Vehicle.EVehicleSubType.MiniFort;
					vehicle.SetRoute(start, end);
					vehicle.actingDisease = this;
					World.instance.AddVehicle(vehicle);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs once per Simian turn, after all native steps. It advances day counters, applies any
	/// pending immunity change once, and grows the lab counter. It then spawns a new inactive lab
	/// when both the counter and the day conditions are met.
	/// </summary>
	private void SimianFluUpdate()
	{
		++diseaseData.daysSinceGlobalDrone;
		++diseaseData.apeDaysSinceLastColonyBubble;

		// Alive apes are the healthy plus the infected, recomputed every turn.
		diseaseData.apeTotalAliveGlobal = diseaseData.apeTotalHealthy + diseaseData.apeTotalInfected;
		
		// Special condition
		if (diseaseData.changeToHumanImmunity > 0f)
		{
			// A pending fraction moves that share of each country's immune humans back to
			// susceptible. For example, 0.2 applied to 1,000,000 immune moves 200,000.
			for (int i = 0; i < World.instance.countries.Count; i++)
			{
				var country = World.instance.countries[i];
				country.TransferPopulation((country.healthyPopulationImmune * diseaseData.changeToHumanImmunity), 
				                           Country.EPopulationType.HEALTHY_IMMUNE, 
				                           this, 
				                           Country.EPopulationType.HEALTHY_SUSCEPTIBLE);
			}
		}
		// Cleared every turn, so a set value is applied only once.
		diseaseData.changeToHumanImmunity = 0f;
		
		// Log labs that haven't been destroyed and current labs
		int totalLabs = diseaseData.apeTotalDestroyedLabs + diseaseData.apeTotalLabs;
		
		// Lab Spawns
		diseaseData.labDayCounter += 1;
		// The counter grows only while labs are under the cap. For example, globalPriority 20,
		// dead 0.2, public order 0.8 and 1 of 3 labs give 4 × 1.0 × 1.2 × 1.7 = 8.16, which
		// truncates to 8.
		if (diseaseData.genSysWorking > 1 && diseaseData.apeTotalLabs <= diseaseData.apeMaxLabs) 
		{
			diseaseData.labCounter += (int)((diseaseData.globalPriority / 5f) 
				* (1.2f - diseaseData.globalDeadPercent) 
				* Math.Max(0.1f, diseaseData.publicOrderAverage * 1.5f)
				* (2.2f - 2f * ((float)diseaseData.apeTotalLabs / (((float)diseaseData.apeMaxLabs) + 1.0f))));
		}		
		// A lab spawns only when the counter passes the threshold and more than 29 + IntRand(0, 5)
		// - difficultyVariable days have passed since the last spawn.
		if (diseaseData.labCounter > diseaseData.labSpawnThreshold && diseaseData.labDayCounter > 29 + ModelUtils.IntRand(0, 5) - diseaseData.difficultyVariable) 
		{
			Country c = GetSuitableApeLabCountry();
			if(c != null)
			{
				
				// The new lab starts inactive. totalLabs is raised by hand because apeTotalLabs is
				// recounted only in the next GameUpdate.
				c.ChangeApeLabStateF(EApeLabState.APE_LAB_INACTIVE, false);
				totalLabs ++;

				// The next threshold is the larger of 70 - 3 × difficultyVariable and 15 × roll ×
				// totalLabs². With difficultyVariable 2, 3 labs and a roll of 1.0, that is max(64,
				// 135) = 135.
				diseaseData.labSpawnThreshold = (int)Math.Max(
					(70f - (diseaseData.difficultyVariable * 3)), 
					15f * ModelUtils.FloatRand(0.7f, 1.2f) * totalLabs * totalLabs);
				// Both counters restart only when a lab is actually placed. If no suitable country
				// is found, the spawn is tried again on later turns.
				diseaseData.labCounter = 0;
				diseaseData.labDayCounter = 0;
			}			
		}		
	}

	
	/// <summary>
	/// Rewards are granted, and logged with ReplayData.AddEvent, only when no replay is active. The
	/// per-type counters and flags are reset either way, apart from the castle case, which always
	/// decrements its count.
	/// </summary>
	public override void OnBonusIconClicked(BonusIcon bonusIcon)
	{
		switch (bonusIcon.type)
		{
			case BonusIcon.EBonusIconType.CURE:
			{
				// Cure bubbles reset their untouched count whether or not a replay is running.
				diseaseData.numCureBubblesWithoutTouch = 0;

				if (!CGameManager.game.IsReplayActive)
				{
					// If blue bubble, give evo points
					if (diseaseData.blueBubbleBonusDNA)
					{
						// Blue-bubble bonus points come from IntRand(2, 5) and are recorded as an
						// evo points replay event.
						int points = ModelUtils.IntRand(2, 5);
						evoPoints += points;
						CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, World.instance.DiseaseTurn, World.instance.eventTurn, this, points);
					}

					World.instance.AddAchievement(EAchievement.A_BottleSmasher);
				}
			}
				break;
			case BonusIcon.EBonusIconType.INFECT:
			{
				if (!CGameManager.game.IsReplayActive)
				{
					// Add new evo points
					float mul = 1.0f;
					// For example, severity 20 gives ln 20 ≈ 3.0; with a roll of 0.6 that is 1.8 +
					// 1 = 2.8, which Mathf.Round makes 3. A severity of 0 or below skips the log
					// and gives 1.
					float newPoints = Mathf.Round(ModelUtils.FloatRand(0.4f, 1f) * ((globalSeverity > 0 ? Mathf.Log(globalSeverity) : 0f) * mul) + mul);
					float minPoints = Mathf.Max(mul, newPoints);

					// A positive redBubbleMult adds a point when IntRand(0, 12) is below it. A
					// negative one removes a point when IntRand(0, 11) is below its magnitude.
					if ((redBubbleMult > 0) && (ModelUtils.IntRand(0, 12) < redBubbleMult))
						minPoints += 1f;
					else if ((redBubbleMult < 0) && (ModelUtils.IntRand(0, 11) < (-redBubbleMult)))
						minPoints -= 1f;
					// At least 1 point is always awarded, even after a negative red modifier.
					int evoInt = (int)(Mathf.Max(minPoints, 1f));
					evoPoints += evoInt;
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, World.instance.DiseaseTurn, World.instance.eventTurn, this, evoInt);
				}
				
				diseaseData.numInfectBubblesWithoutTouch = 0;
			}
				break;
			case BonusIcon.EBonusIconType.DNA:
			{
				// Clearing this lets either update path spawn the next DNA bubble.
				diseaseData.dnaBubbleShowing = false;

				if (!CGameManager.game.IsReplayActive)
				{
					// Add new evo points
					int newPoints = ModelUtils.IntRand(1, 3);

					// PARASITE CUSTOM BONUS
					if (diseaseType == EDiseaseType.PARASITE)
						newPoints *= 2;

					// Parasite doubles the roll before the orange modifier, so a 2 becomes 4, and
					// an orange bonus makes it 5. The result is floored at 1.
					if ((orangeBubbleMult > 0) && (ModelUtils.IntRand(0, 7) < orangeBubbleMult))
						++newPoints;
					else if ((orangeBubbleMult < 0) && (ModelUtils.IntRand(0, 7) < (orangeBubbleMult * -1)))
						--newPoints;
					newPoints = Mathf.Max(newPoints, 1);
					evoPoints += newPoints;
					// dnaPointsGained also feeds the Parasite cap of 200 on DNA bubble spawning.
					dnaPointsGained += newPoints;
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, World.instance.DiseaseTurn, World.instance.eventTurn, this, newPoints);
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, World.instance.DiseaseTurn, World.instance.eventTurn, this, newPoints);
				}
				
				// Clicking removes the extra spawn chance that built up over turns without
				// evoPoints changes.
				diseaseData.evoBoost = 0;
				diseaseData.numDNABubblesWithoutTouch = 0;
			}
				break;
			
			case BonusIcon.EBonusIconType.NEURAX:
			{
				// A Neurax click adds 2 to the hidden status and resets the worm untouched count.
				diseaseData.wormBubbleHiddenStatus += 2;
				diseaseData.numWormBubblesWithoutTouch = 0;
				break;
			}
			
			case BonusIcon.EBonusIconType.CASTLE:
			{
				if (!CGameManager.game.IsReplayActive)
				{
					var localDisease = GetLocalDisease(bonusIcon.country);
					localDisease.ClickCastleBubble(bonusIcon);
				}
				// The castle count is decremented rather than zeroed, even during a replay.
				diseaseData.numCastleBubblesWithoutTouch -= 1;
			}
				break;
			
			case BonusIcon.EBonusIconType.DEATH:
			{
				if (!CGameManager.game.IsReplayActive)
				{
					// Evo points
					int newPoints = ModelUtils.IntRand(1, 3);

					// Death bubbles give IntRand(1, 3) points with no modifier and also count
					// towards dnaPointsGained.
					evoPoints += newPoints;
					dnaPointsGained += newPoints;
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, World.instance.DiseaseTurn, World.instance.eventTurn, this, newPoints);
					CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, World.instance.DiseaseTurn, World.instance.eventTurn, this, newPoints);
				}
			}
				break;

			case BonusIcon.EBonusIconType.APE_COLONY:
			{
				// Ape colony clicks have no replay check and always run the local handler.
				var localDisease = GetLocalDisease(bonusIcon.country);
				localDisease.ClickApeColonyBubble(bonusIcon);
			}
				break;
				
			default:
				// Any other icon type only logs its type name.
				Debug.Log("BONUS ICON CLICKED BUT NO IDEA WHAT TO DO: " + bonusIcon.type);
				break;
		}
	}
	
	public override LocalDisease CreateLocalDisease(Country country)
	{
		// Creates and links the per-country disease, registering it with the country, with the
		// localDiseases list, and in the countryData map.
		LocalDisease localDisease = new SPLocalDisease();
		localDisease.disease = this;
		localDisease.country = country;
		localDisease.diseaseID = id;
		localDisease.countryNumber = country.countryNumber;
		country.AddLocalDisease(localDisease);

		localDiseases.Add(localDisease);
		countryData[country] = localDisease;

        // populationImmunity
        if (diseaseType == EDiseaseType.SIMIAN_FLU)
        {
            // Take the per-turn immunity value and apply it as an estimate for how many humans are immune
            // to simian infections.  This is an instant snapshot, as a healthy human separated by land can
            // still be infected by a simian flu plane.
            country.healthyPopulationImmune = (long)(country.originalPopulation * diseaseData.populationImmunity * ModelUtils.FloatRand(0.75f, 1.25f));
            // For example, 10,000,000 people with populationImmunity 0.1 and a roll of 1.0 give
            // 1,000,000 immune and 9,000,000 susceptible.
            country.healthyPopulationSusceptible = country.originalPopulation - country.healthyPopulationImmune;
            localDisease.apeHealthyPopulation = country.apeOriginalPopulation;
        }
		
		return localDisease;
	}


	
	
	public override int GetScore(bool won, bool scenario)
	{
		// For example, severity 10, 20 unspent points and 60 spent give 10 × (40 + 60) = 1000.
		var svrty = diseaseData.globalSeverity * ((diseaseData.evoPoints * 2) + diseaseData.evoPointsSpent);
		float diffMod = 1.0f;
		// Difficulty 1, 2 and 3 map to 4, 8 and 12. Any other value, including 0, keeps 1.
		if (diseaseData.difficulty == 2) { diffMod = 8.0f; }
		else if (diseaseData.difficulty == 1) { diffMod = 4.0f; }
		else if (diseaseData.difficulty == 3) { diffMod = 12.0f; }
		
		float curePercent = 0;
		// A zero requirement skips the division and leaves curePercent at 0.
		if (diseaseData.cureRequirements > 0)
			curePercent = diseaseData.globalCureResearch / diseaseData.cureRequirements;
		// Converted to 0 to 100 and clamped, so research beyond the requirement still counts as
		// 100.
		float cureMod = Mathf.Clamp((curePercent) * 100, 0, 100);

		// Corrections due to custom win conditions
		float diseaseTypeDiff = 1.0f;
		switch (diseaseType)
		{
			case EDiseaseType.NECROA:
				// Necroa divides the cure penalty by 5 and raises difficulty 2 and above to a
				// multiplier of 10.
				cureMod /= 5.0f;
				diseaseTypeDiff = 1.4f;
				if (diseaseData.difficulty >= 2)
					diffMod = 10.0f;
				break;
			
			case EDiseaseType.VIRUS:
			case EDiseaseType.FUNGUS:
			case EDiseaseType.PARASITE:
			case EDiseaseType.PRION:
			case EDiseaseType.NANO_VIRUS:
			case EDiseaseType.BIO_WEAPON:
				diseaseTypeDiff = 0.9f;
				break;
			
			case EDiseaseType.NEURAX:
				diseaseTypeDiff = 1.1f;
				break;
		}

		// The turn factor is floor(ln(turnNumber)). At turn 100 it is 4; below turn 3 it is 0, raised
		// to 1 to keep the divisor above zero.
		var turnMod = Mathf.Max(1, Mathf.FloorToInt(Mathf.Log(diseaseData.turnNumber)));

		// For example, svrty 1000, diffMod 8, a Virus factor of 0.9, cureMod 50 and turn 100 give
		// 7200 / (25 × 4) = 72. Adding 80 for 80% dead gives 152.
		var score = ((int) (Mathf.Max(0, svrty * diffMod * diseaseTypeDiff / ((Mathf.Max(cureMod, 1f)/2) * turnMod)) + (diseaseData.globalDeadPercent * 100)));

		if (diseaseType == EDiseaseType.SIMIAN_FLU)
		{
			// Simian scales the score by 1.1 plus the infected ape share minus half the dead
			// share. With 40% infected and 20% dead that is 1.1 + 0.4 - 0.1 = 1.4.
			var infectedMod = 1.0f * (diseaseData.apeTotalInfected / (float) diseaseData.apeTotalPopulation);
			var deadMod = 1.0f * (diseaseData.apeTotalDead / (float) diseaseData.apeTotalPopulation / 2.0f);
			
			score = (int) (score * (1.1f + infectedMod - deadMod));
		}

		if (!won)
		{
			// A loss compresses the score logarithmically, so 152 becomes floor(ln 152 × 10) = 50.
			// A win multiplies it by 10 instead, giving 1520.
			score = Mathf.FloorToInt(Mathf.Max(0, Mathf.Log(score) * 10));
		}
		else
		{
			score *= 10;
		}
		if (scenario)
		{
			if (won)
			{
				// A won scenario replaces the score entirely. For example, turn 200 with 30% cure
				// research gives 10,000,000 / 100 × (0.7 / 3 + 1) ≈ 123,333 before the world
				// multiplier. A lost scenario always scores 0.
				score = Mathf.FloorToInt(Mathf.Max(0, (10000000/((diseaseData.turnNumber/2f))) * (((1f - curePercent)/3f)+1f) * World.instance.scenarioScoreMultiplier)); 
			} else {
				score = 0;
			}
		}
		return score;
	}



	public override int GetEvolveCost(Technology technology)
	{
		// Each tech grid adds its own extra cost. A tech outside the three grids gets no offset.
		var offset = 0;
		if (technology.gridType == Technology.ETechType.transmission)
          offset = transmissionExtraCost;
		else if (technology.gridType == Technology.ETechType.symptom)
			offset = symptomExtraCost;
		else if (technology.gridType == Technology.ETechType.ability)
			offset = abilityExtraCost;

        var cost = -technology.cost + offset;
        
		// The cost is negated and passed to the native genetic drift calculation, which returns
		// the final value.
		return SPDiseaseExternal.GetGeneticDriftCost(diseaseData, cost);
	}

	public override int GetDeEvolveCost(Technology technology)
	{
		// Starts from the per-grid devolve cost. A tech outside the three grids starts from 0.
		var offset = 0;
		if (technology.gridType == Technology.ETechType.transmission)
			offset = transmissionDevolveCost;
		else if (technology.gridType == Technology.ETechType.symptom)
			offset = symptomDevolveCost;
		else if (technology.gridType == Technology.ETechType.ability)
			offset = abilityDevolveCost;
		
		// With a positive multiplier, the offset is first made non-negative and then scaled down
		// to a whole number. For example, -4 with multiplier 1.5 becomes 4 and then 6.
		if (technology.devolveCostMultipler > 0)
		{
			if (offset < 0)
				offset = -offset;
			offset = Mathf.FloorToInt(offset * technology.devolveCostMultipler);
		}
		
		// Gets the evolve cost through GetEvolveCost, which also runs the native drift
		// calculation.
		int techEvolveCost = GetEvolveCost(technology);

		// The result is never below the negative of the evolve cost. For example, an offset of -15
		// against an evolve cost of 10 becomes -10.
		if (offset < -techEvolveCost)
			offset = -techEvolveCost;

		return offset;
	}

	public override bool CheckEvo()
	{
		// Delegates to the native check and logs the result before returning it.
		var toReturn = SPDiseaseExternal.CheckEvo(diseaseData);
		Debug.Log("INFO: Check Evo: " + toReturn);
		return toReturn;
	}

	public override bool CheckTurn()
	{
		// Delegates to the native turn check and logs the result before returning it.
		var toReturn = SPDiseaseExternal.CheckTurn(diseaseData);
		Debug.Log("INFO: Check Turn: " + toReturn);
		return toReturn;
	}

    #region Tutorial
    /// <summary>
    /// These ITutorial callbacks are empty. Registering in Initialise has no further effect through
    /// them.
    /// </summary>
    public void OnTutorialBegin(BravoVel.Tutorial.Module withModule)
	{
	}

    public void OnTutorialComplete(BravoVel.Tutorial.Module completedModule)
    {

    }

    public void OnTutorialSkip(BravoVel.Tutorial.Module skippedModule)
    {

    }

    public void OnTutorialModeExit(BravoVel.Tutorial.Module currentModule)
    {

    }

	public void OnTutorialSuspend(BravoVel.Tutorial.Module currentModule)
	{
	}

	public void OnTutorialResume(BravoVel.Tutorial.Module currentModule)
	{
	}
    #endregion
	
    
////////////////////
/////// VAMPIRE
   public void GameUpdate_Vampire()
	{
		// Vampire counterpart of GameUpdate, called from it. It handles lair drone attacks, DNA
		// bubbles during V-day, vampire lab spawning and the _Vampire native steps. It then
		// advances V-day, fort spawning and shadow-day phases, audits forts and their rewards,
		// launches fort planes, updates averages and events, and finally removes dead vampires.
		var W = World.instance;

		diseaseData.mutatedThisTurn = false;


		// Drone attacks need droneAttackFlag, an expired timer, and recentEventCounter of at least
		// 5. The timer is decremented on every flagged turn, even when the other checks fail.
		if (droneAttackFlag > 0)
		{
			// But, we need to have achieved something
			if (lairDroneAttackTimer-- <= 0 && recentEventCounter >= 5 && totalZombie >= 0)
			{
				// A one-pass random pick of a castle country; ii counts the castles seen so far.
				LocalDisease lairC = null;
				int ii = 1;
				for (int i = 0; i < W.countries.Count; i++)
				{
					var ld = GetLocalDisease(W.countries[i]);
					
					if (ld.HasCastle)
					{
						// Keeps the ii-th castle with probability 1/ii, so every castle country is
						// equally likely. With 3 castles, the first survives with 1 × 1/2 × 2/3 =
						// 1/3.
						if (ModelUtils.FloatRand(0.0f, 1.0f) < (1f/ii) || (lairC == null))
							lairC = ld;
						ii++;
					}
				}

				if (lairC != null)
				{
					Country nearestFort = null;
					float nearestFortDistance = -1f;
					// Finds the alive fort nearest to the chosen lair by straight-line distance
					// between their positions.
					for (int i = 0; i < W.countries.Count; i++)
					{
						if (W.countries[i].fortState == EFortState.FORT_ALIVE)
						{
							var dist = Vector3.Distance(W.countries[i].fortPosition.Value, lairC.castlePosition.Value);
							if (nearestFort == null || dist < nearestFortDistance)
							{
								nearestFort = W.countries[i];
								nearestFortDistance = dist;
							}
						}
					}

					if (nearestFort != null)
					{
						// Distance is scaled by 10/142 and turned into a bonus clamped to 0..15;
						// any scaled distance under 212.5 gives the full 15. At difficulty 2 the
						// damage is therefore 33 plus IntRand(0, 3), times 1.25 with the lair
						// defense upgrade.
						nearestFortDistance *= (10.0f/142.0f);
						var difficultyMul = Mathf.Clamp(100 - nearestFortDistance/2.5f, 0, 15);
						var dmg = 20 - difficulty + difficultyMul + ModelUtils.IntRand(0, 3);

						if (vampLairDefenseBonus > 0)
							dmg *= 1.25f;

						var v = Vehicle.Create();
						v.type = Vehicle.EVehicleType.TargetingDrone;
						v.subType = Vehicle.EVehicleSubType.TargetingDrone_Linear;
						v.actingDisease = this;
						v.SetTargetingPath(nearestFort, lairC.country, nearestFort.fortPosition.Value, lairC.castlePosition.Value, 30, dmg);
						
						// punish direct
						nearestFort.localHCombatStrength -= 0.1f;
						
						// Each attack also lowers the source fort's local human combat strength by
						// 0.1.
						W.AddVehicle(v);
					}
				}

				// For example, activity 50, difficultyVariable 2 and 2 destroyed forts with
				// modifier 1 give 138 + IntRand(0, 20) + 6 turns. The 15-turn floor applies only
				// to the first term.
				lairDroneAttackTimer = (int)(Mathf.Max(15, 190 - (vampireActivity + difficultyVariable)) + ModelUtils.IntRand(0, 20) + fortDestroyedNumber * 3 * fortDifficultyModifier);
			}
		}
		
		// Tracks turns without evoPoints changes in the same way as GameUpdate.
		if (diseaseData.evoPointsPrevTurn == evoPoints)
			diseaseData.numTurnsWithoutEvoChange += 1;
		diseaseData.evoPointsPrevTurn = evoPoints;

		if (diseaseData.numTurnsWithoutEvoChange >= 3)
		{
			diseaseData.numTurnsWithoutEvoChange = 0;
			diseaseData.evoBoost += 1;
		}

		// Pop a new bubble
		if ((infectedCountries.Count > 0) && (W.DiseaseTurn > 10) && (diseaseData.numTurnsWithoutEvoChange > 0) && !diseaseData.dnaBubbleShowing && vday)
		{
			// Vampire DNA bubbles spawn only while V-day is active, using the same threshold
			// formula as the non-parasite case in GameUpdate.
			bool newBubble = false;
			
			var rand = ModelUtils.IntRand(1,100);
			newBubble = rand < 10 - diseaseData.numDNABubbles + diseaseData.evoBoost + (diseaseData.cureCompletePercent * 10);
	
			if (newBubble)
			{
				diseaseData.numDNABubbles += 1;
				diseaseData.numDNABubblesWithoutTouch += 1;
				diseaseData.dnaBubbleShowing = true;
				W.AddBonusIcon(new BonusIcon(this, infectedCountries[ModelUtils.IntRand(0, infectedCountries.Count - 1)], BonusIcon.EBonusIconType.DNA));
				// tutorial
				if (CGameManager.gameType == GameType.Tutorial && TutorialSystem.IsModuleComplete("4B")) 
					TutorialSystem.CheckModule(() => true, "5A", false);
			}
		}

		// The main vampire native update runs after the drone and bubble steps and before lab
		// spawning.
		SPDiseaseExternal.DiseaseUpdate_Vampire(diseaseData);


		// The lab count includes destroyed labs, so every lab ever spawned uses up part of
		// maxVampLabs.
		var labLast = vampLabsCurrent + vampLabsDestroyed;
		if (recentEventCounter > 6 && labLast < maxVampLabs && vampLabWorking > 0)
		{
			if (--vampireLabLastspawn <= ModelUtils.IntRand(0, (5 + Mathf.FloorToInt(globalPriority / 4))))
			{
				var c = GetSuitableVampireResearchLabCountry();
				if (c != null)
				{
					Debug.Log("Vampire lab spawned in: " + c.id);
					// Vampire labs reuse the same inactive lab state change that SimianFluUpdate
					// uses for ape labs.
					c.ChangeApeLabStateF(EApeLabState.APE_LAB_INACTIVE, false);
				}
				// For example, 4 labs so far, a cap of 12, 1 destroyed and 3 current give 20 + 1 -
				// 16 + IntRand(0, 41). The reset is based on the count from before this spawn.
				vampireLabLastspawn = (int)(20 + vampLabsDestroyed + ((labLast - maxVampLabs) * 2) + ModelUtils.IntRand(0, 35 + vampLabsCurrent + vampLabsCurrent));
			}
		}
		
		var localTotalZombie = diseaseData.totalZombie;
		// The vampire totals are rebuilt after the zombie snapshot, as in GameUpdate, but with no
		// horde stash added.
		SPDiseaseExternal.DiseasePrepareTotals_Vampire(diseaseData);

		// Only the infected and lab lists are rebuilt. apeColonyCountries keeps its contents, and
		// its count is still copied below.
		infectedCountries = new List<Country>();
		apeLabCountries = new List<Country>();
		
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			var country = World.instance.countries[i];
			var ld = GetLocalDisease(country);
			
			SPDiseaseExternal.DiseaseCountryUpdate_Vampire(diseaseData, ((SPCountry)country).mData, ((SPLocalDisease)ld).mData);

			if (ld.allInfected > 0)
				infectedCountries.Add(country);
			if (country.hasApeLab)
				apeLabCountries.Add(country);
			
		}
		diseaseData.infectedCountryCount = infectedCountries.Count;
		diseaseData.uninfectedCountryCount = World.instance.countries.Count - diseaseData.infectedCountryCount;
		diseaseData.apeTotalLabs = apeLabCountries.Count + World.instance.trackedLabPlanes.Count;
		diseaseData.apeTotalColonies = apeColonyCountries.Count;


		// Updates the streak of turns without a zombie rise from the bare vampire totals.
		if (localTotalZombie >= diseaseData.totalZombie) 
			diseaseData.zombieDecreaseTurnCount += 1;
		else
			diseaseData.zombieDecreaseTurnCount = 0;

		SPDiseaseExternal.DiseasePostCountryUpdate_Vampire(diseaseData, World.instance.countries.Count, World.instance.totalPopulation);

		// Local updates, government action checks and the zombification sum follow the same order
		// as in GameUpdate.
		diseaseData.hiZombifiedPopulation = 0;
		for (int i = 0; i < World.instance.countries.Count; i++)
		{
			var country = World.instance.countries[i];
			var ld = GetLocalDisease(country);
			ld.GameUpdate();
			W.CheckGovernmentActions(country);
			diseaseData.hiZombifiedPopulation += ld.H2Z + ld.I2Z + ld.D2Z;
		}

		
		SPDiseaseExternal.DiseasePostLocalUpdate_Vampire(diseaseData, World.instance.totalPopulation);
		

		


		// V-day ends only once its length has passed and vdayDone is already set. The fort day
		// then lands 30 to 50 turns ahead, minus 3 per difficulty level. For example, counter 20,
		// roll 40 and difficulty 2 give 54.
		if (vday)
		{
			if (++vdayCounter > vdayLength && vdayDone)
			{
				vday = false;
				vcomAlert = 1f;
				fortSelectionDay = vdayCounter + ModelUtils.IntRand(30, 50) - (difficulty * 3);
			}
		}
		else if (vcomAlert > 0)
		{
			// The >= test means that once the day is reached, forts spawn on the first later turn
			// that also has forts pending and recentEventCounter above 6.
			if (vdayCounter++ >= fortSelectionDay && numberOfFortsToSpawn > 0 && recentEventCounter > 6)
			{
				// The float count is truncated, so 2.7 pending forts spawns 2.
				var fortSpawns = (int) numberOfFortsToSpawn;
				Debug.LogWarning("VCOM SPAWNING FORTS! " + fortSpawns);

				var validCountries = new List<Country>();
				var validCountriesWeight = new List<float>();
				float totalWeight = 0f;

				for (int i = 0; i < World.instance.countries.Count; i++)
				{
					var c = World.instance.countries[i];

					if (c.fortState != EFortState.FORT_NONE)
						continue;
					// After the shadow day, only healthy people count towards a country's
					// viability; before it, infected people count as well.
					if ((shadowDayDone ? c.healthyPercent : (c.healthyPercent + c.infectedPercent)) <= 0.001f)
						continue;
					
					var ld = GetLocalDisease(c);
					
					// The base weight falls with lab state: a state value of 0 gives 25 - 1 = 24.
					// For example, 50% healthy then gives 12, 10% dead gives 10.8, and the last
					// factor brings it to about 4.59.
					var aLevel = (int) c.apeLabStatus + 1;
					var aLevelMax = 5;
					var weight = (Mathf.Pow(aLevelMax, 2) - Mathf.Pow(aLevel, 2));

					weight *= Mathf.Max((c.healthyPercent * 1.0f), 0.02f);
					
					weight *= (1.0f - ld.deadPercent);
					
					if (ld.zombiePopulation > 0)
						weight *= 0.01f;
					
					if (c.healthyPercent < 0.01f)
						weight *= 0.04f;
					
					if (c.poverty)
						weight *= 0.5f;

					if (ld.HasCastle)
						weight *= 0.10f;
					
					// Every weight is scaled by the same factor, so the relative chances of the
					// weighted pick are unchanged.
					weight *= 0.42526346f;
					
					validCountries.Add(c);
					validCountriesWeight.Add(weight);
					totalWeight += weight;
				}

				Debug.LogWarning("VCOM SPAWNING FORTS! " + fortSpawns + " suitable: " + validCountries.Count);
			
				while (fortSpawns-- > 0)
				{
					if (validCountries.Count > 0)
					{
						// The roll is walked down the weights. For example, weights 2, 5 and 3
						// with a roll of 6.5 go 4.5 and then -0.5, which stops at index 1.
						var randWeight = ModelUtils.FloatRand(0.0f, totalWeight);
						
						int index = -1;
						while (randWeight > 0 && index < validCountriesWeight.Count-1)
						{
							randWeight -= validCountriesWeight[++index];
						}

						// A roll of exactly 0 never enters the loop and leaves -1, so the first
						// country is used.
						if (index < 0)
							index = 0;

						var c = validCountries[index];
						
						validCountries.RemoveAt(index);
						// The weight is subtracted before RemoveAt, while the index still points
						// at the chosen country.
						totalWeight -= validCountriesWeight[index];
						validCountriesWeight.RemoveAt(index);
						
						// Manage lab kill!
						if (c.apeLabStatus == EApeLabState.APE_LAB_ACTIVE || c.apeLabStatus == EApeLabState.APE_LAB_INACTIVE)
							c.ChangeApeLabState = EApeLabState.APE_LAB_NONE;
						
						c.fortState = EFortState.FORT_ALIVE;
						var ld = GetLocalDisease(c);
						// Fort health is 75 at difficulty 0, 90 at difficulty 1, and 100
						// otherwise, and each fort starts full.
						ld.fortHealthMax = 100;
						if (difficulty < 1) ld.fortHealthMax *= 0.75f;
						else if (difficulty < 2) ld.fortHealthMax *= 0.9f;
						ld.fortHealth = ld.fortHealthMax;
						diseaseData.numberOfFortsCreated++;
						W.AddFort(c);

						Debug.Log("Fort country selected: " + c.name);

						// Neighbours still in the candidate list have their weight halved, which
						// makes adjacent forts less likely.
						foreach (var nc in c.neighbours)
						{
							var k = validCountries.IndexOf(nc);
							if (k >= 0)
								validCountriesWeight[k] *= 0.5f;
						}
					}
				}

				// Spawning starts the mini-fort countdown and clears the pending count, so this
				// block runs once per batch.
				diseaseData.daysUntilMinifortPlaneSpawn = ModelUtils.IntRand(12, 30);
				diseaseData.numberOfFortsToSpawn = 0;
			}
		}
		

		// Clean up shadow day
		if (shadowDay)
		{
			// Once the shadow day has passed its length it ends, and shadowDayDone changes the
			// fort viability rule above.
			if (++shadowDayCounter > shadowDayLength)
			{
				shadowDay = false;
				shadowDayDone = true;
			}
		}
		
		// Added every vampire turn: 0.008 plus 0.007 per difficulty level.
		fortDamageBonus += 0.008f + (((float) difficulty) * 0.007f);
		
		// Vampire activity per turn bonus, gets progressively more difficult the more countries you're
		// infecting (remove the need to wait on the cure)
		if (infectedCountries.Count > 42 - difficulty && vcomAlert < 1)
			diseaseData.globalVampireActivityBonus += 0.1f;
		
		// The two thresholds stack. At difficulty 2, 47 or more infected countries add 0.5 per
		// turn and 41 to 46 add only 0.1. Both stop once vcomAlert reaches 1.
		if (infectedCountries.Count > 48 - difficulty && vcomAlert < 1)
			diseaseData.globalVampireActivityBonus += 0.4f;
		
		// The alive count is reset only when forts exist; otherwise it keeps its last value.
		diseaseData.globalBattleVictoryCount = 0;
		if (W.fortCountries.Count > 0)
		{
			diseaseData.numAliveForts = 0;
			
			// Count battle victories and flags destroyed ones
			for (int i = 0; i < W.fortCountries.Count; i++)
			{
				var c = W.fortCountries[i];
				var destroyedAlready = false;
				var ld = GetLocalDisease(c);
				
				// Death check
				if (c.fortState == EFortState.FORT_ALIVE && ld.fortHealth <= 0)
				{
					// Clearing consumeFlag and zeroing health here keeps a fallen fort from acting
					// as alive on later turns.
					c.fortState = EFortState.FORT_DESTROYED;
					c.fortWasDestroyed = true;
					ld.consumeFlag = 0;
					ld.fortHealth = 0;
					// Massage data
					diseaseData.fortDamageBonus += 1.5f + difficulty + ((difficulty > 1) ? fortDestroyedNumber : 0);
					if (difficulty > 2)
						diseaseData.fortDamageBonus += (totalZombie-1);
					diseaseData.fortDestroyedNumber++;
					
					ld.localVampireActivity += 50f;
					
					// For example, a roll of 4 at difficulty 2 gives 5 points, while at difficulty
					// 0 the same roll gives 7 + 4 = 11.
					var basic = ModelUtils.IntRand(3, 6) + 3 - difficulty;
					if (difficulty < 1)
						basic += 4;
					if (diseaseData.vampLabFortDnaBonus > 0)
						basic += ModelUtils.IntRand(1, 2);
					
					evoPoints += basic;
					
					// Destroying a fort cuts cure research: by 30% at difficulty 0, 25% at 1, 17%
					// at 2 and 16% above that.
					if (difficulty < 1)
						globalCureResearch *= 0.7f;
					else if (difficulty < 2)
						globalCureResearch *= 0.75f;
					else if (difficulty < 3)
						globalCureResearch *= 0.83f;
					else
						globalCureResearch *= 0.84f;


					destroyedAlready = true;
					
					// fortDestroyedNumber has already been incremented. On the fourth destruction
					// the escapee count is therefore IntRand(3, max(5, 5)).
					SpawnFortEscapePlanes(c, ModelUtils.IntRand(3, Mathf.Max(5, 9 - fortDestroyedNumber)));
				}
				else if (c.fortState == EFortState.FORT_ALIVE)
				{
					// Safe check for whether or not we should punish the vampires for the vday bug
					if (((shadowDay || shadowDayDone) && ((c.healthyPercent < 0.0001f && ModelUtils.IntRand(0, 20) < 1) || (c.healthyPopulation <= 0))) || ((c.healthyPercent + ld.infectedPercent < 0.0001f && ModelUtils.IntRand(0, 20) < 1) || (c.healthyPopulation + ld.infectedPopulation <= 0)))
					{
						// A fort whose population is gone falls without combat. Once the shadow
						// phase has begun, a very low healthy share or no healthy people also
						// counts. A small IntRand(0, 20) roll of 0 is needed when the share is
						// tiny but not zero.
						c.fortState = EFortState.FORT_DESTROYED;
						c.fortWasDestroyed = true;
						ld.fortHealth = 0;
						ld.consumeFlag = 0;
						// Massage data
						diseaseData.fortDamageBonus += 1+diseaseData.difficultyVariable*0.5f;
						diseaseData.fortDestroyedNumber++;
						diseaseData.globalCureResearch *= 0.88f;
						
						var bonus = ModelUtils.IntRand(2, 4) + 3 - difficulty;
						if (difficulty < 1)
							bonus += 4;
						if (diseaseData.vampLabFortDnaBonus > 0)
							bonus += ModelUtils.IntRand(1, 2);

						evoPoints += bonus;
						
						SpawnFortEscapePlanes(c, ModelUtils.IntRand(2, 3));
						
						destroyedAlready = true;
						
					}
				}
				
				// The achievement is awarded when any vampire in the fallen fort's country is
				// below 5% of its maximum health.
				if (destroyedAlready && isVampire)
				{
					// Achievements
					var vInside = GetVampires(c);
					for (int j = 0; j < vInside.Count; j++)
					{
						var v = vInside[j];
						if ((v.vampireHealth/v.vampireHealthMax) < 0.05f)
							W.AddAchievement(EAchievement.A_luckofthedevil);
					}
					
					for (int j = 0; j < World.instance.countries.Count; j++)
					{
						var c2 = World.instance.countries[j];
						if (c2.fortState == EFortState.FORT_ALIVE)
						{
							var ld2 = GetLocalDisease(c2);
							// Every surviving fort gains maximum health while keeping its health
							// fraction. For example, at 50% of 100 with difficultyVariable 2 and
							// totalZombie 3, it becomes 59 of 118.
							float prior = ld2.fortHealth / ld2.fortHealthMax;

							ld2.fortHealthMax += (10 + diseaseData.difficultyVariable + (diseaseData.totalZombie*2));
							ld2.fortHealth = ld2.fortHealthMax * prior;

							// When at most one fort is left alive, it gets a second boost and
							// fortDamageBonus rises by 1 + difficultyVariable.
							if (numberOfFortsCreated - fortDestroyedNumber <= 1)
							{
								ld2.fortHealthMax += (10 + diseaseData.difficultyVariable*2 + (3*diseaseData.totalZombie));
								ld2.fortHealth = ld2.fortHealthMax * prior;

								fortDamageBonus += 1 + diseaseData.difficultyVariable;
							}
						}
					}
				}
				
				// Save general data
				if (c.fortState == EFortState.FORT_ALIVE)
				{
					// Only forts still alive after the checks add to the victory sum and the alive
					// count.
					diseaseData.globalBattleVictoryCount += c.battleVictoryCount;
					diseaseData.numAliveForts += 1;
				}
			}
			// The divisor uses every listed fort, including those that fell this turn.
			diseaseData.globalBattleVictoryCount /= (W.fortCountries.Count * diseaseData.fortDifficultyModifier);
		}
		
		// New fort
		W.UpdateDestroyedForts();
		// Vampire games need an average of 2 victories for a new fort, double Necroa's threshold,
		// and this is checked after UpdateDestroyedForts.
		if (W.fortCountries.Count > 0 && diseaseData.globalBattleVictoryCount >= 2f)
		{
			var options = new List<Country>();
			for (int i = 0; i < World.instance.countries.Count; i++)
			{
				var c = World.instance.countries[i];
				var ld = GetLocalDisease(c);
				
				// Candidates need no fort, over 50% healthy and no zombies. The tickets follow
				// GameUpdate's scheme, but with a low infected share in place of having no
				// zombies.
				if ((c.fortState == EFortState.FORT_NONE) && (c.healthyPercent > 0.5f) && (ld.zombiePopulation < 1))
				{
					options.Add(c);
					options.Add(c);
					if (c.hot)
						options.Add(c);
					if (c.wealthy)
					{
						options.Add(c);
						options.Add(c);
					}
					if (c.healthyPercent > 0.6f)
					{
						options.Add(c);
						options.Add(c);
					}
					if (c.infectedPercent < 0.2f)
					{
						options.Add(c);
						options.Add(c);
					}
				}
			}

			if (options.Count > 0)
			{
				var selectedC = options[ModelUtils.IntRand(0, options.Count - 1)];
				
				var bestCFort = 0f;
				Country bestC = null;
				
				// The source may be any listed fort not flagged as destroyed, chosen by the
				// highest victory count.
				for (int i = 0; i < World.instance.fortCountries.Count; i++)
				{
					var c = World.instance.fortCountries[i];
					if (c.fortWasDestroyed)
						continue;
					if (c.battleVictoryCount > bestCFort)
					{
						bestCFort = c.battleVictoryCount;
						bestC = c;
					}
				}

				if (bestC == null)
				{
					Debug.Log("Would spawn a fort plane but no source fort countries available.");
				}
				else
				{
					// Make sure the fort isn't immediately destroyed first turn
					bool inf = false;
					var ld = GetLocalDisease(selectedC);
					// The infected check uses the local disease's infected population rather than
					// the country total used in NecroaUpdate.
					if (ld.infectedPopulation > 300 && selectedC.healthyPopulation/ld.infectedPopulation < 0.4f)
						inf = ModelUtils.IntRand(0, 100) < 10;
					else if(selectedC.healthyPopulation < 1)
						inf = true;
					var infCount = ModelUtils.IntRand(10, 250);
					
					var vehicle = Vehicle.Create();
					vehicle.type = Vehicle.EVehicleType.Airplane;
					vehicle.subType = Vehicle.EVehicleSubType.Fort;
					if (inf)
						vehicle.AddInfected(this, infCount);
					vehicle.SetRoute(bestC, selectedC);
					vehicle.actingDisease = this;
					
					bestC.fortPlaneSpawned = true;

					World.instance.AddVehicle(vehicle);

					for (int i = 0; i < World.instance.countries.Count; i++)
						World.instance.countries[i].battleVictoryCount = 0f;
				}
			}
		}
		
		// Second fort spawn
		if (World.instance.fortCountries.Count > 1)
		{
			// The countdown is decremented only while more than one fort is listed, and it uses
			// the wrapped property.
			if (daysUntilMinifortPlaneSpawn-- == 0)
			{
				var options = new List<Country>();
				for (int i = 0; i < World.instance.fortCountries.Count; i++)
				{
					var c = World.instance.fortCountries[i];
					if (c.fortWasDestroyed)
						continue;
					options.Add(c);
				}
				
				if (options.Count < 2)
				{
					Debug.Log("Would spawn a fort mini plane but no source or target fort countries available.");
					// With fewer than two usable forts, the launch is retried in 10 turns.
					diseaseData.daysUntilMinifortPlaneSpawn = 10;
				}
				else
				{
					var start = options[ModelUtils.IntRand(0, options.Count - 1)];
					options.Remove(start);
					var end = options[ModelUtils.IntRand(0, options.Count - 1)];
					
					var vehicle = Vehicle.Create();
					vehicle.type = Vehicle.EVehicleType.Airplane;
					vehicle.subType = Vehicle.EVehicleSubType.MiniFort;
					vehicle.SetRoute(start, end);
					vehicle.actingDisease = this;
					
					World.instance.AddVehicle(vehicle);
				}
			}
		}
		
		long infectedThisTurnLongRunningAverageInt = diseaseData.infectedThisTurn;
		if (infectedThisTurnLongRunningAverageInt < 0)
			infectedThisTurnLongRunningAverageInt = 0;
		// The same clamped running averages as in GameUpdate.
		diseaseData.averageInfected = ((diseaseData.averageInfected * ((diseaseData.turnNumber) - 1)) + infectedThisTurnLongRunningAverageInt) / (diseaseData.turnNumber);

		long deadThisTurnLongRunningAverageInt = diseaseData.deadThisTurn;
		if (deadThisTurnLongRunningAverageInt < 0)
			deadThisTurnLongRunningAverageInt = 0;
		diseaseData.averageDead = ((diseaseData.averageDead * ((diseaseData.turnNumber) - 1)) + deadThisTurnLongRunningAverageInt) / (diseaseData.turnNumber);


		
        var localPlayerInfo = CNetworkManager.network.LocalPlayerInfo;
		if (this == localPlayerInfo.disease)
		{
			if (infectedThisTurn >= 0)
				accumulatedInfections += infectedThisTurn;
			else if (cureFlag)
				accumulatedCures += -infectedThisTurn;
			// Vampire games count positive zombie changes with no disease-type check.
			if (zombiesThisTurn > 0)
				accumulatedZombies += zombiesThisTurn;
		}
		
		// EVENTS!!
		// These need to be here and not in the library as we're not messing with time
		if (nukeRussia)
		{
			var russianPanel = CInterfaceManager.instance.GetCountryView("russia");
			// The nuke effects are the same as in GameUpdate and play at the end of the vampire
			// turn.
			russianPanel.NukeStrikeEffect(russianPanel.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeRussia = false;
		}
		if (nukeChina)
		{
			var chinaPanel = CInterfaceManager.instance.GetCountryView("china");
			chinaPanel.NukeStrikeEffect(chinaPanel.transform.position, this == CNetworkManager.network.LocalPlayerInfo.disease);
			nukeChina = false;
		}
		
		for (int i = 0; i < vampires.Count; i++)
		{
			if (vampires[i].vampireHealth <= 0)
			{
				KillVampire(vampires[i]);
				
				// Removing at i shifts the next vampire into slot i, so i is decremented to check
				// that slot again.
				vampires.Remove(vampires[i]);
				i--;
			}
		}
	}

	/// <summary>
	/// Records a dead vampire only when it has a current country: it is added to destroyedVampires
	/// and counted twice in that country's local disease. The caller removes it from vampires
	/// either way.
	/// </summary>
	private void KillVampire(Vampire v)
	{
		if (v.currentCountry != null)
		{
			World.instance.destroyedVampires.Add(v);
			var d = v.currentCountry.GetLocalDisease(this);
			d.vampireObituaryCount++;
            d.numberDeadVampires += 1;
		}
	}

	private void SpawnFortEscapePlanes(Country source, int numPlanes)
	{
		// Sends escapee planes from a fallen fort to other alive forts. When there is no other
		// alive fort, no plane is created.
		List<Country> targets = new List<Country>();
		List<Country> allowableForts = new List<Country>();
		
		for (int i = 0; i < World.instance.fortCountries.Count; i++)
		{
			var c = World.instance.fortCountries[i];
			if (c.fortState == EFortState.FORT_ALIVE && c != source)
			{
				allowableForts.Add(c);
			}
		}

		if (allowableForts.Count > 0)
		{
			var t = 0f;
			for (int i = 0; i < numPlanes; i++)
			{
				var fort = allowableForts[ModelUtils.IntRand(0, allowableForts.Count - 1)];

				var v = Vehicle.Create();
				v.type = Vehicle.EVehicleType.Airplane;
				v.subType = Vehicle.EVehicleSubType.FortEscapees;
				v.SetRoute(source, fort);
				v.actingDisease = this;
				World.instance.AddVehicle(v);

				// Delays grow by 0.5 per plane, plus 1 when a plane repeats the previous target.
				// For targets A, A and B the delays are 0, 1.5 and 2.0.
				if (targets.Count > 0 && fort == targets[targets.Count - 1])
					t += 1f;
				
				v.delay = t;
				targets.Add(fort);
				t += 0.5f;
			}
		}
	}

	// VAMPIRE SPECIFIC
	// Functions called by the natives in multiple places at once
	[GameEventFunction]
	public override void CreateInitialVampire(Country c)
	{
		// The initial vampire starts at the country's spawn position with 100 health.
		var v = Vampire.Create();
		v.currentCountry = c;
		v.currentPosition = c.initialSpawnPosition;

		v.vampireHealth = 100;
		// Extra haybox 10% for healh increase
		if (vampHealthIncrease > 0)
			v.vampireHealthMax *= 1.1f;
		// Maximum health is taken from the starting health, so the initial vampire begins at full
		// health.
		v.vampireHealthMax = v.vampireHealth;
		
		vampires.Add(v);
		Debug.Log ("ADDING A VAMPIRE ID: "+ v.id);
		
		// With the double-strain cheat, one person at the second nexus moves to the zombie group,
		// healthy first and infected if no healthy person is left. The second vampire copies both
		// health values.
		if (HasCheat(ECheatType.DOUBLE_STRAIN) && secondNexus != null)
		{
			// Kill population
			if (secondNexus.healthyPopulation >= 1)
				secondNexus.TransferPopulation(1, Country.EPopulationType.HEALTHY, this, Country.EPopulationType.ZOMBIE);
			else
			{
				var l = GetLocalDisease(secondNexus);
				if (l.infectedPopulation >= 1)
					secondNexus.TransferPopulation(1, Country.EPopulationType.INFECTED, this, Country.EPopulationType.ZOMBIE);
			}
			
			var v2 = Vampire.Create();
			v2.currentCountry = secondNexus;
			v2.currentPosition = secondNexus.initialSpawnPosition;
			v2.vampireHealth = v.vampireHealth;
			v2.vampireHealthMax = v.vampireHealthMax;
			vampires.Add(v2);
		}
		
		CSoundManager.instance.PlaySFX("vampire_created");
	}

	[GameEventFunction]
	public override void SetVampireNexus(Country c)
	{
		// The old nexus loses its back-reference before the new one is set.
		if (nexus != null)
			nexus.diseaseNexus = null;
				
		// Assigning through the nexus override also writes nexusCountryNumber for the native side.
		nexus = c;
		c.diseaseNexus = this;
		
		// Hot and cold nexus countries get 0.08 towards their own climate; any other country adds
		// 0.03 to both.
		if (c.hot) hot += 0.08f;
		else if (c.cold) cold += 0.08f;
		else { hot += 0.03f; cold += 0.03f; }
	}

	[GameEventFunction]
	public override void CreatePurityVampire(Country c)
	{
		// Converts the conversion pot into a new vampire. It spends the trigger, raises the next
		// trigger, devolves the purity tech, and moves one infected person into the zombie group.
		Debug.LogWarning("CREATING VAMPIRE!");

		// Remove the evolve now we found them

		purityEnabledFlag = 0;
		
		// Raises bonusPriority by 3 each time a vampire is created this way.
		bonusPriority += 3f;
		
		// After the shadow day only 80% of the trigger is spent. The pot is then clamped at 0.
		vampireConversionPot -= (long)(vampireConversionPotTrigger * (diseaseData.shadowDayDone ? 0.8f : 1f));
		if (vampireConversionPot < 0)
			vampireConversionPot = 0;
		vampireConversionPotTrigger = (long)(vampireConversionPotTrigger * 1.2f * ModelUtils.FloatRand(0.8f, 1.1f));
		
		// The purity tech is devolved here, and CanMutate prevents it from being gained back by
		// mutation.
		DeEvolveTech(GetTechnology("purity_of_the_chosen"), true);

		var v = Vampire.Create();
		v.currentCountry = c;
		v.currentPosition = null;
		// The new vampire starts at 60 health below difficulty 2 and at 40 otherwise, against a
		// maximum of 100, or 110 with the health upgrade.
		v.vampireHealth = difficulty < 2 ? 60 : 40;
		v.vampireHealthMax = 100;
		// Extra haybox 10% for healh increase
		if (vampHealthIncrease > 0)
			v.vampireHealthMax *= 1.1f;

		vampires.Add(v);

		var ld = c.GetLocalDisease(this);
		// The birth is recorded in the country's local disease.
		ld.vampireBirthCount += 1;

		c.TransferPopulation(1, Country.EPopulationType.INFECTED, this, Country.EPopulationType.ZOMBIE);

		CSoundManager.instance.PlaySFX("vampire_created");
	}

	[GameEventFunction]
	public override void ChooseVampireNarrativePath()
	{
		// The three candidate ids are listed in a fixed order, and that order decides the story
		// number.
		var optionsId = new List<string>();
		optionsId.Add("turkey");
		optionsId.Add("central_european_states");
		optionsId.Add("united_kingdom");

		var valid = new List<Country>();
		for (int i = 0; i < optionsId.Count; i++)
		{
			var c = World.instance.GetCountry(optionsId[i]);
			// Only candidate countries with no deaths yet are kept.
			if (c.deadPopulation < 1)
				valid.Add(c);
		}
		if (valid.Count > 0)
		{
			var c = valid[UnityEngine.Random.Range(0, valid.Count)];
			// The story number is 1 plus the country's position in the list, giving 1 to 3. If no
			// candidate is valid, the number stays as it was.
			vampireNarrativeStory = 1 + optionsId.IndexOf(c.id);
			// The chosen country's government severity is lowered by 3.
			c.govLocalSeverity -= 3f;
		}
	}

	[GameEventFunction]
	public override void CreateDraculaVampire(Country c)
	{
		// Creates a weak vampire with 10 health out of 100 in the given country.
		var ld = GetLocalDisease(c);
		var v = Vampire.Create();
		v.currentCountry = c;
		v.currentPosition = null;
		v.vampireHealth = 10;
		v.vampireHealthMax = 100;
		// Extra haybox 10% for healh increase
		if (vampHealthIncrease > 0)
			v.vampireHealthMax *= 1.1f;

		vampires.Add(v);

		// One infected person becomes a zombie, or a healthy person when no one is infected.
		if (ld.infectedPopulation > 0)
			c.TransferPopulation(1, Country.EPopulationType.INFECTED, this, Country.EPopulationType.ZOMBIE);
		else
			c.TransferPopulation(1, Country.EPopulationType.HEALTHY, this, Country.EPopulationType.ZOMBIE);

		CSoundManager.instance.PlaySFX("vampire_created");
	}

	[GameEventFunction]
	public override void TemplarNuke(Country c)
	{
		// The strike kills 0.1% to 5% of the healthy and of the infected, each only above 1000.
		// For example, 2,000,000 healthy with a roll of 0.01 lose 20,000.
		var ld = GetLocalDisease(c);

		if (c.healthyPopulation > 1000)
			c.TransferPopulation((double) (c.healthyPopulation * ModelUtils.FloatRand(0.001f, 0.05f)), Country.EPopulationType.HEALTHY, this, Country.EPopulationType.DEAD);

		if (ld.infectedPopulation > 1000)
			c.TransferPopulation((double) (ld.infectedPopulation * ModelUtils.FloatRand(0.001f, 0.05f)), Country.EPopulationType.INFECTED, this, Country.EPopulationType.DEAD);

		// When zombies are present, every vampire in the country keeps 20% to 70% of its health,
		// so 80 becomes between 16 and 56.
		if (ld.zombie > 0)
		{
			var v = GetVampires(c);
			for (int i = 0; i < v.Count; i++)
				v[i].vampireHealth = ModelUtils.FloatRand(0.2f, 0.7f) * v[i].vampireHealth;
		}
	}

	public override bool CanMutate (string tech)
	{
		// Vampires cannot gain these two techs by mutation; any other tech, and any tech for other
		// disease types, is allowed.
		if (diseaseType == EDiseaseType.VAMPIRE)
		{
			if ( (tech == "purity_of_the_chosen") || (tech == "shadow_slaves") )
				return false;
		}
		
		return true;
	}
}
