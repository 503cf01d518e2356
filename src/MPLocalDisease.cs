/*
 * Keeps one disease's state in one country for multiplayer and runs its per-tick update. Nearly
 * every property reads and writes the MPLocalDiseaseData object in mData, so the base LocalDisease
 * code and the MPLocalDiseaseExternal and MPCountryExternal routines all work on the same numbers.
 * GameUpdate first sums the country's active gem effects into mData and then calls
 * LocalDiseaseUpdate. It then tries land transfer from infected neighbours, may launch a cure
 * plane, calls LocalDiseaseUpdateSecond, and last ticks the timed abilities started by
 * ImmuneShock, UnscheduledFlight and BenignMimic. TestLibrary is a standalone check that compares
 * the external test routine against changes made in C#.
 */
using UnityEngine;
using System.Collections.Generic;

public class MPLocalDisease : LocalDisease
{
	public bool isVisible = false;
	/// <summary>
	/// Counts calls to BenignMimic. Unlike benignMimicCounter, it is a plain field outside mData
	/// and nothing in this class lowers it.
	/// </summary>
	public int benignMimicCount = 0;
	/// <summary>
	/// Within this class it is only set to zero, in the constructor. As a plain field it is not
	/// part of the data handed to the external routines.
	/// </summary>
	public double dominationCounter = 0;
	/// <summary>
	/// GameUpdate sets this the first time the disease shows infection here, but only if no other
	/// local disease in the same country already holds it. Once set, nothing in this class clears
	/// it.
	/// </summary>
	public bool isFirstInfected = false;
	/// <summary>
	/// Set under the same first-wins rule as isFirstInfected, but on full infection: infected plus
	/// dead reaching the original population.
	/// </summary>
	public bool isFirstFullInfected = false;
	/// <summary>
	/// Makes the full-infection test run only until it first succeeds. After it flips,
	/// isFirstFullInfected is no longer reconsidered, even if counts later drop.
	/// </summary>
	public bool checkedFirstFullInfection = false;

	public int bmLethalReductionsApplied = 0;
	
	/// <summary>
	/// Backing store for almost every property below. GameUpdate hands it to the external update
	/// routines, and every getter dereferences it, so it has to exist before any overridden
	/// property is read or written.
	/// </summary>
	public MPLocalDiseaseData mData = null;
	/// <summary>
	/// Private and not read or written anywhere in this class.
	/// </summary>
	private int nexusBonusTick = -1;
	/// <summary>
	/// Scratch list of gem effects that a smashing gem marks for destruction. GameUpdate reuses it
	/// and clears it at the start of each run, so marks never carry over between ticks.
	/// </summary>
	private List<GemEffect> toDestroy = new List<GemEffect>();

		
	public MPLocalDisease() : base()
	{
		// The data object is created first because the property writes below, and all overridden
		// properties, store into it.
		mData = new MPLocalDiseaseData();
		// These three start values are written straight into mData. The same values could be set
		// through the matching properties, since those write to the same fields.
		this.mData.borderStatusValue = 1f;
		this.mData.localZombieDecayMultiplier = 1f;
		this.mData.apeColonyBubbleCounter = 65500;
		this.dominationCounter = 0;
		// These six are auto-properties kept on this object, not in mData. Setting them here does
		// not change anything the external routines see through the data object.
		this.NonControlInfectMod = 1.0f;
		this.LocalNonControlInfectAttack = 0.0f;
		this.ControlInfectDefence = 0.0f;
		this.NonControlLethalMod = 1.0f;
		this.NonControlLethalAttack = 0.0f;
		this.ControlLethalDefence = 0.0f;
	}

	// region Type Converters

	override public int countryNumber { get { return this.mData.countryNumber; } set { this.mData.countryNumber = value; } }
	/// <summary>
	/// Each override in this region stores straight into mData and keeps no copy on this object.
	/// Whatever the external routines write into mData is what base-class code reads on the next
	/// get.
	/// </summary>
	override public int diseaseID { get { return this.mData.diseaseID; } set { this.mData.diseaseID = value; } }
	override public long killedPopulation { get { return this.mData.killedPopulation; } set { this.mData.killedPopulation = value; } }
	/// <summary>
	/// Both infected-count setters log an error for a negative value but store it anyway. A
	/// negative count therefore still reaches mData and the external routines.
	/// </summary>
	override public long _controlledInfected { get { return this.mData._controlledInfected; }
		set { if(value<0){Debug.LogError("Negative controlled infected!");} this.mData._controlledInfected = value; } }
	override public long zombie { get { return this.mData.zombie; } set { this.mData.zombie = value; } }
	override public long uncontrolledInfected { get { return this.mData.uncontrolledInfected; }
		set { if(value<0){Debug.LogError("Negative uncontrolled infected!");} this.mData.uncontrolledInfected = value; } }

	/// <summary>
	/// Auto-properties with no backing in mData. Their values live only on this C# object.
	/// </summary>
	public float NonControlInfectMod {get;set;}
	public float LocalNonControlInfectAttack {get;set;}
	public float ControlInfectDefence {get;set;}

	public float NonControlLethalMod {get;set;}
	public float NonControlLethalAttack {get;set;}
	public float ControlLethalDefence {get;set;}

	/// <summary>
	/// The prev* counts are long on both sides, so they pass through without conversion.
	/// </summary>
	override public long prevKilled { get { return this.mData.prevKilled; } set { this.mData.prevKilled = value; } }
	override public long prevInfected { get { return this.mData.prevInfected; } set { this.mData.prevInfected = value; } }
	override public long prevZombie { get { return this.mData.prevZombie; } set { this.mData.prevZombie = value; } }
	override public long prevInfectedApes { get { return this.mData.prevInfectedApes; } set { this.mData.prevInfectedApes = value; } }

	/// <summary>
	/// mData holds these values as double; TestLibrary assigns values like 11.01 to them. The
	/// getter narrows to float and the setter widens back. A value written by the external code and
	/// then read and rewritten here comes back as the nearest float, which differs from the double
	/// in its later digits.
	/// </summary>
	override public float localPriority { get { return (float)this.mData.localPriority; } set { this.mData.localPriority = value; } }
	override public float localBonusPriority { get { return (float)this.mData.localBonusPriority; } set { this.mData.localBonusPriority = value; } }
	override public float localCureResearch { get { return (float)this.mData.localCureResearch; } set { this.mData.localCureResearch = value; } }
	override public float cureResearchAllocation { get { return (float)this.mData.cureResearchAllocation; } set { this.mData.cureResearchAllocation = value; } }

