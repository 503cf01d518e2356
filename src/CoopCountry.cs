/*
 * Holds one country's simulation state and moves its population between buckets. Nearly all state
 * lives in a CoopCountryData object, mData: the overridden Country properties read and write it,
 * and the same object is handed to the CoopCountryExternal and CoopLocalDiseaseExternal routines.
 * Population moves go through TransferPopulation, which picks a single-infection or a
 * multiple-infection model. Per-path PopulationPipe objects hold fractional amounts until a whole
 * person can move. GameUpdate runs per tick and recomputes percentages, public order, air and sea
 * traffic and the infected totals. The vehicle, lab, nuke and ability handlers feed into the same
 * transfer methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class CoopCountry : Country
{
	/// <summary>
	/// Backing store for every overridden state property below, and the object passed to the
	/// external routines. Float properties cast the stored value on read. State held in plain
	/// fields of this class, such as gem effects and the nexus timers, is not part of it.
	/// </summary>
	public CoopCountryData mData;

	private Vehicle landedVehicle;

	public CoopCountry()
	{
		this.mData = new CoopCountryData();
	}

	public override int countryNumber
	{
		get { return this.mData.countryNumber; }
		set { this.mData.countryNumber = value; }
	}

	public override float closedBorderOpacity
	{
		get { return (float)this.mData.closedBorderOpacity; }
		set { this.mData.closedBorderOpacity = value; }
	}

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
		set { this.mData.healthyPopulation = value;}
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

	/// <summary>
	/// Kept outside mData and marked NonSerialized, so gem effects do not travel with the
	/// serialized country data. AddGem and RemoveGem are the only writers in this class.
	/// </summary>
	[NonSerialized]
	public List<GemEffect> activeGemEffects = new List<GemEffect>();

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
		get
		{
			return this.mData.totalZombie;
		}

		set
		{
			this.mData.totalZombie = value;
		}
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
		set
		{
			this.mData.apeOriginalPopulation = value;
		}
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

	public override string id
	{
		get { return this.mData.id; }
		set { this.mData.id = value; }
	}

	/// <summary>
	/// Derived only from whether diseaseNexus is set. Assigning to it has no effect.
	/// </summary>
	public bool isAnyNexus
	{
		get { return this.diseaseNexus != null; }
		set {}
	}

	/// <summary>
	/// Duplicates are allowed. RemoveGem takes out one matching entry per call, and removing an
	/// absent effect leaves the list unchanged.
	/// </summary>
	public void AddGem(GemEffect effect)
	{
		this.activeGemEffects.Add(effect);
	}

	public void RemoveGem(GemEffect effect)
	{
		this.activeGemEffects.Remove(effect);
	}

	/// <summary>
	/// Self-check for CoopCountryExternal.CountryTest. The objects a and b start identical, then b
	/// is edited by hand into the state CountryTest is expected to produce from a. Each field is
	/// compared with exact equality, and each comparison logs a success or a warning. id is set on
	/// both objects but never compared.
	/// </summary>
	public static void TestLibrary()
	{
		CoopCountryData a = new CoopCountryData();
		CoopCountryData b = new CoopCountryData();
		a.id = b.id = "wibble";
		a.totalZombie = b.totalZombie = 9912318237L;
		a.battleVictoryCount = b.battleVictoryCount = (double)0.5f;
		a.urban = b.urban = true;
		a.publicOrder = b.publicOrder = (double)0.7f;
		a.airport = b.airport = false;
		a.apeColonyStatus = b.apeColonyStatus = EApeColonyState.APE_COLONY_ACTIVE;
		a.labDailyResearch = b.labDailyResearch = (double)124f;
		a.localDanger = b.localDanger = (double)20f;
		// Integer division: 9912318237 / 10 gives 991231823, the value test 1 expects CountryTest
		// to leave in a.totalZombie.
		b.totalZombie /= 10L;
		b.battleVictoryCount = b.battleVictoryCount + (double)0.1f;
		b.urban = false;
		b.publicOrder = b.publicOrder - (double)0.06999f;
		b.airport = true;
		b.apeColonyStatus = EApeColonyState.APE_COLONY_DESTROYED;
		b.labDailyResearch = b.labDailyResearch + (double)19f;
		b.localDanger = b.localDanger - (double)2f;
		// Only a is passed to the external code, so b serves purely as the expected result.
		CoopCountryExternal.CountryTest(a);
		if (b.totalZombie != a.totalZombie)
		{
			Debug.LogWarning("COUNTRY TEST 1 FAIL: " + b.totalZombie + " != " + a.totalZombie);
		}
		else
		{
			Debug.Log("COUNTRY TEST 1 SUCCESS");
		}
		if (b.battleVictoryCount != a.battleVictoryCount)
		{
			Debug.LogWarning("COUNTRY TEST 2 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 2 SUCCESS");
		}
		if (a.urban != b.urban)
		{
			Debug.LogWarning("COUNTRY TEST 3 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 3 SUCCESS");
		}
		if (a.publicOrder != b.publicOrder)
		{
			Debug.LogWarning("COUNTRY TEST 4 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 4 SUCCESS");
		}
		if (a.airport != b.airport)
		{
			Debug.LogWarning("COUNTRY TEST 5 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 5 SUCCESS");
		}
		if (a.labDailyResearch != b.labDailyResearch)
		{
			Debug.LogWarning("COUNTRY TEST 6 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 6 SUCCESS");
		}
		if (a.apeColonyStatus != b.apeColonyStatus)
		{
			Debug.LogWarning("COUNTRY TEST 7 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 7 SUCCESS");
		}
		if (a.localDanger != b.localDanger)
		{
			Debug.LogWarning("COUNTRY TEST 8 FAIL");
		}
		else
		{
			Debug.Log("COUNTRY TEST 8 SUCCESS");
		}
	}

	/// <summary>
	/// Latches true on the first tick the nexus disease has any local infection. The nexus is
	/// therefore destroyed only after infection has appeared and then fallen back to zero.
	/// Initialise resets it.
	/// </summary>
	private bool nexusInfectionStarted = false;

	/// <summary>
	/// Ticks left until the next nexus DNA bubble attempt. It starts at 0, so the first decrement
	/// makes it negative and the first attempt waits one full random interval.
	/// </summary>
	int ticksToNexusDnaSpawnTime = 0;

	/// <summary>
	/// Resets the country after the base reset. Local disease records are dropped, the whole
	/// original population becomes healthy, public order is set to full, and borders, airports and
	/// ports are all open.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise();

		this.localDiseases.Clear();
		// originalPopulation must already hold its value in mData, because healthyPopulation is
		// copied from it here.
		this.mData.healthyPopulation = this.mData.originalPopulation;
		this.mData.publicOrder = 1.0f;
		this.mData.govActionsAllowed = true;
		this.mData.borderStatus = this.mData.airportStatus = this.mData.portStatus = true;
		this.mData.doubleInfected = false;
		this.nexusInfectionStarted = false;
	}

    /// <summary>
    /// Moves all of acting's controlled infected onto target and clears both diseases' uncontrolled
    /// counts, so acting holds no infected here afterwards. Neither local record lookup is checked,
    /// so both records must exist.
    /// </summary>
    public void TransferAllInfected(Disease acting, Disease target)
    {
        LocalDisease ld_acting = GetLocalDisease(acting);
        LocalDisease ld_target = GetLocalDisease(target);
        ld_target.controlledInfected += ld_acting.controlledInfected;
        ld_target.uncontrolledInfected = 0;
        ld_acting.controlledInfected = 0;
        ld_acting.uncontrolledInfected = 0;
    }

    /// <summary>
    /// Entry point for population moves; the world's allowMultipleInfections flag picks the model.
    /// defenderKillAttribution is forwarded only to the multiple-infection path, so it has no
    /// effect when that flag is off.
    /// </summary>
    override public double TransferPopulation(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
    {
		bool multiInfection = ((CoopWorld)World.instance).allowMultipleInfections;
		if (multiInfection)
		{
			return TransferPopulationMultipleInfection(number, PT_from, acting, PT_to, defenderKillAttribution);
        }
        return TransferPopulationSingleInfection(number, PT_from, acting, PT_to);
    }

    /// <summary>
    /// Single-infection model: each person is healthy, dead or controlled-infected by one disease.
    /// Returns the whole-person shortfall when the source bucket holds less than the amount drawn
    /// from the pipe.
    /// </summary>
    public double TransferPopulationSingleInfection(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to)
    {
        long transferAmount = (long)number;
        // A negative amount means the reverse move. The two types swap and the amount turns
        // positive, so -5 from HEALTHY to DEAD is handled as 5 from DEAD to HEALTHY.
        if (number < 0)
        {
            EPopulationType temp = PT_from;
            PT_from = PT_to;
            PT_to = temp;
            number = -number;
        }

        LocalDisease localActing = null;
        if (acting != null)
        {
            localActing = acting.GetLocalDisease(this);
        }

        // Logs the first infection of this disease here. The && stops evaluation unless PT_to is
        // INFECTED, but for infected moves localActing is read, so acting must be non-null.
        if ((PT_to == EPopulationType.INFECTED && localActing.allInfected == 0 && number > 0))
        {
            Debug.Log(acting.name + " just transferred: " + number + " in " + this.id);
        }
        // Each disease/from/to combination has its own pipe that carries fractions between calls.
        // Example: with 0.4 stored, adding 0.8 gives 1.2, one person moves now and 0.2 waits for
        // the next call.
        PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
        pipe.Add(number);

        transferAmount = (long)pipe.val;

        // Only the whole part is drained. A pipe value below one moves nobody this call and keeps
        // its balance.
        if (transferAmount > 0)
        {
            pipe.Add(-transferAmount);
        }
        else
        {
            transferAmount = 0;
        }

        double leftOver = 0;
        if (transferAmount != 0)
        {
            // NONE as a source adds people to the country: originalPopulation grows, and the
            // amount lands in the destination bucket with no source clamp.
            if (PT_from == EPopulationType.NONE)
                originalPopulation += transferAmount;
            if (PT_from == EPopulationType.HEALTHY)
            {
                // Clamps to what the source holds and reports the excess as leftOver instead of
                // driving the bucket negative. Example: asking for 10 with 7 healthy moves 7 and
                // returns 3.
                if (transferAmount > healthyPopulation)
                {
                    leftOver = transferAmount - healthyPopulation;
                    transferAmount = healthyPopulation;
                }
                healthyPopulation -= transferAmount;
            }
            else if (PT_from == EPopulationType.DEAD)
            {
                if (transferAmount > deadPopulation)
                {
                    leftOver = transferAmount - deadPopulation;
                    transferAmount = deadPopulation;
                }
                deadPopulation -= transferAmount;
                // Dead people leaving also lower this disease's kill tally, which is floored at
                // zero. DEAD and INFECTED sources therefore need a non-null acting.
                if (transferAmount > localActing.killedPopulation)
                {
                    localActing.killedPopulation = 0;
                }
                else
                {
                    localActing.killedPopulation -= transferAmount;
                }
            }
            else if (PT_from == EPopulationType.INFECTED)
            {
                // In this model only the acting disease's controlled infected can leave.
                if (transferAmount > localActing.controlledInfected)
                {
                    leftOver = (transferAmount - localActing.controlledInfected);
                    transferAmount = localActing.controlledInfected;
                }
                localActing.controlledInfected -= transferAmount;
            }
            else if (PT_from != EPopulationType.NONE)
            {
                Debug.LogError("UNHANDLED 'from' POP TYPE: " + PT_from);
            }

            // The clamped amount, not the requested one, is added to the destination. Population
            // is therefore conserved between the two buckets, except when NONE is involved.
            if (PT_to == EPopulationType.HEALTHY)
            {
                healthyPopulation += transferAmount;
            }
            else if (PT_to == EPopulationType.DEAD)
            {
                deadPopulation += transferAmount;
                localActing.killedPopulation += transferAmount;
            }
            else if (PT_to == EPopulationType.INFECTED)
            {
                localActing.controlledInfected += transferAmount;
            }
            else if (PT_to == EPopulationType.NONE)
            {
                originalPopulation -= transferAmount;
            }
            else
            {
                Debug.LogError("UNHANDLED 'to' POP TYPE: " + PT_to);
            }
        }
        // leftOver is a whole number of people even though it is returned as a double; the
        // fractional remainder stays in the pipe.
        return leftOver;
    }
    /// <summary>
    /// Multiple-infection model with two infected kinds per disease: controlled and uncontrolled.
    /// The code ties one disease's uncontrolled infected to people the other disease holds as
    /// controlled, capping and removing them together. The source branch first fills four gain
    /// tallies, the destination branch then applies them, and the shortfall is returned.
    /// </summary>
    public double TransferPopulationMultipleInfection(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
    {
        if (number < 0)
        {
            EPopulationType temp = PT_from;
            PT_from = PT_to;
            PT_to = temp;
            number = -number;
        }

		// The explicit cast throws if the local record is not a CoopLocalDisease.
		CoopDisease coopActing = acting as CoopDisease;
        CoopLocalDisease coopLDActing = (CoopLocalDisease)GetLocalDisease(coopActing);
        
        // Same pipe accumulation as the single-infection path. A zero whole part returns at once
        // and keeps the pipe balance.
        PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
        pipe.Add(number);

        long transferAmount = (long)pipe.val;

        if (transferAmount > 0)
        {
            pipe.Add(-transferAmount);
        }
        else
        {
            transferAmount = 0;
        }

        if (transferAmount == 0)
        {
            return 0;
        }

        long leftOver = 0;

        // Tallies filled per source and applied per destination. allInfected holds new controlled
        // infections or plain moves out of healthy or dead. The uncontrolled and controlled
        // tallies hold the two infected kinds split off from infected sources.
        long controlledInfectedGainChange = 0;
        long uncontrolledInfectedGainChange = 0;
        long sharedInfectedGainChange = 0;
        long allInfectedGainChange = 0;

        if (PT_from == EPopulationType.NONE)
            originalPopulation += transferAmount;
        if (PT_from == EPopulationType.HEALTHY)
        {
            //As the Biblical Rapture continues (affects more and more people), the initial share/uncontrolled infections will be in the un-infected population
            if (PT_to == EPopulationType.INFECTED && coopLDActing.immuneShockCounter > 0)
            {
                // Example: 50 becomes 200 while immune shock is active, before the clamp to the
                // acting disease's uninfected pool.
                transferAmount *= 4;
            }
			// uninfectedPopulation is the acting disease's pool of people it has not infected.
			// This clamp records no leftOver.
			if (transferAmount > coopLDActing.uninfectedPopulation)
			{
                transferAmount = coopLDActing.uninfectedPopulation;
 			}
            

            if (PT_to == EPopulationType.INFECTED)
            {
                // The ratio healthy / acting-uninfected splits new infections. That share comes
                // from fully healthy people and becomes controlled; the rest comes from people the
                // other disease controls and becomes uncontrolled. Example: 800 healthy of 1000
                // uninfected with 100 to move gives 80 and 20.
                double maxControlledInfectedRatio = 0;
                if (coopLDActing.uninfectedPopulation > 0)
                {
                    //getting max amount of controlled infecteds we can spawn
                    maxControlledInfectedRatio = Mathf.Clamp01((float)(healthyPopulation) / (1.0f*coopLDActing.uninfectedPopulation));
                }
                allInfectedGainChange = ModelUtils.RoundToLong(transferAmount * maxControlledInfectedRatio);
                if (allInfectedGainChange > transferAmount)
                {
                    allInfectedGainChange = transferAmount;
                }
                // healthyPopulation is the hard limit for new controlled infections; the excess
                // becomes leftOver.
                if (allInfectedGainChange > healthyPopulation)
                {
                    leftOver = allInfectedGainChange - healthyPopulation;
                    allInfectedGainChange = healthyPopulation;
                }

                uncontrolledInfectedGainChange = transferAmount - allInfectedGainChange;
                if (uncontrolledInfectedGainChange > 0)
                {
                    // The other disease is the first one in the world's list that is not acting.
                    // With more than two diseases, only that one is considered.
                    CoopDisease otherCoopDisease = World.instance.diseases.Find(new System.Predicate<Disease>(a => a != acting)) as CoopDisease;
                    CoopLocalDisease otherCoopLD = (CoopLocalDisease)this.GetLocalDisease(otherCoopDisease);
                    // The room for new uncontrolled infections is the people the other disease
                    // controls minus those acting already holds as uncontrolled, floored at zero.
                    // Example: other controls 500 and acting has 120 uncontrolled, so at most 380
                    // more.
                    long otherControlledInfected = otherCoopLD.controlledInfected - coopLDActing.uncontrolledInfected;
                    if (otherControlledInfected < 0)
                    {
                        otherControlledInfected = 0;
                    }

                    if (uncontrolledInfectedGainChange > otherControlledInfected)
                    {
                        leftOver = uncontrolledInfectedGainChange - otherControlledInfected;
                        uncontrolledInfectedGainChange = otherControlledInfected;
                    }
                    // Attack against defence scales the uncontrolled gain. resist is acting's
                    // global plus local non-control infect attack minus the other's control infect
                    // defence. The factor NonControlInfectMod + resist (resist doubled when
                    // positive) is clamped to 0.01..10. Example: mod 1, attack 3, defence 2 gives
                    // factor 3; attack 1, defence 2 gives 0, clamped to 0.01.
                    float nonControlAttack = coopActing.NonControlInfectAttack + coopLDActing.LocalNonControlInfectAttack;
                    float resist = nonControlAttack - otherCoopDisease.ControlInfectDefence;
                    uncontrolledInfectedGainChange = ModelUtils.RoundToLong((double)uncontrolledInfectedGainChange * Mathf.Clamp(coopActing.NonControlInfectMod + ((resist > 0) ? 2.0f : 1.0f) * resist, 0.01f, 10f));

                    // Logged and floored at zero, so the destination never receives a negative
                    // uncontrolled gain.
                    if (uncontrolledInfectedGainChange < 0)
                    {
                        Debug.LogError(name + " negative uncontrolled change: " + uncontrolledInfectedGainChange + " after attack");
                        uncontrolledInfectedGainChange = 0;
                    }
                    // Capped again because the factor can multiply the gain up to tenfold past the
                    // available room.
                    if (uncontrolledInfectedGainChange > otherControlledInfected)
                    {
                        uncontrolledInfectedGainChange = otherControlledInfected;
                    }
                }

                // Only the controlled part leaves healthyPopulation. Uncontrolled gains take
                // people the other disease already infects, so no healthy count changes for them.
                if (healthyPopulation - allInfectedGainChange < 0)
                {
                    Debug.LogError(name + " NEGATIVE UNINFECTED?");
                }
                healthyPopulation -= allInfectedGainChange;
            }
            else
            {
                // Healthy moving to a non-infected destination, such as DEAD or NONE, sends the
                // full clamped amount through allInfected for the destination branch to apply.
                allInfectedGainChange = transferAmount;
                if (allInfectedGainChange > healthyPopulation)
                {
                    leftOver = allInfectedGainChange - healthyPopulation;
                    allInfectedGainChange = healthyPopulation;
                }
                if (healthyPopulation - allInfectedGainChange < 0)
                {
                    Debug.LogError(name + " NEGATIVE UNINFECTED?");
                    healthyPopulation = 0;
                }
                else
                {
                    healthyPopulation -= allInfectedGainChange;
                }
            }
        }
        else if (PT_from == EPopulationType.INFECTED)
        {
            // Infected source: the amount is split between acting's uncontrolled and controlled in
            // proportion to their sizes. Example: 300 uncontrolled and 700 controlled with 100 to
            // move gives 30 and 70.
            if (transferAmount > coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected)
				transferAmount = coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected;

            double maxUncontrolledAccessableRatio = 0f;
            if (coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected > 0)
            {
                maxUncontrolledAccessableRatio = Mathf.Clamp01((float)(coopLDActing.uncontrolledInfected) / (1.0f*(coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected)));
            }
            uncontrolledInfectedGainChange = ModelUtils.RoundToLong(transferAmount * maxUncontrolledAccessableRatio);
            controlledInfectedGainChange = transferAmount - uncontrolledInfectedGainChange;
            leftOver = 0;
            

            if (uncontrolledInfectedGainChange > coopLDActing.uncontrolledInfected)
            {
                leftOver = uncontrolledInfectedGainChange - coopLDActing.uncontrolledInfected;
                uncontrolledInfectedGainChange = coopLDActing.uncontrolledInfected;
            }
            if (controlledInfectedGainChange > coopLDActing.controlledInfected)
            {
                controlledInfectedGainChange = coopLDActing.controlledInfected;
            }

            if (controlledInfectedGainChange + sharedInfectedGainChange > coopLDActing.controlledInfected)
            {
                sharedInfectedGainChange = coopLDActing.controlledInfected - controlledInfectedGainChange;
            }

            transferAmount = 0;
        }
        else if (PT_from == EPopulationType.INFECTED_SHARED)
        {            
            // Shared source: the amount is split by the two diseases' uncontrolled counts.
            // Acting's share goes to uncontrolledInfectedGainChange and the other's share to
            // controlledInfectedGainChange. Example: 200 and 600 uncontrolled with 100 to move
            // gives 25 and 75.
            CoopDisease otherCoopDisease = World.instance.diseases.Find(new System.Predicate<Disease>(a => a != acting)) as CoopDisease;
            CoopLocalDisease otherCoopLD = (CoopLocalDisease)this.GetLocalDisease(otherCoopDisease);
            
            if (transferAmount > coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected)
                transferAmount = coopLDActing.uncontrolledInfected + coopLDActing.controlledInfected;
            
            long sharedPopulation1 = coopLDActing.uncontrolledInfected;
            long sharedPopulation2 = otherCoopLD.uncontrolledInfected;
            if (transferAmount > sharedPopulation1 + sharedPopulation2)
                transferAmount = sharedPopulation1 + sharedPopulation2;
            long infectedPopulation2 = otherCoopLD.uncontrolledInfected;
            double removedShared = 1.0f;
            // If neither disease has uncontrolled infected, the ratio stays 1 and the whole amount
            // goes to acting's side; the clamp below then limits it.
            if (sharedPopulation1 + sharedPopulation2 > 0)
            {
                removedShared = (coopLDActing.uncontrolledInfected) / (1.0f * (sharedPopulation1 + sharedPopulation2));
            }

            uncontrolledInfectedGainChange = ModelUtils.RoundToLong(transferAmount * removedShared);
            if (uncontrolledInfectedGainChange > coopLDActing.uncontrolledInfected)
                uncontrolledInfectedGainChange = coopLDActing.uncontrolledInfected;
            controlledInfectedGainChange = transferAmount - uncontrolledInfectedGainChange;
            // Whatever the other disease cannot supply is pushed back onto acting's side. Only
            // what neither side can supply ends as leftOver.
            if (controlledInfectedGainChange > infectedPopulation2)
            {
                leftOver = controlledInfectedGainChange - infectedPopulation2;
                controlledInfectedGainChange = infectedPopulation2;
            }
            uncontrolledInfectedGainChange += leftOver;
            leftOver = 0;
            if (uncontrolledInfectedGainChange > coopLDActing.uncontrolledInfected)
            {
                leftOver = uncontrolledInfectedGainChange - coopLDActing.uncontrolledInfected;
                uncontrolledInfectedGainChange = coopLDActing.uncontrolledInfected;
            }
            transferAmount = 0;
        }
        else if (PT_from == EPopulationType.DEAD)
        {
            // Dead as source: both deadPopulation and acting's kill tally drop, the tally floored
            // at zero through Math.Min. The amount then flows on as allInfected.
            if (transferAmount > deadPopulation)
            {
                leftOver = transferAmount - deadPopulation;
                transferAmount = deadPopulation;
            }
            deadPopulation -= transferAmount;
            coopLDActing.killedPopulation -= Math.Min(transferAmount, coopLDActing.killedPopulation);
            allInfectedGainChange = transferAmount;
        }
        else if (PT_from != EPopulationType.NONE)
        {
            Debug.LogError("UNHANDLED 'from' POP TYPE: " + PT_from);
        }

        // Total people moved, used by the DEAD and NONE destinations. The HEALTHY and INFECTED
        // destinations use the separate tallies instead.
        long totalInfectedChange = allInfectedGainChange + uncontrolledInfectedGainChange + controlledInfectedGainChange;

        // Only INFECTED and INFECTED_SHARED sources are credited to a HEALTHY destination; for
        // other sources nothing further happens here.
        if (PT_to == EPopulationType.HEALTHY)
        {
            if ((PT_from == EPopulationType.INFECTED) || (PT_from == EPopulationType.INFECTED_SHARED))
            {
                // People leaving acting's controlled group may still be uncontrolled-infected by
                // another disease; those become that disease's controlled infected. Only the
                // remainder returns to healthyPopulation. Uncontrolled gains just leave acting's
                // count, because those people stay controlled by the other disease.
                long otherControlledInfectedGainChange = controlledInfectedGainChange;
                if ((controlledInfectedGainChange > 0) && (coopLDActing.controlledInfected > 0))
                {
                    // Walks every other local disease, handing each up to the amount still
                    // unassigned.
                    for (int i = 0; i < this.localDiseases.Count; ++i)
                    {
                        LocalDisease localDisease = this.localDiseases[i];
                        if (localDisease == coopLDActing)
                        {
                            continue;
                        }

                        long infectionTransferrable = otherControlledInfectedGainChange;
                        if (infectionTransferrable > localDisease.uncontrolledInfected)
                        {
                            infectionTransferrable = localDisease.uncontrolledInfected;
                        }
                        localDisease.controlledInfected += infectionTransferrable;
                        localDisease.uncontrolledInfected -= infectionTransferrable;
                        otherControlledInfectedGainChange -= infectionTransferrable;
                    }
                }
                coopLDActing.controlledInfected -= controlledInfectedGainChange;
                coopLDActing.uncontrolledInfected -= uncontrolledInfectedGainChange;

                if (otherControlledInfectedGainChange > 0)
                {
                    healthyPopulation += otherControlledInfectedGainChange;
                }
            }
        }
        else if (PT_to == EPopulationType.DEAD)
        {
            // Deaths from infected sources must also come off the other disease's counts, because
            // each dying person may be counted on both sides.
            if ((PT_from == EPopulationType.INFECTED) || (PT_from == EPopulationType.INFECTED_SHARED))
            {
                
                if (totalInfectedChange > 0)
                {
                    // Only logged; the code below still pairs acting with a single other disease.
                    if (World.instance.diseases.Count > 2)
                    {
                        Debug.LogError("ERROR! Control/Uncontrolled infection population transfer not supported for >2 players. Refactor!");
                    }

                    // Acting's controlled count before this death, used below to scale how many of
                    // the other disease's uncontrolled die with them.
                    long prevControlledInfectedTotal = coopLDActing.controlledInfected;
                    coopLDActing.controlledInfected -= controlledInfectedGainChange;

                    coopLDActing.uncontrolledInfected -= uncontrolledInfectedGainChange;

                    long otherUncontrolledAmount = 0;
                    long otherShared = 0;

                    if (localDiseases.Count > 1)
                    {
                        CoopDisease otherCoopDisease = World.instance.diseases.Find(new System.Predicate<Disease>(a => a != acting)) as CoopDisease;
                        CoopLocalDisease otherCoopLD = (CoopLocalDisease)this.GetLocalDisease(otherCoopDisease);

                        if (sharedInfectedGainChange > otherCoopLD.uncontrolledInfected)
                        {
                            sharedInfectedGainChange = otherCoopLD.uncontrolledInfected;
                        }
                        otherCoopLD.uncontrolledInfected -= sharedInfectedGainChange;

                        // Acting's uncontrolled who die are people the other disease controls, so
                        // the same number, capped, leaves the other's controlled.
                        otherUncontrolledAmount = uncontrolledInfectedGainChange;
                        if (otherUncontrolledAmount > otherCoopLD.controlledInfected)
                        {
                            otherUncontrolledAmount = otherCoopLD.controlledInfected;
                        }
                        otherCoopLD.controlledInfected -= otherUncontrolledAmount;

                        // Acting's controlled who die may also be uncontrolled-infected by the
                        // other disease. Outside the shared case, the removal is scaled by
                        // other-uncontrolled / acting's previous controlled when that is below
                        // one. Example: 100 die, acting had 1000 controlled and the other 400
                        // uncontrolled, so 40 are removed.
                        otherShared = controlledInfectedGainChange;
                        if (otherCoopLD.uncontrolledInfected < prevControlledInfectedTotal && PT_from != EPopulationType.INFECTED_SHARED)
                        {
                            otherShared = (long)((otherShared * otherCoopLD.uncontrolledInfected * 1.0 / prevControlledInfectedTotal));
                        }

                        if (otherShared > otherCoopLD.uncontrolledInfected)
                        {
                            Debug.LogError("Wanted to remove " + otherShared + " uncontrolled from " + otherCoopLD.diseaseID + " but only " + otherCoopLD.uncontrolledInfected + " left");
                            otherShared = otherCoopLD.uncontrolledInfected;
                        }
                        otherCoopLD.uncontrolledInfected -= otherShared;

						// defenderKillAttribution is the fraction of these deaths credited to the
						// other disease's killedPopulation; the same fraction is withheld from
						// acting below. Example: 0.5 of 1000 deaths gives 500 to each.
						long killAttirbutionFromAttackingCountry = (long)(defenderKillAttribution * totalInfectedChange);
						if (defenderKillAttribution > 0)
						{
							otherCoopLD.killedPopulation += killAttirbutionFromAttackingCountry;
						}

						// Consistency check only: each of the other disease's uncontrolled
						// infections should match one of acting's controlled.
						if (otherCoopLD.uncontrolledInfected > coopLDActing.controlledInfected)
                        {
                            Debug.LogError(this.name + " defender has more uncontrolled than attacker has controlled: " + otherCoopLD.uncontrolledInfected + " UC " + coopLDActing.controlledInfected + " transferring :" + PT_from + " to " + PT_to + " num: " + number + " attacker: " + coopLDActing.disease.name);
                        }
                    }
                }
            }
            if (totalInfectedChange < 0)
            {
                Debug.LogError("NEGATIVE ALL CHANGED FOR DEAD? " + totalInfectedChange + " controlled: " + controlledInfectedGainChange + " shared: " + sharedInfectedGainChange + " uncontrolled: " + uncontrolledInfectedGainChange + " FROM: " + PT_from + " to " + PT_to + " number: " + number);
            }
            
            // Every person moved lands in deadPopulation in one step, whatever the source.
            deadPopulation += totalInfectedChange;

			// Acting is credited with the deaths minus the defender's share, truncated toward
			// zero.
			long killAttirbution = (long)(defenderKillAttribution * totalInfectedChange);
			coopLDActing.killedPopulation += totalInfectedChange - killAttirbution;
		}
        else if (PT_to == EPopulationType.INFECTED)
        {
            // Only the allInfected and uncontrolled gains are applied here;
            // controlledInfectedGainChange is not.
            if (uncontrolledInfectedGainChange < 0)
            {
                Debug.LogError(this.name + " uncontrolled change < 0 attacker: " + coopLDActing.disease.name + " fROM: " + PT_from + " to " + PT_to + " number:" + number);
            }
            coopLDActing.controlledInfected += allInfectedGainChange;
            coopLDActing.uncontrolledInfected += uncontrolledInfectedGainChange;
        }
        else if (PT_to == EPopulationType.NONE)
        {
            // Leaving the country entirely lowers originalPopulation by the full moved total.
            originalPopulation -= totalInfectedChange;
        }
        else
        {
            Debug.LogError("UNHANDLED 'to' POP TYPE: " + PT_to);
        }
        return leftOver;
    }

    /// <summary>
    /// Applies infection arriving by vehicle. It follows the healthy-to-infected path of the
    /// multiple-infection model, without immune shock or attack scaling. It draws on the same
    /// HEALTHY to INFECTED pipe, so it shares that fractional balance with TransferPopulation
    /// calls.
    /// </summary>
    public double TransferInfected(double number, Disease acting)
    {
        long transferAmount = (long)number;
        CoopDisease coopActing = acting as CoopDisease;
        CoopLocalDisease localActing = (CoopLocalDisease)GetLocalDisease(coopActing);

        PopulationPipe pipe = GetPipe(acting, EPopulationType.HEALTHY, EPopulationType.INFECTED);
        pipe.Add(number);

        transferAmount = (long)pipe.val;

        if (transferAmount > 0)
        {
            pipe.Add(-transferAmount);
        }
        else
        {
            transferAmount = 0;
        }

        long leftOver = 0;
        // Clamps to acting's uninfected pool first; the excess is the returned leftOver.
        if (transferAmount > localActing.uninfectedPopulation)
        {
            leftOver = transferAmount - localActing.uninfectedPopulation;
            transferAmount = localActing.uninfectedPopulation;
        }

        // Example: 1000 uninfected of whom 800 are healthy, with 10 arriving, gives 8 controlled
        // from healthy and 2 uncontrolled.
        double maxControlledInfectedRatio = 0;
        if (localActing.uninfectedPopulation > 0)
        {
			maxControlledInfectedRatio = Mathf.Clamp01((float)(healthyPopulation) / (1.0f*localActing.uninfectedPopulation));
        }

        long maxControlledInfectedTransfer = ModelUtils.RoundToLong(maxControlledInfectedRatio * transferAmount);
        if (maxControlledInfectedTransfer > transferAmount)
        {
            maxControlledInfectedTransfer = transferAmount;
        }

        long uncontrolledInfectedTransfer = transferAmount - maxControlledInfectedTransfer;

        // Logged and floored at zero instead of letting healthyPopulation go negative.
        if (healthyPopulation - maxControlledInfectedTransfer < 0)
        {
            Debug.Log("Blah");
            healthyPopulation = 0;
        }
        else
        {
            healthyPopulation -= maxControlledInfectedTransfer;
        }

        CoopDisease otherCoopDisease = World.instance.diseases.Find(new System.Predicate<Disease>(a => a != acting)) as CoopDisease;

        CoopLocalDisease otherCoopLD = (CoopLocalDisease)this.GetLocalDisease(otherCoopDisease);
        //if uncontrolled infected transfers to a disease and gets it to the controlled infected count, 
        //then it cant give out uncontrolled infected.
        if (otherCoopLD != null)
        {
            // Example: the other disease controls 50 and acting already has 45 uncontrolled, so at
            // most 5 more are added.
            if (uncontrolledInfectedTransfer + localActing.uncontrolledInfected > otherCoopLD.controlledInfected)
            {
                uncontrolledInfectedTransfer = otherCoopLD.controlledInfected - localActing.uncontrolledInfected;
            }
        }
        else
        {
            uncontrolledInfectedTransfer = 0;
        }

        localActing.controlledInfected += maxControlledInfectedTransfer;
        localActing.uncontrolledInfected += uncontrolledInfectedTransfer;
        return leftOver;
    }

    /// <summary>
    /// Lethal pressure on people infected by both diseases. The killed amount is scaled by both
    /// diseases' uncontrolled counts over the country's totalInfected, then by acting's non-control
    /// lethal attack against the other's control lethal defence. The result is removed through the
    /// INFECTED_SHARED path into DEAD.
    /// </summary>
    public void CountryLethalAttack(double killed, Disease acting)
    {
        
        CoopDisease coopActing = acting as CoopDisease;
        CoopLocalDisease localActing = (CoopLocalDisease)GetLocalDisease(coopActing);
        // Picks the other disease by index 0 and 1, so exactly two diseases are expected.
        CoopDisease coopOtherDisease = (CoopDisease)(World.instance.GetDisease(0) == acting ? World.instance.GetDisease(1) : World.instance.GetDisease(0));

        LocalDisease otherLocalDisease = GetLocalDisease(coopOtherDisease);
        long bothUncontrolled = ((CoopLocalDisease)localActing).uncontrolledInfected + ((CoopLocalDisease)otherLocalDisease).uncontrolledInfected;

        double uncontrolledRatio = 0.0;
        // With no infected the ratio stays zero and nobody dies. Example: killed 100, with 200
        // uncontrolled of 1000 infected, gives 20.
        if (totalInfected > 0)
        {
            uncontrolledRatio = 1.0f * bothUncontrolled / totalInfected;
        }

        long totalLethal = (long)(killed * uncontrolledRatio);

        float nonControlAttack = coopActing.NonControlLethalAttack;

        

        // Same factor form as for infection. Example: mod 1 with attack equal to defence gives
        // resist 0 and keeps the 20. The factor is clamped to 0.01..10.
        float resist = nonControlAttack - coopOtherDisease.ControlLethalDefence;
        long otherLethal = ModelUtils.RoundToLong((double)totalLethal * Mathf.Clamp(coopActing.NonControlLethalMod + ((resist > 0) ? 2.0f : 1.0f) * resist, 0.01f, 10f));

        if (otherLethal > 0)
        {
			TransferPopulationMultipleInfection(otherLethal, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD);

		}
    }

    /// <summary>
    /// Immune shock deaths grow with the cube of the counter. Example: counter 2 with
    /// globalLethalityMax at most 1 gives 10 × 8 × 0.25 × 1 = 20, then ±10% random, so 18 to 22.
    /// The deaths come out of shared infections, with 45–55% credited to the other disease.
    /// </summary>
    public void CountryImmuneShock(Disease acting)
    {
        CoopLocalDisease localActing = (CoopLocalDisease)GetLocalDisease(acting);

        float deaths = 10.0f * Mathf.Pow(localActing.immuneShockCounter, 3.0f) * 0.25f * Mathf.Max(1, Mathf.Pow(acting.globalLethalityMax, 2.0f)) * ModelUtils.FloatRand(0.9f, 1.1f);

        // A zero counter gives zero deaths and skips the transfer.
        if (deaths > 0)
        {
            float killAttributeToAttacker = ModelUtils.FloatRand(0.45f, 0.55f);
            TransferPopulationMultipleInfection(deaths, EPopulationType.INFECTED_SHARED, acting, EPopulationType.DEAD, killAttributeToAttacker);
		}
    }

    /// <summary>
    /// Applied when acting's benign mimic starts. Every local disease, acting included, gets 0.1
    /// more cure research allocation. Every other disease gets +1 local non-control infect attack,
    /// which raises the resist term in the multiple-infection path.
    /// </summary>
    public void BenignMimic(CoopLocalDisease actingLD)
	{
		//Increase immunity to other diseases
		for (int ii = 0; ii < this.localDiseases.Count; ++ii)
		{
			this.localDiseases[ii].cureResearchAllocation += 0.1f;

			//Mimics cause other diseases to infect this country much faster (lower chance quickly)
			if (this.localDiseases[ii] != actingLD)
			{
				((CoopLocalDisease)this.localDiseases[ii]).LocalNonControlInfectAttack += 1;
			}
		}
	}

	/// <summary>
	/// Takes back only the +1 attack from BenignMimic; the cure research allocation increase stays.
	/// It must be called with the same actingLD for the attack values to return to their earlier
	/// level.
	/// </summary>
	public void BenignMimicEnd(CoopLocalDisease actingLD)
	{
		for (int ii = 0; ii < this.localDiseases.Count; ++ii)
		{
			if (this.localDiseases[ii] != actingLD)
			{
				((CoopLocalDisease)this.localDiseases[ii]).LocalNonControlInfectAttack -= 1;
			}
		}
	}

	/// <summary>
	/// Per-tick benign mimic effect on acting's local cure research. While acting's own mimic
	/// counter runs, its research here stays at zero. Otherwise, while anyone is alive, research
	/// grows from the first other disease whose mimic is active.
	/// </summary>
	public void CountryBenignMimic(Disease acting)
	{
		CoopLocalDisease localActing = (CoopLocalDisease)GetLocalDisease(acting);

		if (localActing.benignMimicCounter > 0)
		{
			localActing.localCureResearch = (0);
		}
		else if (deadPercent < 1.0f)
		{
			for (int i = 0; i < localDiseases.Count; i++)
			{
				CoopLocalDisease ld = (CoopLocalDisease)localDiseases[i];
				if (localActing != ld
					&& ld.benignMimicCounter > 0)
				{
					// Fraction of the original population controlled by the mimicking disease but
					// not uncontrolled-infected by acting, floored at 0.1 below. Example: budget
					// 1, ratio 0.05 and govPublicOrder 0.5 add 1 × 4.5..6 × 0.1 × 0.5, which is
					// 0.225 to 0.3.
					float ratioInfected = ((float)(ld.controlledInfected - localActing.uncontrolledInfected) / (float)originalPopulation);
                    localActing.localCureResearch += medicalBudget * ModelUtils.FloatRand(4.5f, 6.0f)  * Mathf.Max(ratioInfected, 0.1f) * Mathf.Max(govPublicOrder, 0.2f);

                    // Only one mimicking disease contributes per call.
                    break;
				}
			}
		}
	}

	/// <summary>
	/// Per-tick update, with this order of steps. Nexus tracking runs first, then percentages from
	/// the stored totals, the one-time double-infection bonus, public order, and air and sea
	/// traffic. Next come currentPopulation and destruction, still from the old totals. Only after
	/// that are totalInfected and totalZombie recounted, so the new values reach the percentages on
	/// the next tick.
	/// </summary>
	public override void GameUpdate()
	{
		if (diseaseNexus != null)
		{
			LocalDisease localNexus = GetLocalDisease(diseaseNexus);
			if (nexusInfectionStarted == false && localNexus.infectedPercent > 0.0f)
			{
				nexusInfectionStarted = true;
			}
			// Fires once infection has started and the nexus disease's local infection is back at
			// zero.
			if (nexusInfectionStarted == true && localNexus.infectedPercent <= 0.0f)
			{
				CInterfaceManager.instance.DestroyNexus(this);
                ((CoopDisease)this.diseaseNexus).NexusSmashedFlag = 1;
            }

			ticksToNexusDnaSpawnTime--;
			if (ticksToNexusDnaSpawnTime <= 0)
			{
				// Only an exact zero spawns a bubble. A negative value, such as on the first tick
				// after Initialise, just restarts the countdown from IntRand(20, 40).
				if (ticksToNexusDnaSpawnTime == 0)
				{
					((CoopWorld)World.instance).TryCreateNexusDNABubble(this.diseaseNexus, this);
				}
				ticksToNexusDnaSpawnTime = ModelUtils.IntRand(20, 40);
			}
		}

		// originalPopulation is the denominator. If it is zero, these float divisions give NaN or
		// infinity rather than throwing.
		deadPercent = 1.0f * totalDead / originalPopulation;
        infectedPercent = 1.0f * totalInfected / originalPopulation;
        zombiePercent = 1.0f * totalZombie / originalPopulation;
        healthyPercent = 1.0f * totalHealthy / originalPopulation;

        if (!doubleInfected && deadPercent < 1.0f)
        {
            // Exactly two local diseases must each have infected the whole living population,
            // meaning infectedPercent is at least 1 − deadPercent. The icons go to diseases 0 and
            // 1, and the flag prevents a repeat until Initialise.
            if (localDiseases.Where(ld => ld.infectedPercent >= 1.0f - deadPercent).Count() == 2)
            {
                doubleInfected = true;
                World.instance.AddBonusIcon(new BonusIcon(World.instance.diseases[0], this, BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA));
                World.instance.AddBonusIcon(new BonusIcon(World.instance.diseases[1], this, BonusIcon.EBonusIconType.DOUBLE_INFECTED_DNA));
            }
        }

        double totalLocalDiseasePublicOrder = 0;
        bool hasNeurax = false;

        for (int i = 0; i < localDiseases.Count; ++i)
        {
            LocalDisease localDisease = localDiseases[i];
            
            // Negative public order effects are ignored; only positive contributions add up.
            totalLocalDiseasePublicOrder += ModelUtils.Max(0.0, (double)localDisease.GetPublicOrderEffect());
            if (localDisease.disease.diseaseType == Disease.EDiseaseType.NEURAX)
            {
                hasNeurax = true;
            }
        }

        // Public order is recomputed on mData by the external routine, using disease 0's
        // difficultyVariable.
        CoopCountryExternal.UpdatePublicOrder(mData, totalLocalDiseasePublicOrder, World.instance.diseases[0].difficultyVariable);

        // Flights run only while this country's airport is open, although a route's direction can
        // make the other end the source.
        if (airRoutes.Count > 0 && airportStatus)
        {
            for (int i = 0; i < airRoutes.Count; i++)
            {
                TravelRoute route = airRoutes[i];
                // Each route gets a random phase in -1..1 and a random direction on first use, so
                // routes do not all fire on the same tick.
                if (route.initialised == false)
                {
                    route.currentTime = ModelUtils.FloatRand(-1.0f, 1.0f);
                    route.forward = ModelUtils.IntRand(0, 10) > 5;
                    route.initialised = true;
                }

                // On most ticks the direction flips, so flights tend to alternate ends.
                if (ModelUtils.IntRand(0, 100) < 80)
                {
                    route.forward = !route.forward;
                }

                Country source = route.forward ? route.source : route.destination;
                Country destination = route.forward ? route.destination : route.source;

                if (source == null || destination == null)
                {
                    continue;
                }

                if (!source.airportStatus || !destination.airportStatus)
                {
                    continue;
                }

                // Progress per tick is frequency times the source's surviving population fraction,
                // cut further by severity when a Neurax disease is present here. Example:
                // frequency 0.1 at half population gives 0.05, so about one flight every 20 ticks.
                float dtime = route.frequency * source.currentPopulation / source.originalPopulation;
                if (hasNeurax)
                {
                    dtime *= (1.0f - source.totalSeverity / 100.0f);
                }
                route.currentTime += dtime;
                // Subtracting 1 instead of resetting keeps the overshoot for the next flight.
                if (route.currentTime >= 1.0f)
                {
                    route.currentTime -= 1.0f;
                    List<Disease> mixedInfections = new List<Disease>();
                    for (int j = 0; j < World.instance.diseases.Count; j++)
                    {
                        CoopDisease cd = (CoopDisease)World.instance.diseases[j];
                        CoopLocalDisease sourceCountryLD = (CoopLocalDisease)source.GetLocalDisease(cd);
                        CoopLocalDisease destinationCountryLD = (CoopLocalDisease)cd.GetLocalDisease(destination);
                        // The external routine applies each disease's air transfer directly on the
                        // data objects. A true result marks that disease as aboard, and the plane
                        // carries 1..10 of its infected for VehicleArrived to deliver.
                        bool fromRemove = CoopLocalDiseaseExternal.AirTransfer(cd.mData, sourceCountryLD.mData, ((CoopCountry)source).mData, destinationCountryLD.mData, ((CoopCountry)destination).mData);
                    
                        if (fromRemove)
                        {
                            mixedInfections.Add(sourceCountryLD.disease);
                        }
                    }
                    // A plane is launched each time the route fires, even with no infected aboard.
                    Vehicle plane = Vehicle.Create();
                    plane.type = Vehicle.EVehicleType.Airplane;
                    plane.subType = Vehicle.EVehicleSubType.Normal;
                    plane.SetRoute(source, destination);
                    if (mixedInfections != null)
                    {
                        foreach (Disease d in mixedInfections)
                        {
                            plane.AddInfected(d, ModelUtils.IntRand(1, 10));
                        }
                    }
                    World.instance.AddVehicle(plane);
                }
            }
        }

        // Sea routes follow the same steps as air routes, using portStatus and SeaTransfer.
        if (seaRoutes.Count > 0 && this.portStatus)
        {
            for (int i = 0; i < seaRoutes.Count; i++)
            {
                TravelRoute route = seaRoutes[i];
                if (route.initialised == false)
                {
                    route.currentTime = ModelUtils.FloatRand(-1.0f, 1.0f);
                    route.forward = ModelUtils.IntRand(0, 10) > 5;
                    route.initialised = true;
                }

                if (ModelUtils.IntRand(0, 100) < 80)
                {
                    route.forward = !route.forward;
                }

                Country source = route.forward ? route.source : route.destination;
                Country destination = route.forward ? route.destination : route.source;

                if (!source.portStatus || !destination.portStatus)
                {
                    continue;
                }
                
                float dtime = route.frequency * source.currentPopulation / source.originalPopulation;
                if (hasNeurax)
                {
                    dtime *= (1.0f - source.totalSeverity / 100.0f);
                }
                route.currentTime += dtime;



                if (route.currentTime >= 1.0f)
                {
                    route.currentTime -= 1.0f;
                    List<Disease> mixedInfections = new List<Disease>();
                    for (int j = 0; j < World.instance.diseases.Count; j++)
                    {
                        CoopDisease cd = (CoopDisease)World.instance.diseases[j];
                        CoopLocalDisease sourceCountryLD = (CoopLocalDisease)source.GetLocalDisease(cd);
                        CoopLocalDisease destinationCountryLD = (CoopLocalDisease)cd.GetLocalDisease(destination);
                        bool fromRemove = CoopLocalDiseaseExternal.SeaTransfer(cd.mData, sourceCountryLD.mData, ((CoopCountry)source).mData, destinationCountryLD.mData, ((CoopCountry)destination).mData);
                        
                        if (fromRemove)
                        {
                            mixedInfections.Add(sourceCountryLD.disease);
                        }
                    }
                    Vehicle boat = Vehicle.Create();
                    boat.type = Vehicle.EVehicleType.Boat;
                    boat.subType = Vehicle.EVehicleSubType.Normal;
                    boat.SetRoute(source, destination);
                    if (mixedInfections != null)
                    {
                        foreach (Disease d in mixedInfections)
                        {
                            boat.AddInfected(d, ModelUtils.IntRand(1, 10));
                        }
                    }
                    World.instance.AddVehicle(boat);
                }
            }
        }

		// Uses totalInfected and totalZombie as stored before the recount below.
		currentPopulation = totalInfected + totalZombie + totalHealthy;
		// isDestroyed latches once dead and zombie together cover the original population; nothing
		// here clears it.
		if (!isDestroyed && deadPercent + zombiePercent >= 1.0f)
		{
			isDestroyed = true;
		}

		// totalInfected sums controlled infected only, so a person also uncontrolled-infected by
		// the other disease is counted once.
		long totalInfected_after = 0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			totalInfected_after += localDiseases[i].controlledInfected;
		}
		totalInfected = totalInfected_after;

		long totalZombie_after = 0;
		for (int i = 0; i < localDiseases.Count; i++)
		{
			totalZombie_after += localDiseases[i].zombie;
		}
		totalZombie = totalZombie_after;


		// The uninfected figures are kept from the local player's side, and the other disease is
		// picked by index, so two diseases are expected.
		Disease myDisease = CNetworkManager.network.LocalPlayerInfo.disease;
        Disease otherDisease = World.instance.diseases[0] == myDisease ? World.instance.diseases[1] : World.instance.diseases[0];

        LocalDisease myLocalDisease = GetLocalDisease(myDisease);
        LocalDisease theirLocalDisease = GetLocalDisease(otherDisease);

        myUninfected = myLocalDisease.uninfectedPopulation;
        myUninfectedPercentage = (float)((double)myLocalDisease.uninfectedPopulation / (double)originalPopulation);
        theirUninfected = theirLocalDisease.uninfectedPopulation;
        theirUninfectedPercentage = (float)((double)theirLocalDisease.uninfectedPopulation / (double)originalPopulation);
    }

    /// <summary>
    /// Handles arriving vehicles. Cure vehicles relay toward the acting disease's super-cure
    /// country and spawn a cure icon. Other vehicles deliver each disease's carried infected
    /// through TransferInfected.
    /// </summary>
    override public void VehicleArrived(Vehicle vehicle, int presetInt = -1)
    {
        if (vehicle.subType == Vehicle.EVehicleSubType.Cure)
        {
            // A cure airplane is sent on from here only when this country is not the super-cure
            // country.
            if ((Country)vehicle.actingDisease.superCureCountry != this)
            {
                Vehicle bomber = Vehicle.Create();
                bomber.type = Vehicle.EVehicleType.Airplane;
                bomber.subType = Vehicle.EVehicleSubType.Cure;
                bomber.actingDisease = vehicle.actingDisease;
                bomber.SetRoute(this, (Country)bomber.actingDisease.superCureCountry);
                World.instance.AddVehicle(bomber);
            }
            SpawnCureIcon(vehicle.actingDisease);
        }
        else if (vehicle.infected != null)
        {
            CoopLocalDisease actingLD = (CoopLocalDisease)GetLocalDisease(vehicle.actingDisease);
            for (int i = 0; i < vehicle.infected.Length; i++)
            {
                if (vehicle.infected[i] > 0)
                {
                    // vehicle.infected is indexed in the same order as World.instance.diseases.
                    Disease d = World.instance.diseases[i];
                    int numInfected = vehicle.infected[i];
                    if (vehicle.actingDisease == d)
                    {
                        // Example: a counter of 0.35 adds (int)3.5 = 3 extra; a counter of 0.05
                        // truncates to 0 but still adds the minimum of 1.
                        if (actingLD != null && actingLD.unscheduledFlightCounter > 0)
                        {
                            //More infection from unscheduled flights
                            numInfected += Mathf.Max(1, (int)(actingLD.unscheduledFlightCounter * 10.0f));
                        }
                    }
                    if (vehicle.subType == Vehicle.EVehicleSubType.Unscheduled)
                    {
                        Debug.Log(World.instance.diseases[i].name + " Unscheduled Infected: " + numInfected);
                    }
                    // The returned leftOver is discarded, so arrivals beyond the uninfected pool
                    // are not applied.
                    TransferInfected(numInfected, d);
                }
            }

            // Runs once per unscheduled vehicle, after all of its infected are delivered.
            if (vehicle.subType == Vehicle.EVehicleSubType.Unscheduled)
            {
                actingLD.UnscheduledFlight();
            }

        }
    }

    /// <summary>
    /// Not supported here; returns -1 after logging the error.
    /// </summary>
    public override float DroneAttack(Disease d, bool colonyDestroyed, float presetFloat = -1f)
    {
        Debug.LogError("Drones not supported in MP");
        return -1.0f;
    }

    /// <summary>
    /// Places the lab for disease d. It records the state and owner id in mData, updates the world,
    /// raises public order by 0.2, adds 0.5 cure research allocation to d's local record, and
    /// increments both lab counters.
    /// </summary>
    public void SpawnCoopLab(CoopDisease d)
	{
		Debug.Log("CoopCountry[" + name + "].SpawnCoopLab - d:" + d.name);
		coopLabStatus = ECoopLabState.COOP_LAB_ACTIVE;
        coopLabDiseaseId = d.id;
        World.instance.UpdateCoopLab(this);
		publicOrder += 0.2f;
		CoopLocalDisease ld = GetLocalDisease(d) as CoopLocalDisease;

		ld.cureResearchAllocation += 0.5f;
		ld.coopLabLocalCounter++;
		d.coopLabCounter++;
	}


	/// <summary>
	/// Reverses SpawnCoopLab's allocation and counters for the owner stored in coopLabDiseaseId.
	/// The local counter is set to zero rather than decremented. The 0.2 public order added at
	/// spawn is not taken back here.
	/// </summary>
	public void RemoveCoopLab(bool destroy = false)
	{
        coopLabStatus = ECoopLabState.COOP_LAB_INACTIVE;
        // With destroy set, the lab is marked DESTROYED instead of INACTIVE and is also counted in
        // coopLabsDestroyed.
        if (destroy) coopLabStatus = ECoopLabState.COOP_LAB_DESTROYED;

        World.instance.UpdateCoopLab(this);

        CoopDisease d = World.instance.GetDisease(coopLabDiseaseId) as CoopDisease;
        CoopLocalDisease ld = d.GetLocalDisease(this) as CoopLocalDisease;
        
        d.coopLabCounter--;
        if (destroy)
        {
            d.coopLabsDestroyed++;
        }

        ld.cureResearchAllocation -= 0.5f;
        ld.coopLabLocalCounter = 0;
    }

    /// <summary>
    /// Kills the infected and healthy here with four dispatcher calls: the sender's infected, the
    /// shared group, the other disease's infected with attribution 1.0, then the healthy. Each call
    /// passes totalInfected or healthyPopulation as the amount and relies on the transfer clamps to
    /// limit the move.
    /// </summary>
    public void NukeStrike(Disease sender)
    {
        TransferPopulation(totalInfected, EPopulationType.INFECTED, sender, EPopulationType.DEAD);

		TransferPopulation(totalInfected, EPopulationType.INFECTED_SHARED, sender, EPopulationType.DEAD);

		// With the other disease acting and attribution 1.0, the acting side is credited with
		// nothing. In the multiple-infection path, the kills go to the sender's killedPopulation
		// instead.
		TransferPopulation(totalInfected, EPopulationType.INFECTED, World.instance.diseases.Find(new System.Predicate<Disease>(a => a != sender)), EPopulationType.DEAD, 1.0);

		TransferPopulation(healthyPopulation, EPopulationType.HEALTHY, sender, EPopulationType.DEAD);

        // Records the name of the sender's nuclear country and flags the strike, so
        // sender.nuclearCountry must be set.
        nukedBy = sender.nuclearCountry.name;

        nuked = true;
    }
}
