/*
 * Holds one disease's world-wide figures and tech state, and turns gene and tech data into changes
 * to those figures. The figures are virtual properties so a subclass can override where they are
 * stored, while turn logic, costs, scoring and local disease creation are abstract. Evolving runs
 * EvolveTech, then ApplyEvolveTech, then ApplyTechChanges with sign +1; devolving mirrors it with
 * sign -1, so devolving reverses the additions the same tech made. Per-country state lives in
 * countryData and localDiseases, which the totals, super cure and lab-country helpers walk. Random
 * choices go through RandomPicker with equal weights, and cheats are bits of cheatFlags indexed by
 * ECheatType.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global state of one disease. Subclasses store the figures (SPDisease, MPDisease and CoopDisease
/// keep them in the data handed to their native core) and supply the turn logic.
/// </summary>
public abstract class Disease
{
	/// <summary>
	/// The numbers matter: lab requirements name a type by its value (NEURAX 7, NECROA 8,
	/// SIMIAN_FLU 9, VAMPIRE 11). The editor lists every type but TUTORIAL.
	/// </summary>
	public enum EDiseaseType
	{
		BACTERIA = 0,
		VIRUS = 1,
		FUNGUS = 2,
		PARASITE = 3,
		PRION = 4,
		NANO_VIRUS = 5,
		BIO_WEAPON = 6,
		NEURAX = 7,
		NECROA = 8,
		SIMIAN_FLU = 9,
		TUTORIAL = 10,
		VAMPIRE = 11,
		REANIMA = 12
	}

	/// <summary>
	/// Each member's ordinal is a bit position in cheatFlags through GetCheatFlag, so TURBO is bit
	/// 0 (value 1) and DOUBLE_STRAIN is bit 5 (value 32); reordering or inserting members changes
	/// which stored bits mean which cheat.
	/// </summary>
	public enum ECheatType
	{
		TURBO,
		IMMUNE,
		UNLIMITED,
		SHUFFLE,
		LUCKY_DIP,
		DOUBLE_STRAIN
	}

	public enum EDefeatType
	{
		WON,
		LOST,
		CURED,
		DEAD
	}

	/// <summary>
	/// Every figure below is a virtual auto-property: in this class it is a plain backing field,
	/// but a subclass may override any of them to read and write its own storage, so code here goes
	/// through the property and never a field.
	/// </summary>
	public virtual int id { get; set; }
	public virtual int evoPoints { get; set; }
	public virtual bool closedBordersSpreadEnhance { get; set; }
	public virtual bool nexusBonus { get; set; }
	public virtual float globalInfectiousness { get; set; }
	public virtual float globalInfectiousnessMax { get; set; }
	public virtual float globalSeverity { get; set; }
	public virtual float globalSeverityMax { get; set; }
	public virtual float globalLethality { get; set; }
	public virtual float globalLethalityMax { get; set; }
	public virtual float cureRequirements { get; set; }
	public virtual float cureRequirementBase { get; set; }
	public virtual float cureBaseMultiplier { get; set; }
	public virtual float researchInefficiencyMultiplier { get; set; }
	public virtual float researchInefficiency { get; set; }
	public virtual float globalCureResearch { get; set; }
	public virtual float globalCureResearchThisTurn { get; set; }
	public virtual float cureCompletePercent { get; set; }
	public virtual float globalAirRate { get; set; }
	public virtual float globalSeaRate { get; set; }
	public virtual float globalLandRate { get; set; }
	public virtual float globalInfectedPercent { get; set; }
	public virtual float globalZombiePercent { get; set; }
	public virtual float infectedPointsPotAll { get; set; }
	public virtual float infectedPointsPot { get; set; }
	public virtual int dnaPointsGained { get; set; }
	public virtual float globalSeverityPlusLethality { get; set; }
	public virtual int natCatCounter { get; set; }
	public virtual int turnNumber { get; set; }
	public virtual float uncontrolledAttackBias { get; set; }
	public virtual int evoPointsSpent { get; set; }
	public virtual int evoPointsPrevTurn { get; set; }
	public virtual int numTurnsWithoutEvoChange { get; set; }
	public virtual int evoBoost { get; set; }
	public virtual int symptomExtraCost { get; set; }
	public virtual int abilityExtraCost { get; set; }
	public virtual int transmissionExtraCost { get; set; }
	public virtual bool symptomCostIncrease { get; set; }
	public virtual bool abilityCostIncrease { get; set; }
	public virtual bool transmissionCostIncrease { get; set; }
	public virtual float geneticDrift { get; set; }
	public virtual float geneticDriftMax { get; set; }
	public virtual int numDNABubbles { get; set; }
	public virtual int numDNABubblesWithoutTouch { get; set; }
	public virtual int numCureBubblesWithoutTouch { get; set; }
	public virtual int numInfectBubblesWithoutTouch { get; set; }
	public virtual int orangeBubbleMult { get; set; }
	public virtual int redBubbleMult { get; set; }
	public virtual bool blueBubbleBonusDNA { get; set; }
	public virtual bool bubbleAutopress { get; set; }
	public virtual bool dnaBubbleShowing { get; set; }
	public virtual int symptomDevolveCost { get; set; }
	public virtual int symptomDevolveCostIncrease { get; set; }
	public virtual int transmissionDevolveCost { get; set; }
	public virtual int transmissionDevolveCostIncrease { get; set; }
	public virtual int abilityDevolveCost { get; set; }
	public virtual int abilityDevolveCostIncrease { get; set; }
	public virtual bool cureFlag { get; set; }
	public virtual bool cureFlagOverride { get; set; }
	public virtual bool diseaseNoticed { get; set; }
	public virtual float wealthy { get; set; }
	public virtual float poverty { get; set; }
	public virtual float urban { get; set; }
	public virtual float rural { get; set; }
	public virtual float hot { get; set; }
	public virtual float cold { get; set; }
	public virtual float humid { get; set; }
	public virtual float arid { get; set; }
	public virtual float landTransmission { get; set; }
	public virtual float seaTransmission { get; set; }
	public virtual float airTransmission { get; set; }
	public virtual float corpseTransmission { get; set; }
	public virtual float mutation { get; set; }
	/// <summary>
	/// mutation is raised by genes and by techs through ApplyGene and ApplyTechChanges.
	/// </summary>
	public virtual float mutationCounter { get; set; }
	public virtual float mutationTrigger { get; set; }
	public virtual bool transmissionRandomMutations { get; set; }
	public virtual bool abilityRandomMutations { get; set; }
	public virtual bool mutatedThisTurn { get; set; }
	public virtual float nexusMinInfect { get; set; }
	public virtual float nexusBonusGene { get; set; }
	public virtual float globalInfectiousnessTopMultipler { get; set; }
	public virtual float globalInfectiousnessBottomValue { get; set; }
	public virtual float globalSeverityTopMultipler { get; set; }
	public virtual float globalSeverityBottomValue { get; set; }
	public virtual float globalLethalityTopMultipler { get; set; }
	public virtual float globalLethalityBottomValue { get; set; }
	public virtual float cureRequirementBaseMultipler { get; set; }
	public virtual float infectedPointsPotChange { get; set; }
	public virtual int difficulty { get; set; }
	public virtual float difficultyVariable { get; set; }
	public virtual bool zday { get; set; }
	public virtual bool zdayDone { get; set; }
	public virtual bool firstFortSelected { get; set; }
	public virtual int zdayCounter { get; set; }
	public virtual int zombieDecreaseTurnCount { get; set; }
	public virtual int zdayLength { get; set; }
	public virtual int daysUntilMinifortPlaneSpawn { get; set; }
	public virtual int fortSelectionDay { get; set; }
	public virtual int numAliveForts { get; set; }
	public virtual float zdayDead { get; set; }
	public virtual float zdayInfected { get; set; }
	public virtual float zombieConversionMod { get; set; }
	public virtual float zombieCombatStrength { get; set; }
	public virtual float humanCombatStrength { get; set; }
	public virtual float zombieDecay { get; set; }
	public virtual float zombieInfect { get; set; }
	public virtual float zombieDecayTechMultiplier { get; set; }
	public virtual float globalZombieDecayMultiplier { get; set; }
	public virtual float hiZombifiedPopulation { get; set; }
	public virtual float fortDifficultyModifier { get; set; }
	public virtual float globalDecayChance { get; set; }
	public virtual float globalBattleVictoryCount { get; set; }
	public virtual bool hotDecayFlag { get; set; }
	public virtual int _ep2 { get; set; }
	public virtual float hordeSpeed { get; set; }
	public virtual float hordeSize { get; set; }
	public virtual float reanimateSize { get; set; }
	public virtual float hordeWaterSpeed { get; set; }
	public virtual float reanimateZombieCombatStrengthMod { get; set; }
	public virtual float wimpFlag { get; set; }
	public virtual int aaCostModifier { get; set; }
	public virtual bool zombieWin { get; set; }
	public virtual bool zombieLoss { get; set; }
	public virtual bool isSpeedRun { get; set; }
	public virtual bool showExtraPopups { get; set; }
	public virtual float wormPlaneChance { get; set; }
	public virtual int wormBubbleLastDay { get; set; }
	public virtual int numWormBubblesWithoutTouch { get; set; }
	public virtual int daysToGameWin { get; set; }
	public virtual int wormBubbleHiddenStatus { get; set; }
	/// <summary>
	/// Population counts are held as long, and the GetCurrentTotal helpers sum into long, because a
	/// world population does not fit in an int.
	/// </summary>
	public virtual long totalInfected { get; set; }
	public virtual long totalControlledInfected { get; set; }
	public virtual long totalDead { get; set; }
	public virtual long totalKilled { get; set; }
	public virtual long totalZombie { get; set; }
	public virtual long totalHealthy { get; set; }
	public virtual long totalUninfected { get; set; }
	public virtual long infectedThisTurn { get; set; }
	public virtual long deadThisTurn { get; set; }
	public virtual long zombiesThisTurn { get; set; }
	public virtual long infectedApesThisTurn { get; set; }
	public virtual double averageInfected { get; set; }
	public virtual double averageDead { get; set; }
	public virtual float globalPriority { get; set; }
	public virtual float globalAwareness { get; set; }
	public virtual float cureResearchAllocationAverage { get; set; }
	public virtual float publicOrderAverage { get; set; }
	public virtual float bonusPriority { get; set; }
	public virtual int priorityCounter { get; set; }
	public virtual int recentEventCounter { get; set; }
	public virtual float globalDeadPercent { get; set; }
	public virtual float globalHealthyPercent { get; set; }
	public virtual float globalUninfectedPercent { get; set; }
	public virtual float globalKilledPercent { get; set; }
	public virtual float globalDeadPriority { get; set; }
	public virtual float researchFocusPriority { get; set; }
	public virtual float researchFocusMod { get; set; }
	public virtual int infectedCountryCount { get; set; }
	public virtual int uninfectedCountryCount { get; set; }
	public virtual int lethalityDelayTurns { get; set; }
	public virtual int turnsUntilGameEnd { get; set; }
	public virtual int totalFlaskBroken { get; set; }
	public virtual int totalFlaskResearched { get; set; }
	public virtual int totalFlaskEmpty { get; set; }
	public virtual EDiseaseType diseaseType { get; set; }
	public virtual float zombieTechMummy { get; set; }
	public virtual int _t2 { get; set; }
	public virtual bool isScenario { get; set; }
	public virtual string scenario { get; set; }
	public virtual int numCheats { get; set; }
	/// <summary>
	/// Bit set tested by HasCheat: bit n set means the ECheatType with value n is on, e.g. 9 (bits
	/// 0 and 3) means TURBO and SHUFFLE.
	/// </summary>
	public virtual int cheatFlags { get; set; }
	public virtual int countryOrigin { get; set; }
	public virtual float populationImmunity { get; set; }
	public virtual float apeTotalHealthy { get; set; }
	public virtual float apeTotalInfected { get; set; }
	public virtual float apeTotalDead { get; set; }
	public virtual float apeTotalAliveGlobal { get; set; }
	public virtual float apeTotalHealthyPercent { get; set; }
	public virtual float apeTotalInfectedPercent { get; set; }
	public virtual float apeTotalDeadPercent { get; set; }
	public virtual float apeXSpeciesInfectiousness { get; set; }
	public virtual float apeInfectiousness { get; set; }
	public virtual float apeRescueAbility { get; set; }
	public virtual float apeStrength { get; set; }
	public virtual float apeLethality { get; set; }
	public virtual float apeIntelligence { get; set; }
	public virtual float apeSurvival { get; set; }
	public virtual float apeSpeed { get; set; }
	public virtual float changeToHumanImmunity { get; set; }
	public virtual long apeHordeStash { get; set; }
	public virtual float apeHordeSpeed { get; set; }
	public virtual int daysSinceGlobalDrone { get; set; }
	public virtual float apePriorityLevelGlobal { get; set; }
	public virtual float migrationCountryDistanceMax { get; set; }
	public virtual float migrationDistanceWaterMod { get; set; }
	public virtual float migrationDistanceLandMod { get; set; }
	public virtual int apeNoticed { get; set; }
	public virtual int intelligentApeNoticed { get; set; }
	public virtual int apeTotalLabs { get; set; }
	public virtual int apeMaxLabs { get; set; }
	public virtual int apeTotalColonies { get; set; }
	public virtual int apeMaxColonies { get; set; }
	public virtual int apeDaysSinceLastColonyBubble { get; set; }
	public virtual int apeColonyChance { get; set; }
	public virtual int apeNumCreateColonyAAUsed { get; set; }
	public virtual float labBaseResearch { get; set; }
	public virtual int labCounter { get; set; }
	public virtual int labSpawnThreshold { get; set; }
	public virtual float apeBonusPriorityGlobal { get; set; }
	public virtual int labDayCounter { get; set; }
	public virtual int apeTotalDestroyedLabs { get; set; }
	public virtual int apeEscapeFlag { get; set; }
	public virtual int genSysWorking { get; set; }
	public virtual int simianNarrativePath { get; set; }
	public virtual float colonyDNABoost { get; set; }
	public virtual float colonyInfectionBoost { get; set; }
	public virtual int droneAttackFlag { get; set; }
	public virtual int apeHumanResponse { get; set; }
	public virtual int apeColonyBonusPoints { get; set; }
	public virtual int apeSlowDeathFlag { get; set; }
	public virtual int apeInfectiousnessBonusFlag { get; set; }
	public virtual int labDestroyDnaFlag { get; set; }
	public virtual int reducedLabResearchFlag { get; set; }
	public virtual int droneThreshold { get; set; }
	public virtual long apeTotalPopulation { get; set; }
	public virtual int noIdeaFlag { get; set; }
	public virtual float sporeCounter { get; set; }
	public virtual float decayPercentReduction { get; set; }
	public virtual float geneCompressionCounter { get; set; }
	public virtual float nucleicAcidFlag { get; set; }
	public virtual float replicationOverloadFlag { get; set; }
	public virtual float interceptorOverloadFlag { get; set; }
	public virtual float apeIntelligenceFlag { get; set; }
	public virtual float recomputePathsFlag { get; set; }
	public virtual int transcendenceFlag { get; set; }
	public virtual int trojanInfectiousness { get; set; }
	public virtual int trojanLethality { get; set; }
	public virtual int trojanPublicOrder { get; set; }
	public virtual int trojanDna { get; set; }
	public virtual int trojanInfected { get; set; }
	public virtual int migrationCounter { get; set; }
	public virtual bool isVampire { get; set; }
	public virtual bool vday { get; set; }
	public virtual bool vdayDone { get; set; }
	public virtual bool shadowDay { get; set; }
	public virtual int vampireBonus { get; set; }
	public virtual bool shadowDayDone { get; set; }
	public virtual int shadowDayCounter { get; set; }
	public virtual int vdayCounter { get; set; }
	public virtual int shadowDayLength { get; set; }
	public virtual int vdayLength { get; set; }
	public virtual int vampireInfectionBoost { get; set; }
	public virtual float castleHealingMod { get; set; }
	public virtual float castleColdClimateResearchMod { get; set; }
	public virtual int vampireStealthMod { get; set; }
	public virtual float vampireConversionMod { get; set; }
	public virtual bool shadowPlagueActive { get; set; }
	public virtual float castleWealthyResearchMod { get; set; }
	public virtual float massHypnosisCost { get; set; }
	public virtual float vampireHypnosisImpact { get; set; }
	public virtual int numCastleBubblesWithoutTouch { get; set; }
	public virtual int castleDnaCounter { get; set; }
	public virtual float castleReturnSpeed { get; set; }
	public virtual float castleColdResearch { get; set; }
	public virtual float castleHotResearch { get; set; }
	public virtual float castleWealthyResearch { get; set; }
	public virtual float castleHeatClimateResearchMod { get; set; }
	public virtual float vcomAlert { get; set; }
	public virtual int pulseCastles { get; set; }
	public virtual float vampireActivity { get; set; }
	public virtual int vampireLabLastspawn { get; set; }
	public virtual long vampireConversionPot { get; set; }
	public virtual long vampireConversionPotTrigger { get; set; }
	public virtual int purityEnabledFlag { get; set; }
	public virtual int vampLabWorking { get; set; }
	public virtual int vampLabsDestroyed { get; set; }
	public virtual int vampLabsCurrent { get; set; }
	public virtual float globalVampireActivityBonus { get; set; }
	public virtual int vampireNarrativeStory { get; set; }
	public virtual int vampHealthIncrease { get; set; }
	public virtual int vampLabFortDnaBonus { get; set; }
	public virtual int vampRageCostZero { get; set; }
	public virtual int vampBloodRageCasulatiesIncreased { get; set; }
	public virtual int vampBloodRageBonusDna { get; set; }
	public virtual int vampBatRangeBonus { get; set; }
	public virtual int vampFlightCostsZero { get; set; }
	public virtual int vampMoreHealthFasterFlight { get; set; }
	public virtual int vampFlyFasterLoseHealth { get; set; }
	public virtual int vampAutomaticBloodRage { get; set; }
	public virtual int vampHealingBonus { get; set; }
	public virtual int vampLairDefenseBonus { get; set; }
	public virtual int vampActivityLairCountryBonus { get; set; }
	public virtual int vampLairDnaQuicker { get; set; }
	public virtual int castleNumber { get; set; }
	public virtual int fortDestroyedNumber { get; set; }
	public virtual int numberOfFortsCreated { get; set; }
	public virtual float fortDamageBonus { get; set; }
	public virtual float fortCureBonus { get; set; }
	public virtual float numberOfFortsToSpawn { get; set; }
	public virtual int maxVampLabs { get; set; }
	public virtual float vampHealSacrificeMod { get; set; }
	public virtual int lairDroneAttackTimer { get; set; }
	public virtual float lairDroneAttackDuration { get; set; }
	public virtual int templarDestroyed { get; set; }
	public virtual long vampireHordeStash { get; set; }
	public virtual bool vampireWin { get; set; }
	public virtual bool vampireLoss { get; set; }
	public virtual int brexitExecute { get; set; }

	public string name;

	/// <summary>
	/// The end of game message an event outcome sets, shown by World.ShowGameEndMessage.
	/// </summary>
	public string endMessageImage;
	public ParameterisedString endMessageTitle;
	public ParameterisedString endMessageText;

	/// <summary>
	/// The tech the player must evolve to win, when the scenario sets one.
	/// </summary>
	public string victoryTechId;

	/// <summary>
	/// Every tech of this disease, and the ids of those evolved.
	/// </summary>
	public List<Technology> technologies = new List<Technology>();
	/// <summary>
	/// Holds ids rather than Technology objects, so IsTechEvolved matches by id string; a repeated
	/// Add leaves a single entry and a Remove of an absent id does nothing.
	/// </summary>
	public HashSet<string> evolvedTechs = new HashSet<string>();

	/// <summary>
	/// Tech grid positions as shuffled by the SHUFFLE cheat, kept for replays.
	/// </summary>
	public IDictionary<string, int> shuffleMap;
	public IDictionary<string, int> shuffleStartMap;

	/// <summary>
	/// This disease in each country, by country and in creation order.
	/// </summary>
	public Dictionary<Country, LocalDisease> countryData = new Dictionary<Country, LocalDisease>();
	/// <summary>
	/// Totals, FindSuperCureCountry and the lab-country pickers walk this list, while
	/// GetLocalDisease reads countryData; FindSuperCureCountry looks up through countryData a
	/// country it found here, so each country in this list needs an entry in the dictionary too.
	/// </summary>
	public List<LocalDisease> localDiseases = new List<LocalDisease>();

	/// <summary>
	/// Rebuilt every turn by the subclass update.
	/// </summary>
	public List<Country> infectedCountries = new List<Country>();
	public List<Country> apeLabCountries = new List<Country>();
	public List<Country> apeColonyCountries = new List<Country>();

	public Country secondNexus;

	public float accumulatedInfections;
	public float accumulatedCures;
	public float accumulatedZombies;
	public float accumulatedIntelligentApes;
	public float bubblesPopped;

	/// <summary>
	/// Changing this makes local diseases rebuild their ape migration paths.
	/// </summary>
	public int pathFinderStatus;

	public bool nukeRussia;
	public bool nukeChina;

	public List<Vampire> vampires = new List<Vampire>();

	/// <summary>
	/// Multiplayer figures, shared by the versus and co-op diseases.
	/// </summary>
	public float evolveCostMultiplier;
	public bool tARandomMutations;
	public bool nexusVisibility;
	public int fungusSporeTick;
	public int turnsSinceFungusSporeReleased;
	public Country nuclearCountry;
	public bool nuclearCountryChosen;
	public bool nukeArmed;
	public int nukeTimer;
	public float parasiteCorpseIncomeTurnDNA;
	public int parasiteSeverityIncBuffer;
	public float parasiteTotalSeverityFromOther;

	/// <summary>
	/// Techs evolved before the native data was ready, applied once it is.
	/// </summary>
	public List<Technology> preload = new List<Technology>();

	/// <summary>
	/// True while Z-day is running and also once it has finished, so one test covers both states.
	/// </summary>
	public bool zdayOrDone
	{
		get { return zday || zdayDone; }
	}

	/// <summary>
	/// Backing store for the base nexus property; SetNexus writes through the property, so an
	/// override of nexus takes effect there as well.
	/// </summary>
	protected Country _nexusCountry;
	public virtual Country nexus
	{
		get { return _nexusCountry; }
		set { _nexusCountry = value; }
	}

	protected Country _superCureCountry;
	public virtual Country superCureCountry
	{
		get { return _superCureCountry; }
		set { _superCureCountry = value; }
	}

	public abstract void Initialise();
	public abstract void GameUpdate();
	public abstract void OnBonusIconClicked(BonusIcon bonusIcon);
	public abstract LocalDisease CreateLocalDisease(Country country);
	public abstract int GetScore(bool won, bool scenario);
	public abstract int GetEvolveCost(Technology technology);
	public abstract int GetDeEvolveCost(Technology technology);
	public abstract bool CheckEvo();
	public abstract bool CheckTurn();

	/// <summary>
	/// Virtual so a subclass can do more when the nexus moves; the base only assigns the property.
	/// </summary>
	public virtual void SetNexus(Country c)
	{
		nexus = c;
	}

	/// <summary>
	/// Adds a gene's bonuses to the figures they name. Subclasses add their own gene fields and
	/// then call this.
	/// </summary>
	public virtual void ApplyGene(Gene gene)
	{
		// Numeric bonuses are added, not assigned, so applying the same gene twice doubles them;
		// e.g. urban 2 and bonusUrban 3 give 5, then 8.
		arid += gene.bonusArid;
		humid += gene.bonusHumid;
		rural += gene.bonusRural;
		urban += gene.bonusUrban;
		hot += gene.bonusHot;
		cold += gene.bonusCold;
		wealthy += gene.bonusWealthy;
		poverty += gene.bonusPoverty;
		landTransmission += gene.bonusLandTransfer;
		airTransmission += gene.bonusAirTransfer;
		seaTransmission += gene.bonusSeaTransfer;
		mutation += gene.mutationChance;
		cureBaseMultiplier += gene.changeToCureBaseMultiplier;
		// Bonus DNA goes straight into evoPoints and is not counted in evoPointsSpent.
		evoPoints += gene.bonusDna;
		orangeBubbleMult += gene.orangeBubbleMult;
		redBubbleMult += gene.redBubbleMult;
		aaCostModifier += gene.aaCostModifier;
		// Flags only ever switch on here: a gene whose flag is false leaves the current value
		// alone, so no gene can clear a flag another set.
		if (gene.closedBordersSpreadEnhance)
			closedBordersSpreadEnhance = true;
		if (gene.blueBubbleBonusDna)
			blueBubbleBonusDNA = true;
		if (gene.bubbleAutopress)
			bubbleAutopress = true;
		if (gene.nexusBonus)
			nexusBonus = true;
		if (gene.tRandomMutations)
			transmissionRandomMutations = true;
		if (gene.aRandomMutations)
			abilityRandomMutations = true;
	}

	/// <summary>
	/// Overridable entry point; the bookkeeping lives in ApplyEvolveTech, and EvolveRandomTech
	/// calls this method, so an override also sees random mutations.
	/// </summary>
	public virtual void EvolveTech(Technology tech, bool free)
	{
		ApplyEvolveTech(tech, free);
	}

	/// <summary>
	/// Pays for the tech unless it is free and adds its changes to the figures they name.
	/// </summary>
	public virtual void ApplyEvolveTech(Technology tech, bool free)
	{
		// Affordability is the caller's concern, since this subtracts unconditionally: with 20
		// points and a cost of 7, evoPoints becomes 13 and evoPointsSpent grows by 7.
		if (!free)
		{
			// The cost is read before the tech is marked evolved, so GetEvolveCost sees the state
			// before this evolve.
			int cost = GetEvolveCost(tech);
			evoPoints -= cost;
			evoPointsSpent += cost;
		}
		evolvedTechs.Add(tech.id);
		// Sign +1 adds every tech change; ApplyDeEvolveTech uses -1 to take the same amounts back.
		ApplyTechChanges(tech, 1f);
	}

	/// <summary>
	/// Entry point kept apart from ApplyDeEvolveTech, as with evolving; DeEvolveRandomTech goes
	/// through here.
	/// </summary>
	public virtual void DeEvolveTech(Technology tech, bool free = false)
	{
		ApplyDeEvolveTech(tech, free);
	}

	/// <summary>
	/// Pays the devolve cost unless free and takes the tech's changes back.
	/// </summary>
	public virtual void ApplyDeEvolveTech(Technology tech, bool free = false)
	{
		if (!free)
		{
			// Unlike evolving, the devolve cost is not added to evoPointsSpent, so that figure
			// grows only from forward spending.
			evoPoints -= GetDeEvolveCost(tech);
		}
		evolvedTechs.Remove(tech.id);
		ApplyTechChanges(tech, -1f);
	}

	/// <summary>
	/// Adds sign times each of the tech's eighteen changes to the matching figure; e.g.
	/// changeToInfectiousness 3 with globalInfectiousness 5 gives 8 on evolve and 5 again on
	/// devolve, provided the tech's values did not change in between. Figures outside this list,
	/// such as the Max limits, are left alone.
	/// </summary>
	private void ApplyTechChanges(Technology tech, float sign)
	{
		globalInfectiousness += sign * tech.changeToInfectiousness;
		globalSeverity += sign * tech.changeToSeverity;
		globalLethality += sign * tech.changeToLethality;
		landTransmission += sign * tech.changeToLandTransmission;
		seaTransmission += sign * tech.changeToSeaTransmission;
		airTransmission += sign * tech.changeToAirTransmission;
		wealthy += sign * tech.changeToWealthy;
		poverty += sign * tech.changeToPoverty;
		urban += sign * tech.changeToUrban;
		rural += sign * tech.changeToRural;
		hot += sign * tech.changeToHot;
		cold += sign * tech.changeToCold;
		humid += sign * tech.changeToHumid;
		arid += sign * tech.changeToArid;
		corpseTransmission += sign * tech.changeToCorpseTransmission;
		cureBaseMultiplier += sign * tech.changeToCureBaseMultiplier;
		researchInefficiencyMultiplier += sign * tech.changeToResearchInefficiencyMultiplier;
		mutation += sign * tech.changeToMutation;
	}

	/// <summary>
	/// Uses of each active ability so far.
	/// </summary>
	protected Dictionary<EAbilityType, int> aaUseCount = new Dictionary<EAbilityType, int>();

	/// <summary>
	/// GetActiveAbilityUse gives 0 for a type never recorded, so the first use stores 1.
	/// </summary>
	public virtual void RecordActiveAbilityUse(EAbilityType type)
	{
		aaUseCount[type] = GetActiveAbilityUse(type) + 1;
	}

	public virtual int GetActiveAbilityUse(EAbilityType type)
	{
		// TryGetValue leaves count at the default 0 when the type has no entry, so no exception is
		// thrown for unseen types.
		int count;
		aaUseCount.TryGetValue(type, out count);
		return count;
	}

	/// <summary>
	/// Flat addition of the disease-wide modifier that genes raise: aaCost 10 with aaCostModifier
	/// -2 costs 8.
	/// </summary>
	public virtual float GetActiveAbilityCost(ActiveAbility ability, EAbilityType abilityType)
	{
		return ability.aaCost + aaCostModifier;
	}

	/// <summary>
	/// Vampire scenario steps; only the single player disease has vampires.
	/// </summary>
	public virtual void CreateInitialVampire(Country c)
	{
	}

	public virtual void SetVampireNexus(Country c)
	{
	}

	public virtual void CreatePurityVampire(Country c)
	{
	}

	public virtual void ChooseVampireNarrativePath()
	{
	}

	public virtual void CreateDraculaVampire(Country c)
	{
	}

	public virtual void TemplarNuke(Country c)
	{
	}

	/// <summary>
	/// The base allows every tech; EvolveRandomTech filters its candidates through this, so a
	/// subclass can narrow random mutation.
	/// </summary>
	public virtual bool CanMutate(string tech)
	{
		return true;
	}

	/// <summary>
	/// Returns null when the country has no entry, since TryGetValue sets the out value to its
	/// default; a null country throws, as Dictionary rejects null keys.
	/// </summary>
	public LocalDisease GetLocalDisease(Country country)
	{
		LocalDisease localDisease;
		countryData.TryGetValue(country, out localDisease);
		return localDisease;
	}

	/// <summary>
	/// Sums the local diseases at the time of the call, unlike the totalControlledInfected
	/// property, which holds whatever was last stored in it.
	/// </summary>
	public long GetCurrentTotalControlledInfected()
	{
		long total = 0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			total += localDiseases[i].controlledInfected;
		}
		return total;
	}

	/// <summary>
	/// Same walk as the controlled total, over the uncontrolled count of each local disease.
	/// </summary>
	public long GetCurrentTotalUncontrolledInfected()
	{
		long total = 0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			total += localDiseases[i].uncontrolledInfected;
		}
		return total;
	}

	/// <summary>
	/// Same walk again, summing the population each local disease has killed.
	/// </summary>
	public long GetCurrentTotalKilled()
	{
		long total = 0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			total += localDiseases[i].killedPopulation;
		}
		return total;
	}

	/// <summary>
	/// A random infected country other than the one given, or null when there is none.
	/// </summary>
	public Country GetInfectedCountry(Country notThis)
	{
		// Each infected country except notThis gets weight 1, so all are equally likely; the
		// result depends on infectedCountries being current for this turn, and passing null
		// excludes nothing.
		RandomPicker<Country> picker = new RandomPicker<Country>();
		for (int i = 0; i < infectedCountries.Count; i++)
		{
			if (infectedCountries[i] != notThis)
			{
				picker.Add(infectedCountries[i], 1f);
			}
		}
		return picker.Pick();
	}

	/// <summary>
	/// The country with the largest medical budget becomes the super cure country, where cure
	/// planes land.
	/// </summary>
	public void FindSuperCureCountry()
	{
		// Linear scan for the highest budget; the strict comparison keeps the earlier country on a
		// tie, so budgets 5, 9, 9 in list order pick the second.
		Country best = null;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			Country c = localDiseases[i].country;
			if (best == null || c.medicalBudget > best.medicalBudget)
			{
				best = c;
			}
		}
		// The old holder's flag is cleared before the new one is set, so if best is the same
		// country its flag still ends true.
		if (superCureCountry != null)
		{
			GetLocalDisease(superCureCountry).isSuperCureCountry = false;
		}
		superCureCountry = best;
		// With no local diseases best stays null and the super cure country becomes null, with no
		// flag set.
		if (best != null)
		{
			GetLocalDisease(best).isSuperCureCountry = true;
		}
	}

	/// <summary>
	/// Same bookkeeping as a paid evolve, for spending that is not tied to a tech; it subtracts
	/// without checking the balance.
	/// </summary>
	public void SpendEvoPoints(int points)
	{
		evoPoints -= points;
		evoPointsSpent += points;
	}

	/// <summary>
	/// Linear search returning the first tech with this id, or null when none matches.
	/// </summary>
	public Technology GetTechnology(string techID)
	{
		return technologies.Find((Technology t) => t.id == techID);
	}

	public bool IsTechEvolved(string techID)
	{
		return evolvedTechs.Contains(techID);
	}

	/// <summary>
	/// Matches by the tech's id, the same as the string overload.
	/// </summary>
	public bool IsTechEvolved(Technology tech)
	{
		return evolvedTechs.Contains(tech.id);
	}

	/// <summary>
	/// Evolves, for free, a random unevolved tech among the ids given (any tech when null) that
	/// this disease can mutate, and returns it; null when there is none.
	/// </summary>
	public Technology EvolveRandomTech(string[] randomTech)
	{
		// A tech qualifies only if it is not evolved, CanMutate allows it and, when a list is
		// given, its id is in it; e.g. with {"a","b"} and "a" already evolved, only "b" can be
		// picked.
		RandomPicker<Technology> picker = new RandomPicker<Technology>();
		for (int i = 0; i < technologies.Count; i++)
		{
			Technology tech = technologies[i];
			if (!IsTechEvolved(tech) && CanMutate(tech.id) && (randomTech == null || Array.IndexOf(randomTech, tech.id) >= 0))
			{
				picker.Add(tech, 1f);
			}
		}
		Technology picked = picker.Pick();
		if (picked != null)
		{
			// Passed as free, so no evoPoints are spent, and it runs through the overridable
			// EvolveTech.
			EvolveTech(picked, true);
		}
		return picked;
	}

	/// <summary>
	/// Devolves, for free, a random evolved tech among the ids given (any tech when null) that can
	/// be devolved, and returns it; null when there is none.
	/// </summary>
	public Technology DeEvolveRandomTech(string[] randomTech)
	{
		// Candidates must be evolved and not marked cantDevolve; CanMutate is not consulted when
		// devolving.
		RandomPicker<Technology> picker = new RandomPicker<Technology>();
		for (int i = 0; i < technologies.Count; i++)
		{
			Technology tech = technologies[i];
			if (IsTechEvolved(tech) && !tech.cantDevolve && (randomTech == null || Array.IndexOf(randomTech, tech.id) >= 0))
			{
				picker.Add(tech, 1f);
			}
		}
		Technology picked = picker.Pick();
		if (picked != null)
		{
			// Free, so the devolve cost is not taken from evoPoints.
			DeEvolveTech(picked, true);
		}
		return picked;
	}

	/// <summary>
	/// Only the owner of a bonus icon can collect it; no disease steals another's.
	/// </summary>
	public virtual bool CanSteal(BonusIcon bonusIcon)
	{
		return false;
	}

	/// <summary>
	/// A steal is handled as if this disease had clicked the icon itself.
	/// </summary>
	public virtual void StealBonusIcon(BonusIcon bonusIcon)
	{
		OnBonusIconClicked(bonusIcon);
	}

	/// <summary>
	/// An icon that went away unclicked; nothing is lost.
	/// </summary>
	public virtual void OnBonusIconHidden(BonusIcon bonusIcon)
	{
	}

	/// <summary>
	/// First vampire with this id, or null when there is none.
	/// </summary>
	public Vampire GetVampire(int vampireID)
	{
		return vampires.Find((Vampire v) => v.id == vampireID);
	}

	/// <summary>
	/// Builds a new list on each call; it is empty, not null, when the country has no vampires.
	/// </summary>
	public List<Vampire> GetVampires(Country c)
	{
		return vampires.FindAll((Vampire v) => v.currentCountry == c);
	}

	/// <summary>
	/// The vampire in c nearest to position, or null when c has none.
	/// </summary>
	public Vampire GetClosestVampire(Country c, Vector3 position)
	{
		// Vampires with no current position are skipped, so the result is also null when none in c
		// have one; the strict comparison keeps the earlier vampire on a distance tie.
		Vampire closest = null;
		float closestDistance = float.MaxValue;
		List<Vampire> inside = GetVampires(c);
		for (int i = 0; i < inside.Count; i++)
		{
			if (inside[i].currentPosition.HasValue)
			{
				float distance = Vector3.Distance(inside[i].currentPosition.Value, position);
				if (distance < closestDistance)
				{
					closestDistance = distance;
					closest = inside[i];
				}
			}
		}
		return closest;
	}

	/// <summary>
	/// A random country with living apes and no lab yet, or null.
	/// </summary>
	public Country GetSuitableApeLabCountry()
	{
		RandomPicker<Country> picker = new RandomPicker<Country>();
		for (int i = 0; i < localDiseases.Count; i++)
		{
			LocalDisease ld = localDiseases[i];
			// Living apes means healthy plus infected apes above zero; a country that already has
			// an ape lab is never offered again.
			if (!ld.country.hasApeLab && ld.apeHealthyPopulation + ld.apeInfectedPopulation > 0)
			{
				picker.Add(ld.country, 1f);
			}
		}
		return picker.Pick();
	}

	/// <summary>
	/// A random country with no lab, no castle of this disease and people still alive, or null.
	/// </summary>
	public Country GetSuitableVampireResearchLabCountry()
	{
		RandomPicker<Country> picker = new RandomPicker<Country>();
		for (int i = 0; i < localDiseases.Count; i++)
		{
			LocalDisease ld = localDiseases[i];
			// Healthy population is read from the country itself, not from this disease's local
			// figures, and the same hasApeLab flag that marks ape labs also rules a country out
			// here.
			if (!ld.country.hasApeLab && !ld.HasCastle && ld.country.healthyPopulation > 0)
			{
				picker.Add(ld.country, 1f);
			}
		}
		return picker.Pick();
	}

	/// <summary>
	/// Shifts 1 left by the enum value: SHUFFLE, value 3, gives 8.
	/// </summary>
	public static int GetCheatFlag(ECheatType cheat)
	{
		return 1 << (int)cheat;
	}

	public bool HasCheat(ECheatType cheat)
	{
		// Masks cheatFlags with the one bit for this cheat, so other cheats' bits have no effect
		// on the answer.
		return (cheatFlags & GetCheatFlag(cheat)) != 0;
	}
}