	override public float localPriorityCounter { get { return (float)this.mData.localPriorityCounter; } set { this.mData.localPriorityCounter = value; } }
	override public float localInfectiousness { get { return (float)this.mData.localInfectiousness; } set { this.mData.localInfectiousness = value; } }
	override public float localSeverity { get { return (float)this.mData.localSeverity; } set { this.mData.localSeverity = value; } }
	override public float localLethality { get { return (float)this.mData.localLethality; } set { this.mData.localLethality = value; } }
	override public float localCorpseTransmission { get { return (float)this.mData.localCorpseTransmission; } set { this.mData.localCorpseTransmission = value; } }
	override public float localInfectedPercent { get { return (float)this.mData.localInfectedPercent; } set { this.mData.localInfectedPercent = value; } }
	override public float deadPercent { get { return (float)this.mData.deadPercent; } set { this.mData.deadPercent = value; } }
	override public float infectedPercent { get { return (float)this.mData.infectedPercent; } set { this.mData.infectedPercent = value; } }
	override public float zombiePercent { get { return (float)this.mData.zombiePercent; } set { this.mData.zombiePercent = value; } }
	override public float infectedPopulationOverride { get { return (float)this.mData.infectedPopulationOverride; } set { this.mData.infectedPopulationOverride = value; } }
	override public float deadPopulationOverride { get { return (float)this.mData.deadPopulationOverride; } set { this.mData.deadPopulationOverride = value; } }
	override public float maxDeadChangePerTurn { get { return (float)this.mData.maxDeadChangePerTurn; } set { this.mData.maxDeadChangePerTurn = value; } }
	override public float H2I { get { return (float)this.mData.H2I; } set { this.mData.H2I = value; } }
	override public float I2D { get { return (float)this.mData.I2D; } set { this.mData.I2D = value; } }
	override public float D2Z { get { return (float)this.mData.D2Z; } set { this.mData.D2Z = value; } }
	override public float I2Z { get { return (float)this.mData.I2Z; } set { this.mData.I2Z = value; } }
	override public float H2Z { get { return (float)this.mData.H2Z; } set { this.mData.H2Z = value; } }
	override public float H2D { get { return (float)this.mData.H2D; } set { this.mData.H2D = value; } }
	override public float Z2D { get { return (float)this.mData.Z2D; } set { this.mData.Z2D = value; } }
	override public float D2ZOverride { get { return (float)this.mData.D2ZOverride; } set { this.mData.D2ZOverride = value; } }
	override public float I2ZOverride { get { return (float)this.mData.I2ZOverride; } set { this.mData.I2ZOverride = value; } }
	override public float H2ZOverride { get { return (float)this.mData.H2ZOverride; } set { this.mData.H2ZOverride = value; } }
	override public float H2DOverride { get { return (float)this.mData.H2DOverride; } set { this.mData.H2DOverride = value; } }
	override public float Z2DOverride { get { return (float)this.mData.Z2DOverride; } set { this.mData.Z2DOverride = value; } }
	/// <summary>
	/// cureRollout and borderStatusValue follow the same double-to-float pattern. borderStatusValue
	/// starts at 1 from the constructor rather than from mData's own default.
	/// </summary>
	override public float cureRollout { get { return (float)this.mData.cureRollout; } set { this.mData.cureRollout = value; } }
	override public float borderStatusValue { get { return (float)this.mData.borderStatusValue; } set { this.mData.borderStatusValue = value; } }
	/// <summary>
	/// Integer and bool values pass through unchanged. Only the float-typed properties lose
	/// precision on the way out.
	/// </summary>
	override public int turnsSinceBluePlane { get { return this.mData.turnsSinceBluePlane; } set { this.mData.turnsSinceBluePlane = value; } }
	override public bool isSuperCureCountry { get { return this.mData.isSuperCureCountry; } set { this.mData.isSuperCureCountry = value; } }
	override public bool isNexus { get { return this.mData.isNexus; } set { this.mData.isNexus = value; } }
	override public int zombieInactivityCounter { get { return this.mData.zombieInactivityCounter; } set { this.mData.zombieInactivityCounter = value; } }
	override public float localZombieCombatStrength { get { return (float)this.mData.localZombieCombatStrength; } set { this.mData.localZombieCombatStrength = value; } }
	override public float localZombieCombatStrengthMax { get { return (float)this.mData.localZombieCombatStrengthMax; } set { this.mData.localZombieCombatStrengthMax = value; } }
	override public float localZombieDecayMultiplier { get { return (float)this.mData.localZombieDecayMultiplier; } set { this.mData.localZombieDecayMultiplier = value; } }
	override public float localZombieDecayOverride { get { return (float)this.mData.localZombieDecayOverride; } set { this.mData.localZombieDecayOverride = value; } }
	override public float maxDecayChangePerTurn { get { return (float)this.mData.maxDecayChangePerTurn; } set { this.mData.maxDecayChangePerTurn = value; } }
	/// <summary>
	/// Population counts are long end to end, so they carry no float rounding.
	/// </summary>
	override public long originalPopulation { get { return this.mData.originalPopulation; } set { this.mData.originalPopulation = value; } }
	override public long uninfectedPopulation { get { return this.mData.uninfectedPopulation; } set { this.mData.uninfectedPopulation = value; } }
	override public int flaskBroken { get { return this.mData.flaskBroken; } set { this.mData.flaskBroken = value; } }
	override public int flaskResearched { get { return this.mData.flaskResearched; } set { this.mData.flaskResearched = value; } }
	override public int flaskEmpty { get { return this.mData.flaskEmpty; } set { this.mData.flaskEmpty = value; } }
	override public float I2DAdditional { get { return (float)this.mData.I2DAdditional; } set { this.mData.I2DAdditional = value; } }

	/// <summary>
	/// The ape values follow the same pattern: counts as long, rates, percents and levels narrowed
	/// to float on read.
	/// </summary>
	override public long apeHealthyPopulation { get { return this.mData.apeHealthyPopulation; } set { this.mData.apeHealthyPopulation = value; } }
	override public long apeDeadPopulation { get { return this.mData.apeDeadPopulation; } set { this.mData.apeDeadPopulation = value; } }
	override public long apeInfectedPopulation { get { return this.mData.apeInfectedPopulation; } set { this.mData.apeInfectedPopulation = value; } }
	override public float healthyImmunePercent { get { return (float)this.mData.healthyImmunePercent; } set { this.mData.healthyImmunePercent = value; } }
	override public float healthySusceptiblePercent { get { return (float)this.mData.healthySusceptiblePercent; } set { this.mData.healthySusceptiblePercent = value; } }
	override public float apeTotalAlivePopulation { get { return (float)this.mData.apeTotalAlivePopulation; } set { this.mData.apeTotalAlivePopulation = value; } }
	override public float apeH2I { get { return (float)this.mData.apeH2I; } set { this.mData.apeH2I = value; } }
	override public float apeI2D { get { return (float)this.mData.apeI2D; } set { this.mData.apeI2D = value; } }
	override public float apeH2D { get { return (float)this.mData.apeH2D; } set { this.mData.apeH2D = value; } }
	override public float apePercCaptivity { get { return (float)this.mData.apePercCaptivity; } set { this.mData.apePercCaptivity = value; } }
	override public float apeHealthyPercent { get { return (float)this.mData.apeHealthyPercent; } set { this.mData.apeHealthyPercent = value; } }
	override public float apeInfectedPercent { get { return (float)this.mData.apeInfectedPercent; } set { this.mData.apeInfectedPercent = value; } }
	override public float apeDeadPercent { get { return (float)this.mData.apeDeadPercent; } set { this.mData.apeDeadPercent = value; } }
	override public float immuneH2D { get { return (float)this.mData.immuneH2D; } set { this.mData.immuneH2D = value; } }
	override public float susceptibleH2D { get { return (float)this.mData.susceptibleH2D; } set { this.mData.susceptibleH2D = value; } }
	override public float apePriorityLevelLocal { get { return (float)this.mData.apePriorityLevelLocal; } set { this.mData.apePriorityLevelLocal = value; } }
	override public float apePriorityLevelLocalRaw { get { return (float)this.mData.apePriorityLevelLocalRaw; } set { this.mData.apePriorityLevelLocalRaw = value; } }
	override public float apeActivityLevel { get { return (float)this.mData.apeActivityLevel; } set { this.mData.apeActivityLevel = value; } }

	/// <summary>
	/// The ape, drone and lab counters and flags are plain ints stored as-is.
	/// </summary>
	override public int apeStatusRampage { get { return this.mData.apeStatusRampage; } set { this.mData.apeStatusRampage = value; } }
	override public int daysSinceLocalDrone { get { return this.mData.daysSinceLocalDrone; } set { this.mData.daysSinceLocalDrone = value; } }
	override public int apeHiddenCounter { get { return this.mData.apeHiddenCounter; } set { this.mData.apeHiddenCounter = value; } }
	override public int apeRampageCounter { get { return this.mData.apeRampageCounter; } set { this.mData.apeRampageCounter = value; } }
	override public int apeFirstInfectionEffectDone { get { return this.mData.apeFirstInfectionEffectDone; } set { this.mData.apeFirstInfectionEffectDone = value; } }
	override public float apeSuitability { get { return (float)this.mData.apeSuitability; } set { this.mData.apeSuitability = value; } }
	override public int masterLabFlag { get { return this.mData.masterLabFlag; } set { this.mData.masterLabFlag = value; } }
	override public int apeRampageMission { get { return this.mData.apeRampageMission; } set { this.mData.apeRampageMission = value; } }
	override public float localApeInfectiousness { get { return (float)this.mData.localApeInfectiousness; } set { this.mData.localApeInfectiousness = value; } }
	override public float localApeLethality { get { return (float)this.mData.localApeLethality; } set { this.mData.localApeLethality = value; } }
	override public float apePopMod { get { return (float)this.mData.apePopMod; } set { this.mData.apePopMod = value; } }
	override public float apeInfectionRate { get { return (float)this.mData.apeInfectionRate; } set { this.mData.apeInfectionRate = value; } }
	override public float humanStrength { get { return (float)this.mData.humanStrength; } set { this.mData.humanStrength = value; } }
	override public float localApeStrength { get { return (float)this.mData.localApeStrength; } set { this.mData.localApeStrength = value; } }
	override public float apeActivityImpact { get { return (float)this.mData.apeActivityImpact; } set { this.mData.apeActivityImpact = value; } }
	/// <summary>
	/// The constructor gives this one a non-zero start value through mData.
	/// </summary>
	override public int apeColonyBubbleCounter { get { return this.mData.apeColonyBubbleCounter; } set { this.mData.apeColonyBubbleCounter = value; } }
	override public int droneAttackSuccessFlag { get { return this.mData.droneAttackSuccessFlag; } set { this.mData.droneAttackSuccessFlag = value; } }
	override public float localDroneCounter { get { return (float)this.mData.localDroneCounter; } set { this.mData.localDroneCounter = value; } }

	//mp specific
	public double gemBonusInfectivity
	{
		// The MP-only values from here on are plain public properties rather than overrides, still
		// stored in mData. The eight gem bonus values are double on both sides with no narrowing,
		// and GameUpdate rebuilds them from scratch every tick.
		get { return mData.gemBonusInfectivity; }
		set { mData.gemBonusInfectivity = value; }
	}
	
	public double gemBonusSeverity
	{
		get { return mData.gemBonusSeverity; }
		set { mData.gemBonusSeverity = value; }
	}
	
	public double gemBonusLethality
	{
		get { return mData.gemBonusLethality; }
		set { mData.gemBonusLethality = value; }
	}
	
	public double gemBonusInfectivityMultiplier
	{
		// GameUpdate starts each multiplier at 1 and multiplies in matching gem modifiers; it
		// starts each additive bonus at 0 and adds to it.
		get { return mData.gemBonusInfectivityMultiplier; }
		set { mData.gemBonusInfectivityMultiplier = value; }
	}
	
	public double gemBonusSeverityMultiplier
	{
		get { return mData.gemBonusSeverityMultiplier; }
		set { mData.gemBonusSeverityMultiplier = value; }
	}
	
	public double gemBonusLethalityMultiplier
	{
		get { return mData.gemBonusLethalityMultiplier; }
		set { mData.gemBonusLethalityMultiplier = value; }
	}
	
	/// <summary>
	/// GameUpdate does not combine the min and max values across gems. The last gem it counts sets
	/// them, and they stay 0 when no gem counts.
	/// </summary>
	public double gemBonusLocalConditionMultiplierMin
	{
		get { return mData.gemBonusLocalConditionMultiplierMin; }
		set { mData.gemBonusLocalConditionMultiplierMin = value; }
	}
	
	public double gemBonusLocalConditionMultiplierMax
	{
		get { return mData.gemBonusLocalConditionMultiplierMax; }
		set { mData.gemBonusLocalConditionMultiplierMax = value; }
	}
	
	public int immuneShockCounter {
		// Zero means no immune shock is running. ImmuneShock sets it to 1, and GameUpdate counts
		// it up until it passes MPDisease.immuneShockCounterMax or infection here runs out.
		get { return mData.immuneShockCounter; }
		set { mData.immuneShockCounter = value; }
	}
	
	public int unscheduledFlightCounter {
		// GameUpdate counts this down by one per tick while it is positive. UnscheduledFlight adds
		// to it, so repeated calls lengthen the remaining time.
		get { return mData.unscheduledFlightCounter; }
		set { mData.unscheduledFlightCounter = value; }
	}
		
	public int benignMimicCounter {
		// GameUpdate counts this down by one per tick. Reaching zero, or losing all infected,
		// calls BenignMimicEnd.
		get { return mData.benignMimicCounter; }
		set { mData.benignMimicCounter = value; }
	}
	
	public float diseaseSpecificLocalInfectiousness {
		// Each UnscheduledFlight call raises this by one. Nothing in this class lowers it again.
		get { return (float)mData.diseaseSpecificLocalInfectiousness; }
		set { mData.diseaseSpecificLocalInfectiousness = value; }
	}
	
	public float diseaseSpecificLocalLethality {
		// Each ImmuneShock call raises this by 2. Nothing in this class takes the increase back
		// when the shock counter ends.
		get { return (float)mData.diseaseSpecificLocalLethality; }
		set { mData.diseaseSpecificLocalLethality = value; }
	}


	
	// endregion Type Converters

	// region Test

	static public void TestLibrary()
	{
		// Builds two data objects with identical start values and changes only the observed one
		// with C# arithmetic. It then runs MPLocalDiseaseExternal.LocalDiseaseTest on the expected
		// one and compares each field pair. A field passes only when the external routine left
		// expected exactly equal to what the arithmetic gave observed. Comparisons use !=, so any
		// rounding difference counts as a failure.
		MPLocalDiseaseData expectedDiseaseData = new MPLocalDiseaseData();
		MPLocalDiseaseData observedDiseaseData = new MPLocalDiseaseData();

		// Chained assignment gives both objects the same value per field. Some numbers repeat
		// across fields; for example, H2I and D2ZOverride both start at 27.01.
		expectedDiseaseData.countryNumber = observedDiseaseData.countryNumber = 999999;
		expectedDiseaseData.diseaseID = observedDiseaseData.diseaseID = 2;
		expectedDiseaseData.killedPopulation = observedDiseaseData.killedPopulation = 3;
		expectedDiseaseData.controlledInfected = observedDiseaseData.controlledInfected = 4;
		expectedDiseaseData.zombie = observedDiseaseData.zombie = 5;
		expectedDiseaseData.uncontrolledInfected = observedDiseaseData.uncontrolledInfected = 6;
		expectedDiseaseData.prevKilled = observedDiseaseData.prevKilled = 7;
		expectedDiseaseData.prevInfected = observedDiseaseData.prevInfected = 8;
		expectedDiseaseData.prevZombie = observedDiseaseData.prevZombie = 9;
		expectedDiseaseData.prevInfectedApes = observedDiseaseData.prevInfectedApes = 10;
		expectedDiseaseData.localPriority = observedDiseaseData.localPriority = 11.01;
		expectedDiseaseData.localBonusPriority = observedDiseaseData.localBonusPriority = 12.01;
		expectedDiseaseData.localCureResearch = observedDiseaseData.localCureResearch = 13.01;
		expectedDiseaseData.cureResearchAllocation = observedDiseaseData.cureResearchAllocation = 14.01;
		expectedDiseaseData.localPriorityCounter = observedDiseaseData.localPriorityCounter = 15.01;
		expectedDiseaseData.localInfectiousness = observedDiseaseData.localInfectiousness = 16.01;
		expectedDiseaseData.localSeverity = observedDiseaseData.localSeverity = 17.01;
		expectedDiseaseData.localLethality = observedDiseaseData.localLethality = 18.01;
		expectedDiseaseData.localCorpseTransmission = observedDiseaseData.localCorpseTransmission = 19.01;
		expectedDiseaseData.localInfectedPercent = observedDiseaseData.localInfectedPercent = 20.01;
		expectedDiseaseData.deadPercent = observedDiseaseData.deadPercent = 21.01;
		expectedDiseaseData.infectedPercent = observedDiseaseData.infectedPercent = 22.01;
		expectedDiseaseData.zombiePercent = observedDiseaseData.zombiePercent = 23.01;
		expectedDiseaseData.infectedPopulationOverride = observedDiseaseData.infectedPopulationOverride = 24.01;
		expectedDiseaseData.deadPopulationOverride = observedDiseaseData.deadPopulationOverride = 25.01;
		expectedDiseaseData.maxDeadChangePerTurn = observedDiseaseData.maxDeadChangePerTurn = 26.01;
		expectedDiseaseData.H2I = observedDiseaseData.H2I = 27.01;
		expectedDiseaseData.I2D = observedDiseaseData.I2D = 28.01;
		expectedDiseaseData.D2Z = observedDiseaseData.D2Z = 29.01;
		expectedDiseaseData.I2Z = observedDiseaseData.I2Z = 30.01;
		expectedDiseaseData.H2Z = observedDiseaseData.H2Z = 31.01;
		expectedDiseaseData.H2D = observedDiseaseData.H2D = 32.01;
		expectedDiseaseData.Z2D = observedDiseaseData.Z2D = 33.01;
		expectedDiseaseData.D2ZOverride = observedDiseaseData.D2ZOverride = 27.01;
		expectedDiseaseData.I2ZOverride = observedDiseaseData.I2ZOverride = 28.01;
		expectedDiseaseData.H2ZOverride = observedDiseaseData.H2ZOverride = 29.01;
		expectedDiseaseData.H2DOverride = observedDiseaseData.H2DOverride = 30.01;
		expectedDiseaseData.Z2DOverride = observedDiseaseData.Z2DOverride = 31.01;
		expectedDiseaseData.cureRollout = observedDiseaseData.cureRollout = 32.01;
		expectedDiseaseData.borderStatusValue = observedDiseaseData.borderStatusValue = 33.01;
		expectedDiseaseData.turnsSinceBluePlane = observedDiseaseData.turnsSinceBluePlane = 34;
		expectedDiseaseData.isSuperCureCountry = observedDiseaseData.isSuperCureCountry = true;
		expectedDiseaseData.isNexus = observedDiseaseData.isNexus = true;
		expectedDiseaseData.originalPopulation = observedDiseaseData.originalPopulation = 35;
		expectedDiseaseData.uninfectedPopulation = observedDiseaseData.uninfectedPopulation = 36;
		expectedDiseaseData.flaskBroken = observedDiseaseData.flaskBroken = 37;
		expectedDiseaseData.flaskResearched = observedDiseaseData.flaskResearched = 38;
		expectedDiseaseData.flaskEmpty = observedDiseaseData.flaskEmpty = 39;
		expectedDiseaseData.I2DAdditional = observedDiseaseData.I2DAdditional = 40.1;
		
		// Modify values to control for independence: Should yield expectedDiseaseData
		observedDiseaseData.countryNumber += 1024;
		// Integer fields move by 1024, and diseaseID by 2048. Double fields are multiplied by the
		// float literal 2.45f, which C# widens to double before multiplying. For example,
		// localPriority becomes 11.01 times about 2.4500000477, roughly 26.97.
		observedDiseaseData.diseaseID += 2048;
		observedDiseaseData.killedPopulation += 1024;
		observedDiseaseData.controlledInfected += 1024;
		observedDiseaseData.zombie += 1024;
		observedDiseaseData.uncontrolledInfected += 1024;
		observedDiseaseData.prevKilled += 1024;
		observedDiseaseData.prevInfected += 1024;
		observedDiseaseData.prevZombie += 1024;
		observedDiseaseData.prevInfectedApes += 1024;
		observedDiseaseData.localPriority *= 2.45f; // Random numbers
		observedDiseaseData.localBonusPriority *= 2.45f;
		observedDiseaseData.localCureResearch *= 2.45f;
		observedDiseaseData.cureResearchAllocation *= 2.45f;
		observedDiseaseData.localPriorityCounter *= 2.45f;
		observedDiseaseData.localInfectiousness *= 2.45f;
		observedDiseaseData.localSeverity *= 2.45f;
		observedDiseaseData.localLethality *= 2.45f;
		observedDiseaseData.localCorpseTransmission *= 2.45f;
		observedDiseaseData.localInfectedPercent *= 2.45f;
		observedDiseaseData.deadPercent *= 2.45f;
		observedDiseaseData.infectedPercent *= 2.45f;
		observedDiseaseData.zombiePercent *= 2.45f;
		observedDiseaseData.infectedPopulationOverride *= 2.45f;
		observedDiseaseData.deadPopulationOverride *= 2.45f;
		observedDiseaseData.maxDeadChangePerTurn *= 2.45f;
		observedDiseaseData.H2I *= 2.45f;
		observedDiseaseData.I2D *= 2.45f;
		observedDiseaseData.D2Z *= 2.45f;
		observedDiseaseData.I2Z *= 2.45f;
		observedDiseaseData.H2Z *= 2.45f;
		observedDiseaseData.H2D *= 2.45f;
		observedDiseaseData.Z2D *= 2.45f;
		observedDiseaseData.D2ZOverride *= 2.45f;
		observedDiseaseData.I2ZOverride *= 2.45f;
		observedDiseaseData.H2ZOverride *= 2.45f;
		observedDiseaseData.H2DOverride *= 2.45f;
		observedDiseaseData.Z2DOverride *= 2.45f;
		observedDiseaseData.cureRollout *= 2.45f;
		observedDiseaseData.borderStatusValue *= 2.45f;
		observedDiseaseData.turnsSinceBluePlane += 1024;
		// Both booleans go from true to false, so their checks pass only if the external routine
		// clears them on expected.
		observedDiseaseData.isSuperCureCountry = false;
		observedDiseaseData.isNexus = false;
		observedDiseaseData.originalPopulation += 1024;
		observedDiseaseData.uninfectedPopulation += 1024;
		observedDiseaseData.flaskBroken += 1024;
		observedDiseaseData.flaskResearched += 1024;
		observedDiseaseData.flaskEmpty += 1024;
		observedDiseaseData.I2DAdditional *= 2.45f;


		// The gem bonus fields get no start value above, so both objects begin from whatever the
		// MPLocalDiseaseData constructor leaves. Observed is then shifted by a different amount
		// for each of the eight fields.
		observedDiseaseData.gemBonusInfectivity += 31.01;
		observedDiseaseData.gemBonusSeverity += 31.02;
		observedDiseaseData.gemBonusLethality += 31.03;
		observedDiseaseData.gemBonusInfectivityMultiplier += 31.04;
		observedDiseaseData.gemBonusSeverityMultiplier += 31.05;
		observedDiseaseData.gemBonusLethalityMultiplier += 31.06;
		observedDiseaseData.gemBonusLocalConditionMultiplierMin += 31.07;
		observedDiseaseData.gemBonusLocalConditionMultiplierMax += 31.08;

		// A fixed Unity random seed makes any Unity random draws during the external test repeat
		// the same way on every run.
		UnityEngine.Random.seed = 1;
		// Only expected is handed over; observed is never passed. The comparisons therefore depend
		// on this call changing the fields of expected.
		MPLocalDiseaseExternal.LocalDiseaseTest(expectedDiseaseData);


		// Each line logs SUCCEED, or a warning with FAIL, for one field. A failure does not stop
		// the run, so one call reports on every listed field.
		if(expectedDiseaseData.diseaseID != observedDiseaseData.diseaseID) { Debug.LogWarning("LocalDisease.diseaseID: TEST FAIL"); } else { Debug.Log("LocalDisease.diseaseID: TEST SUCCEED"); }
		if(expectedDiseaseData.countryNumber != observedDiseaseData.countryNumber) { Debug.LogWarning("LocalDisease.countryNumber: TEST FAIL"); } else { Debug.Log("LocalDisease.countryNumber: TEST SUCCEED"); }
		if(expectedDiseaseData.killedPopulation != observedDiseaseData.killedPopulation) { Debug.LogWarning("LocalDisease.killedPopulation: TEST FAIL"); } else { Debug.Log("LocalDisease.killedPopulation: TEST SUCCEED"); }
		if(expectedDiseaseData.controlledInfected != observedDiseaseData.controlledInfected) { Debug.LogWarning("LocalDisease.controlledInfected: TEST FAIL"); } else { Debug.Log("LocalDisease.controlledInfected: TEST SUCCEED"); }
		if(expectedDiseaseData.zombie != observedDiseaseData.zombie) { Debug.LogWarning("LocalDisease.zombie: TEST FAIL"); } else { Debug.Log("LocalDisease.zombie: TEST SUCCEED"); }
		if(expectedDiseaseData.uncontrolledInfected != observedDiseaseData.uncontrolledInfected) { Debug.LogWarning("LocalDisease.uncontrolledInfected: TEST FAIL"); } else { Debug.Log("LocalDisease.uncontrolledInfected: TEST SUCCEED"); }
		if(expectedDiseaseData.prevKilled != observedDiseaseData.prevKilled) { Debug.LogWarning("LocalDisease.prevKilled: TEST FAIL"); } else { Debug.Log("LocalDisease.prevKilled: TEST SUCCEED"); }
		if(expectedDiseaseData.prevInfected != observedDiseaseData.prevInfected) { Debug.LogWarning("LocalDisease.prevInfected: TEST FAIL"); } else { Debug.Log("LocalDisease.prevInfected: TEST SUCCEED"); }
		if(expectedDiseaseData.prevZombie != observedDiseaseData.prevZombie) { Debug.LogWarning("LocalDisease.prevZombie: TEST FAIL"); } else { Debug.Log("LocalDisease.prevZombie: TEST SUCCEED"); }
		if(expectedDiseaseData.prevInfectedApes != observedDiseaseData.prevInfectedApes) { Debug.LogWarning("LocalDisease.prevInfectedApes: TEST FAIL"); } else { Debug.Log("LocalDisease.prevInfectedApes: TEST SUCCEED"); }
		if(expectedDiseaseData.localPriority != observedDiseaseData.localPriority) { Debug.LogWarning("LocalDisease.localPriority: TEST FAIL"); } else { Debug.Log("LocalDisease.localPriority: TEST SUCCEED"); }
		if(expectedDiseaseData.localBonusPriority != observedDiseaseData.localBonusPriority) { Debug.LogWarning("LocalDisease.localBonusPriority: TEST FAIL"); } else { Debug.Log("LocalDisease.localBonusPriority: TEST SUCCEED"); }
		if(expectedDiseaseData.localCureResearch != observedDiseaseData.localCureResearch) { Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL"); } else { Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED"); }
		if(expectedDiseaseData.localCureResearch != observedDiseaseData.localCureResearch) { Debug.LogWarning("LocalDisease.localCureResearch: TEST FAIL"); } else { Debug.Log("LocalDisease.localCureResearch: TEST SUCCEED"); }
		if(expectedDiseaseData.cureResearchAllocation != observedDiseaseData.cureResearchAllocation) { Debug.LogWarning("LocalDisease.cureResearchAllocation: TEST FAIL"); } else { Debug.Log("LocalDisease.cureResearchAllocation: TEST SUCCEED"); }
		if(expectedDiseaseData.localPriorityCounter != observedDiseaseData.localPriorityCounter) { Debug.LogWarning("LocalDisease.localPriorityCounter: TEST FAIL"); } else { Debug.Log("LocalDisease.localPriorityCounter: TEST SUCCEED"); }
		if(expectedDiseaseData.localInfectiousness != observedDiseaseData.localInfectiousness) { Debug.LogWarning("LocalDisease.localInfectiousness: TEST FAIL"); } else { Debug.Log("LocalDisease.localInfectiousness: TEST SUCCEED"); }
		if(expectedDiseaseData.localSeverity != observedDiseaseData.localSeverity) { Debug.LogWarning("LocalDisease.localSeverity: TEST FAIL"); } else { Debug.Log("LocalDisease.localSeverity: TEST SUCCEED"); }
		if(expectedDiseaseData.localLethality != observedDiseaseData.localLethality) { Debug.LogWarning("LocalDisease.localLethality: TEST FAIL"); } else { Debug.Log("LocalDisease.localLethality: TEST SUCCEED"); }
		if(expectedDiseaseData.localCorpseTransmission != observedDiseaseData.localCorpseTransmission) { Debug.LogWarning("LocalDisease.localCorpseTransmission: TEST FAIL"); } else { Debug.Log("LocalDisease.localCorpseTransmission: TEST SUCCEED"); }
		if(expectedDiseaseData.localInfectedPercent != observedDiseaseData.localInfectedPercent) { Debug.LogWarning("LocalDisease.localInfectedPercent: TEST FAIL"); } else { Debug.Log("LocalDisease.localInfectedPercent: TEST SUCCEED"); }
		if(expectedDiseaseData.deadPercent != observedDiseaseData.deadPercent) { Debug.LogWarning("LocalDisease.deadPercent: TEST FAIL"); } else { Debug.Log("LocalDisease.deadPercent: TEST SUCCEED"); }
		if(expectedDiseaseData.infectedPercent != observedDiseaseData.infectedPercent) { Debug.LogWarning("LocalDisease.infectedPercent: TEST FAIL"); } else { Debug.Log("LocalDisease.infectedPercent: TEST SUCCEED"); }
		if(expectedDiseaseData.zombiePercent != observedDiseaseData.zombiePercent) { Debug.LogWarning("LocalDisease.zombiePercent: TEST FAIL"); } else { Debug.Log("LocalDisease.zombiePercent: TEST SUCCEED"); }
		if(expectedDiseaseData.infectedPopulationOverride != observedDiseaseData.infectedPopulationOverride) { Debug.LogWarning("LocalDisease.infectedPopulationOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.infectedPopulationOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.deadPopulationOverride != observedDiseaseData.deadPopulationOverride) { Debug.LogWarning("LocalDisease.deadPopulationOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.deadPopulationOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.maxDeadChangePerTurn != observedDiseaseData.maxDeadChangePerTurn) { Debug.LogWarning("LocalDisease.maxDeadChangePerTurn: TEST FAIL"); } else { Debug.Log("LocalDisease.maxDeadChangePerTurn: TEST SUCCEED"); }
		if(expectedDiseaseData.H2I != observedDiseaseData.H2I) { Debug.LogWarning("LocalDisease.H2I: TEST FAIL"); } else { Debug.Log("LocalDisease.H2I: TEST SUCCEED"); }
		if(expectedDiseaseData.I2D != observedDiseaseData.I2D) { Debug.LogWarning("LocalDisease.I2D: TEST FAIL"); } else { Debug.Log("LocalDisease.I2D: TEST SUCCEED"); }
		if(expectedDiseaseData.D2Z != observedDiseaseData.D2Z) { Debug.LogWarning("LocalDisease.D2Z: TEST FAIL"); } else { Debug.Log("LocalDisease.D2Z: TEST SUCCEED"); }
		if(expectedDiseaseData.I2Z != observedDiseaseData.I2Z) { Debug.LogWarning("LocalDisease.I2Z: TEST FAIL"); } else { Debug.Log("LocalDisease.I2Z: TEST SUCCEED"); }
		if(expectedDiseaseData.H2Z != observedDiseaseData.H2Z) { Debug.LogWarning("LocalDisease.H2z: TEST FAIL"); } else { Debug.Log("LocalDisease.H2z: TEST SUCCEED"); }
		if(expectedDiseaseData.H2D != observedDiseaseData.H2D) { Debug.LogWarning("LocalDisease.H2D: TEST FAIL"); } else { Debug.Log("LocalDisease.H2D: TEST SUCCEED"); }
		if(expectedDiseaseData.Z2D != observedDiseaseData.Z2D) { Debug.LogWarning("LocalDisease.Z2D: TEST FAIL"); } else { Debug.Log("LocalDisease.Z2D: TEST SUCCEED"); }
		if(expectedDiseaseData.D2ZOverride != observedDiseaseData.D2ZOverride) { Debug.LogWarning("LocalDisease.D2ZOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.D2ZOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.I2ZOverride != observedDiseaseData.I2ZOverride) { Debug.LogWarning("LocalDisease.I2ZOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.I2ZOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.H2ZOverride != observedDiseaseData.H2ZOverride) { Debug.LogWarning("LocalDisease.H2ZOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.H2ZOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.H2DOverride != observedDiseaseData.H2DOverride) { Debug.LogWarning("LocalDisease.H2DOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.H2DOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.Z2DOverride != observedDiseaseData.Z2DOverride) { Debug.LogWarning("LocalDisease.Z2DOverride: TEST FAIL"); } else { Debug.Log("LocalDisease.Z2DOverride: TEST SUCCEED"); }
		if(expectedDiseaseData.cureRollout != observedDiseaseData.cureRollout) { Debug.LogWarning("LocalDisease.cureRollout: TEST FAIL"); } else { Debug.Log("LocalDisease.cureRollout: TEST SUCCEED"); }
		if(expectedDiseaseData.borderStatusValue != observedDiseaseData.borderStatusValue) { Debug.LogWarning("LocalDisease.borderStatusValue: TEST FAIL"); } else { Debug.Log("LocalDisease.borderStatusValue: TEST SUCCEED"); }
		if(expectedDiseaseData.turnsSinceBluePlane != observedDiseaseData.turnsSinceBluePlane) { Debug.LogWarning("LocalDisease.turnsSinceBluePlane: TEST FAIL"); } else { Debug.Log("LocalDisease.turnsSinceBluePlane: TEST SUCCEED"); }
		if(expectedDiseaseData.isSuperCureCountry != observedDiseaseData.isSuperCureCountry) { Debug.LogWarning("LocalDisease.isSuperCureCountry: TEST FAIL"); } else { Debug.Log("LocalDisease.isSuperCureCountry: TEST SUCCEED"); }
		if(expectedDiseaseData.isNexus != observedDiseaseData.isNexus) { Debug.LogWarning("LocalDisease.isNexus: TEST FAIL"); } else { Debug.Log("LocalDisease.isNexus: TEST SUCCEED"); }
		if(expectedDiseaseData.originalPopulation != observedDiseaseData.originalPopulation) { Debug.LogWarning("LocalDisease.originalPopulation: TEST FAIL"); } else { Debug.Log("LocalDisease.originalPopulation: TEST SUCCEED"); }
		if(expectedDiseaseData.uninfectedPopulation != observedDiseaseData.uninfectedPopulation) { Debug.LogWarning("LocalDisease.uninfectedPopulation: TEST FAIL"); } else { Debug.Log("LocalDisease.uninfectedPopulation: TEST SUCCEED"); }
		if(expectedDiseaseData.flaskBroken != observedDiseaseData.flaskBroken) { Debug.LogWarning("LocalDisease.flaskBroken: TEST FAIL"); } else { Debug.Log("LocalDisease.flaskBroken: TEST SUCCEED"); }
		if(expectedDiseaseData.flaskResearched != observedDiseaseData.flaskResearched) { Debug.LogWarning("LocalDisease.flaskResearched: TEST FAIL"); } else { Debug.Log("LocalDisease.flaskResearched: TEST SUCCEED"); }
		if(expectedDiseaseData.flaskEmpty != observedDiseaseData.flaskEmpty) { Debug.LogWarning("LocalDisease.flaskEmpty: TEST FAIL"); } else { Debug.Log("LocalDisease.flaskEmpty: TEST SUCCEED"); }
		if(expectedDiseaseData.I2DAdditional != observedDiseaseData.I2DAdditional) { Debug.LogWarning("LocalDisease.I2DAdditional: TEST FAIL"); } else { Debug.Log("LocalDisease.I2DAdditional: TEST SUCCEED"); }

		// The last eight checks cover the MP-only gem bonus fields changed above.
		if(expectedDiseaseData.gemBonusInfectivity != observedDiseaseData.gemBonusInfectivity) { Debug.LogWarning("LocalDisease.gemBonusInfectivity: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusInfectivity: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusSeverity != observedDiseaseData.gemBonusSeverity) { Debug.LogWarning("LocalDisease.gemBonusSeverity: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusSeverity: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusLethality != observedDiseaseData.gemBonusLethality) { Debug.LogWarning("LocalDisease.gemBonusLethality: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusLethality: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusInfectivityMultiplier != observedDiseaseData.gemBonusInfectivityMultiplier) { Debug.LogWarning("LocalDisease.gemBonusInfectivityMultiplier: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusInfectivityMultiplier: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusSeverityMultiplier != observedDiseaseData.gemBonusSeverityMultiplier) { Debug.LogWarning("LocalDisease.gemBonusSeverityMultiplier: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusSeverityMultiplier: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusLethalityMultiplier != observedDiseaseData.gemBonusLethalityMultiplier) { Debug.LogWarning("LocalDisease.gemBonusLethalityMultiplier: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusLethalityMultiplier: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusLocalConditionMultiplierMin != observedDiseaseData.gemBonusLocalConditionMultiplierMin) { Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMin: TEST SUCCEED"); }
		if(expectedDiseaseData.gemBonusLocalConditionMultiplierMax != observedDiseaseData.gemBonusLocalConditionMultiplierMax) { Debug.LogWarning("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST FAIL"); } else { Debug.Log("LocalDisease.gemBonusLocalConditionMultiplierMax: TEST SUCCEED"); }
	}
	
	// endregion Test
	
	MPDisease mpDisease
	{
		// Casts the base disease to MPDisease so its mData and ability maxima can be reached. The
		// cast throws if this object is ever paired with a disease of another type.
		get
		{ return (MPDisease)this.disease; }
	}

	MPCountry mpCountry
	{
		// Same idea for the country. GameUpdate also declares a local of this name that shadows
		// this property inside its body.
		get
		{ return (MPCountry)this.country; }
	}
	
	
	/// <summary>
	/// Runs once per tick for this disease in this country. Gem bonuses are rebuilt before
	/// LocalDiseaseUpdate because they live in mData, which that call receives. The ability
	/// counters are handled last, after both external passes and the first-infection bookkeeping.
	/// </summary>
	public override void GameUpdate()
	{
		//NeutralPlusMP
		MPWorld world = (MPWorld)World.instance;

		// Both flags are recomputed every tick by comparing this country with the disease's
		// current choices, so they follow any change there with no extra bookkeeping.
		isSuperCureCountry = disease.superCureCountry == country;
		isNexus = disease.nexus == country;

		// Bonuses reset to 0 for sums and 1 for products, and the local condition range resets to
		// 0. Gems that ended, paused or were destroyed therefore leave nothing behind from earlier
		// ticks.
		gemBonusSeverity = 0;
		gemBonusLethality = 0;
		gemBonusInfectivity = 0;

		gemBonusSeverityMultiplier = 1;
		gemBonusLethalityMultiplier = 1;
		gemBonusInfectivityMultiplier = 1;
		
		gemBonusLocalConditionMultiplierMax = 0;
		gemBonusLocalConditionMultiplierMin = 0;

		// Same cast as the mpCountry property; the local shadows it for the rest of the method.
		MPCountry mpCountry = (MPCountry)country;
		
		// Cleared before use, so only this tick's smashing gems decide what is destroyed.
		toDestroy.Clear();
		

		//See if any of the gems should destroy the others
		for (int i = 0; i < mpCountry.activeGemEffects.Count; i++) {
			// A gem with smashGems marks every other entry, matched by index so only itself is
			// spared. The Contains check keeps each entry in the list once. Example: A smashing,
			// B, C gives toDestroy = [B, C]. If B also smashes, A is added on B's turn and all
			// three are destroyed.
			GemEffect activePlus = mpCountry.activeGemEffects[i];
			
			//Handle smashing of gems
			if (activePlus.smashGems) {
				for (int j = 0; j < mpCountry.activeGemEffects.Count; j++) {
					GemEffect otherActivePlus = mpCountry.activeGemEffects[j];
					
					if (i != j && !toDestroy.Contains (otherActivePlus)) {
						toDestroy.Add (otherActivePlus);
					}
				}
			}
		}

		//Loop through the gem effects in this country and see what the net gem bonus is for this disease
		for (int i = 0; i < mpCountry.activeGemEffects.Count; i++) {
			// The second pass counts only effects that are neither paused (pauseTime > 0) nor
			// marked for destruction in the first pass.
			GemEffect activePlus = mpCountry.activeGemEffects[i];
			if (activePlus.pauseTime > 0 || toDestroy.Contains(activePlus)) {
				continue;
			}

			// Only positive modifiers count. Additive modifiers sum, and multiplying ones multiply
			// onto the 1 set above. Example: infectivity gems of 0.5 additive plus 1.2 and 1.5
			// multiplying give gemBonusInfectivity 0.5 and gemBonusInfectivityMultiplier 1.8.
			if (activePlus.infectivityModifer > 0) {
				if (activePlus.isInfectityAMultiplyer) {
					gemBonusInfectivityMultiplier *= activePlus.infectivityModifer;
				}
				else {
					gemBonusInfectivity += activePlus.infectivityModifer;
				}
			}
			
			// Lethality follows the same additive or multiplying rule, chosen per gem by
			// isLethalityAMultiplyer.
			if (activePlus.lethalityModifer > 0) {
				if (activePlus.isLethalityAMultiplyer) {
					gemBonusLethalityMultiplier *= activePlus.lethalityModifer;
				}
				else {
					gemBonusLethality += activePlus.lethalityModifer;
				}
			}
			
			// Severity follows the same rule again, chosen per gem by isSeverityAMultiplyer.
			if (activePlus.severityModifer > 0) {
				if(activePlus.isSeverityAMultiplyer){
					gemBonusSeverityMultiplier *= activePlus.severityModifer;
				}
				else {
					gemBonusSeverity += activePlus.severityModifer;
				}
			}

			// Assigned, not combined: the last counted gem in list order sets both ends of the
			// range. Skipped gems never touch it, so with none counted it stays 0.
			gemBonusLocalConditionMultiplierMin = activePlus.localConditionMultiplierMin;
			gemBonusLocalConditionMultiplierMax = activePlus.localConditionMultiplierMax;
		}

		//Delete any gems smashed
		foreach (GemEffect getRidOfMe in toDestroy) {
			// Destruction happens only after both scans. A smashed gem is still in the list while
			// bonuses are summed, but it adds nothing because the second scan skipped it.
			getRidOfMe.Destroy();
		}
		
		// The first external pass receives the local, country and disease data objects. The gem
		// bonuses written above reach it through this object's mData.
		MPLocalDiseaseExternal.LocalDiseaseUpdate(this.mData, this.mpCountry.mData, this.mpDisease.mData);

		//NeutralPlusMP, add nexus bonus
		if (allInfected < 1 && country.currentPopulation > 0) {
			// Runs only when nothing here is infected yet and the country still has people. Each
			// infected neighbour gets a LandTransfer roll using both sides' local and country data
			// and the world land-route multiplier. allInfected is read once before the loop, so
			// several neighbours can each succeed in the same tick.
			foreach (Country n in country.neighbours) {

				LocalDisease nLC = disease.GetLocalDisease(n);
				// Neighbours with no infected people of this disease are skipped without a roll.
				if (nLC.allInfected < 1) {
					continue;
				}

				if (MPLocalDiseaseExternal.LandTransfer(mpDisease.mData, this.mData, this.mpCountry.mData, ((MPLocalDisease)nLC).mData, ((MPCountry)n).mData, World.instance.landRoutesMult)) {
					// A successful roll moves a random count from ModelUtils.IntRand(1, 10) into
					// this country for this disease.
					mpCountry.TransferInfected(ModelUtils.IntRand(1, 10), disease);											
				}
			}
		}

		if(this.isSuperCureCountry && !disease.cureFlag){
			// Only the disease's super cure country counts up, and only until the cure exists. A
			// plane launches once the count passes 21, awareness is above 0.5, public order is
			// positive and a random roll succeeds.
			mData.turnsSinceBluePlane++;
			// The roll draws from 0 to 1.3 and must land below spread times priority. Example: 1e9
			// infected, 0.5e9 dead, a world population of 7e9 and globalPriority 50 give (1e9 +
			// 1e9) / 7e9 * 50 / 100 ≈ 0.143, about an 11 percent chance per tick.
			if (mData.turnsSinceBluePlane > 21 && disease.globalAwareness > 0.5f && country.publicOrder > 0.0f && ModelUtils.FloatRand(0.0f, 1.3f) < (((disease.totalInfected + disease.totalDead * 2f) / world.totalPopulation) * disease.globalPriority / 100f))
			{
				// The count resets even when no target is found below. The next attempt then needs
				// 22 more ticks before the count passes 21 again.
				turnsSinceBluePlane = 0;
				
				//NeutralPlusMP
				Country infectedCountry = disease.GetInfectedCountry(country);
				// If GetInfectedCountry returns null, no plane is made this time.
				if(infectedCountry != null){
					// A cure airplane acting for this disease, routed from this country to the
					// infected target and added to the world's vehicles.
					Vehicle plane = Vehicle.Create();
					plane.type = Vehicle.EVehicleType.Airplane;
					plane.subType = Vehicle.EVehicleSubType.Cure;
					plane.actingDisease = disease;
					plane.SetRoute(country, infectedCountry);
					World.instance.AddVehicle(plane);
				}
			}
		}

		// The second external pass runs after any land transfer and cure plane, on the same three
		// data objects.
		MPLocalDiseaseExternal.LocalDiseaseUpdateSecond(this.mData, this.mpCountry.mData, this.mpDisease.mData);
		// With two or more local diseases here, the opponent is whichever of the first two entries
		// is not this one. Entries after index 1 are never chosen.
		MPLocalDisease opponentLocalDisease = null;
		MPDisease opponentMPDisease = null;
		if(this.country.localDiseases.Count > 1) {
			if(this.country.localDiseases[0] == this) {
				opponentLocalDisease = this.country.localDiseases[1] as MPLocalDisease;
			}
			else {
				opponentLocalDisease = this.country.localDiseases[0] as MPLocalDisease;
			}

			opponentMPDisease = opponentLocalDisease.disease as MPDisease;

			if(opponentMPDisease.DominationFlag > 0) { //This is for the conflicting application of neighborhood spread and target country
				
			}
		}
		// Everything in this block runs only while this disease has infected people here.
		if(allInfected > 0) {
			// infectBonusShown makes this run once per instance. It counts a bubble on the
			// disease, calls MPWorld.UpdateNexus when the country's nexus belongs to a different
			// disease, and adds an infect bonus icon.
			if (!infectBonusShown) {
				infectBonusShown = true;
				disease.numInfectBubblesWithoutTouch++;
				if (country.diseaseNexus != null && country.diseaseNexus != disease) //NeutralPlus: data update
				{
					(World.instance as MPWorld).UpdateNexus(disease, country);
				}
				
				BonusIcon bonus = new BonusIcon(disease, country,
				                                BonusIcon.EBonusIconType.INFECT);
				world.AddBonusIcon(bonus);
				
				// isFirstInfected goes to this disease only if no other local disease in the
				// country already has it. When two diseases arrive in the same tick, update order
				// decides: the one updated first sets the flag, and the later one then finds it
				// set.
				bool isMiscountry = true;
				for(int i = 0; i < country.localDiseases.Count; i++) {
					if(country.localDiseases[i] != this) {
						MPLocalDisease testLDisease = (MPLocalDisease)country.localDiseases[i];
						if(testLDisease.isFirstInfected) {
							isMiscountry = false;
							break;
						}
					}
				}
				if(isMiscountry) {
					isFirstInfected = true;
				}
			}
			if(!checkedFirstFullInfection) {
				// Full infection means infected plus the country's dead reach the original
				// population. For example, 600 infected and 400 dead out of 1000 qualifies.
				if(this.allInfected + this.country.deadPopulation >= this.country.originalPopulation) {
					checkedFirstFullInfection = true;
					
					// Same first-wins rule as above, applied to isFirstFullInfected.
					bool isMiscountry = true;
					for(int i = 0; i < country.localDiseases.Count; i++) {
						if(country.localDiseases[i] != this) {
							MPLocalDisease testLDisease = (MPLocalDisease)country.localDiseases[i];
							if(testLDisease.isFirstFullInfected) {
								isMiscountry = false;
								break;
							}
						}
					}
					if(isMiscountry) {
						isFirstFullInfected = true;
					}
				}
			}
		}
		
		//mp specific
		if(immuneShockCounter > 0) {
			// Counts up from 1 each tick. With immuneShockCounterMax 5, it ends on the tick it
			// reaches 6, or earlier once no infected remain.
			immuneShockCounter++;
			
			if(immuneShockCounter > this.mpDisease.immuneShockCounterMax
			   || (uncontrolledInfected + controlledInfected) <= 0) 
			{
				immuneShockCounter = 0;
				// Finds the immune shock UI object on this country's view and sets its timer to
				// 0.00001f. The break means only the first match is touched.
				foreach(TimedObject aa in
				        CInterfaceManager.instance.aaObjects)
				{
					if(aa.abiltyType ==
					   EAbilityType.immune_shock &&
					   aa.countryView != null &&	aa.countryView == CInterfaceManager.instance.GetCountryView(country.id))
					{
						aa.timer = 0.00001f;
						break;
					}
				}
			}				
		}
		
		if(unscheduledFlightCounter > 0) {
			// Only counts down here; nothing else happens when it reaches 0.
			unscheduledFlightCounter--;
		}
		
		if(benignMimicCounter > 0) {
			// Counts down and ends the mimic on the tick it reaches 0; with benignCounterMax 3
			// that is the third GameUpdate after BenignMimic. Losing all infected ends it early.
			benignMimicCounter--;
			if(benignMimicCounter == 0 || (uncontrolledInfected + controlledInfected) <= 0) {
				BenignMimicEnd();
			}
		}		
	}
	
	public override float GetPublicOrderEffect()
	{
		// Delegates to MPCountryExternal with this disease's local data and narrows the double
		// result to float.
		return (float)MPCountryExternal.GetPublicOrderEffect(this.mData);
	}
	
	public void ImmuneShock() {
		// Starts or restarts the shock at 1, so a running shock begins its count again. The
		// lethality increase applies on every call, so two calls add 4.
		this.immuneShockCounter = 1;
		this.diseaseSpecificLocalLethality+=2;
	}
	
	public void UnscheduledFlight() {
		// Adds to the counter instead of restarting it: two calls with unscheduledCounterMax 10
		// give 20 ticks. The infectiousness increase stacks the same way.
		this.unscheduledFlightCounter+=this.mpDisease.unscheduledCounterMax;
		this.diseaseSpecificLocalInfectiousness++;
		this.maxDeadChangePerTurn = 0;
	}
	
	public void BenignMimic() {
		// Sets rather than adds, so a second call restarts the countdown at benignCounterMax. It
		// still notifies the country and adds one to benignMimicCount each time.
		this.benignMimicCounter = this.mpDisease.benignCounterMax;
		((MPCountry)country).BenignMimic(this);
		
		this.benignMimicCount++;
	}
	
	public void BenignMimicEnd() {
		// Zeroing the counter first means the GameUpdate countdown will not call this again.
		// Because the method is public, it can also be called directly to end the mimic early.
		this.benignMimicCounter = 0;
		((MPCountry)country).BenignMimicEnd(this);
		// Sets the timer of the first benign mimic UI object on this country's view to 0.00001f;
		// the break leaves any later match unchanged.
		foreach(TimedObject aa in
		        CInterfaceManager.instance.aaObjects)
		{
			if(aa.abiltyType ==
			   EAbilityType.benign_mimic &&	aa.countryView != null &&	aa.countryView == CInterfaceManager.instance.GetCountryView(country.id))
			{
				aa.timer = 0.00001f;
				break;
			}
		}
	}
}
