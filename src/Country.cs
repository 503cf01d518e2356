using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One country of the world, with its population split across the diseases that reach it.
/// Subclasses may keep the figures in the data handed to their native core.
/// </summary>
public abstract class Country
{
	public enum EPopulationType
	{
		HEALTHY,
		INFECTED,
		DEAD,
		ZOMBIE,
		NONE,
		HEALTHY_SUSCEPTIBLE,
		HEALTHY_IMMUNE,

		// Ape populations
		APE_HEALTHY,
		APE_INFECTED,
		APE_DEAD,

		// Infected of any disease, in co-op
		INFECTED_SHARED
	}

	/// <summary>
	/// Carries the fractional part of a transfer between turns; only whole people leave it.
	/// </summary>
	public class PopulationPipe
	{
		public double val;

		public void Add(double number)
		{
			val += number;
		}
	}

	public virtual int countryNumber { get; set; }
	public virtual float closedBorderOpacity { get; set; }
	public virtual bool airport { get; set; }
	public virtual int startCountryEvoBonus { get; set; }
	public virtual long currentPopulation { get; set; }
	public virtual long originalPopulation { get; set; }
	public virtual long healthyPopulation { get; set; }
	public virtual long deadPopulation { get; set; }
	public virtual float publicOrder { get; set; }
	public virtual float importance { get; set; }
	public virtual float medicalBudget { get; set; }
	public virtual float basePopulationDensity { get; set; }
	public virtual bool isDestroyed { get; set; }
	public virtual bool wealthy { get; set; }
	public virtual bool poverty { get; set; }
	public virtual bool urban { get; set; }
	public virtual bool rural { get; set; }
	public virtual bool hot { get; set; }
	public virtual bool cold { get; set; }
	public virtual bool humid { get; set; }
	public virtual bool arid { get; set; }
	public virtual float localHumanCombatStrength { get; set; }
	public virtual float localHumanCombatStrengthMax { get; set; }
	public virtual float battleVictoryCount { get; set; }
	public virtual bool fortWasDestroyed { get; set; }
	public virtual bool fortPlaneSpawned { get; set; }
	public virtual EFortState fortState { get; set; }
	public virtual float govLocalInfectiousness { get; set; }
	public virtual float govLocalCorpseTransmission { get; set; }
	public virtual float govLocalLethality { get; set; }
	public virtual float govLocalSeverity { get; set; }
	public virtual float govPublicOrder { get; set; }
	public virtual bool borderStatus { get; set; }
	public virtual bool airportStatus { get; set; }
	public virtual bool portStatus { get; set; }
	public virtual bool govActionsAllowed { get; set; }
	public virtual float deadPercent { get; set; }
	public virtual float infectedPercent { get; set; }
	public virtual float zombiePercent { get; set; }
	public virtual float healthyPercent { get; set; }
	public virtual bool hasPorts { get; set; }
	public virtual long totalZombie { get; set; }
	public virtual long totalInfected { get; set; }
	public virtual long healthyPopulationSusceptible { get; set; }
	public virtual long healthyPopulationImmune { get; set; }
	public virtual long apeOriginalPopulation { get; set; }
	public virtual EApeLabState apeLabStatus { get; set; }
	public virtual EApeColonyState apeColonyStatus { get; set; }
	public virtual int apeNumDestroyedLabs { get; set; }
	public virtual int apeNumDestroyedColonies { get; set; }
	public virtual bool apeHordeMoving { get; set; }
	public virtual float labDayCount { get; set; }
	public virtual float labCapacity { get; set; }
	public virtual float labDailyResearch { get; set; }
	public virtual float govLocalApeInfectiousness { get; set; }
	public virtual float govLocalApeLethality { get; set; }
	public virtual float localDanger { get; set; }
	public virtual int infectBoostCount { get; set; }
	public virtual int lethalBoostCount { get; set; }
	public virtual bool doubleInfected { get; set; }
	public virtual ECoopLabState coopLabStatus { get; set; }
	public virtual int coopLabDiseaseId { get; set; }
	public virtual bool isNuclear { get; set; }
	public virtual string id { get; set; }

	public string name;

	public List<Country> neighbours = new List<Country>();
	public List<TravelRoute> airRoutes = new List<TravelRoute>();
	public List<TravelRoute> seaRoutes = new List<TravelRoute>();
	public List<TravelRoute> apeMigrationRoutes = new List<TravelRoute>();

	/// <summary>
	/// Each disease present here, in the order they arrived.
	/// </summary>
	public List<LocalDisease> localDiseases = new List<LocalDisease>();

	/// <summary>
	/// The disease whose nexus is in this country, if any.
	/// </summary>
	public Disease diseaseNexus;

	public Vector3? initialSpawnPosition;
	public Vector3? fortPosition;
	public Vector3? apeColonyPosition;

	public bool nuked;
	public string nukedBy;

	/// <summary>
	/// Uninfected people as each of two diseases sees them.
	/// </summary>
	public long myUninfected;
	public float myUninfectedPercentage;
	public long theirUninfected;
	public float theirUninfectedPercentage;

	public long totalDead
	{
		get { return deadPopulation; }
	}

	public long totalHealthy
	{
		get { return healthyPopulation; }
	}

	/// <summary>
	/// The summed local severity of every disease here.
	/// </summary>
	public float totalSeverity
	{
		get
		{
			float total = 0;
			for (int i = 0; i < localDiseases.Count; i++)
			{
				total += localDiseases[i].localSeverity;
			}
			return total;
		}
	}

	public float localHCombatStrength
	{
		get { return localHumanCombatStrength; }
		set { localHumanCombatStrength = value; }
	}

	public bool hasApeLab
	{
		get { return apeLabStatus != EApeLabState.APE_LAB_NONE; }
	}

	public bool hasApeColony
	{
		get { return apeColonyStatus == EApeColonyState.APE_COLONY_ALIVE || apeColonyStatus == EApeColonyState.APE_COLONY_ACTIVE; }
	}

	public bool HasFort()
	{
		return fortState == EFortState.FORT_ALIVE;
	}

	public LocalDisease GetLocalDisease(Disease disease)
	{
		return localDiseases.Find((LocalDisease ld) => ld.disease == disease);
	}

	public void AddLocalDisease(LocalDisease localDisease)
	{
		localDiseases.Add(localDisease);
	}

	/// <summary>
	/// Assigning always forces the update, as LocalDisease.ChangeCastleState does.
	/// </summary>
	public EApeLabState ChangeApeLabState
	{
		set { ChangeApeLabStateF(value, true); }
	}

	public void ChangeApeLabStateF(EApeLabState state, bool force = false)
	{
		if (apeLabStatus != state || force)
		{
			apeLabStatus = state;
			World.instance.UpdateApeLab(this);
		}
	}

	public void ChangeApeColonyStateF(EApeColonyState state, bool force = false)
	{
		if (apeColonyStatus != state || force)
		{
			apeColonyStatus = state;
			World.instance.UpdateApeColony(this);
		}
	}

	/// <summary>
	/// Gives the simian disease this country's apes, all healthy.
	/// </summary>
	public void InitialiseSimian(Disease disease)
	{
		LocalDisease localDisease = GetLocalDisease(disease);
		localDisease.apeHealthyPopulation = apeOriginalPopulation;
		localDisease.apeInfectedPopulation = 0;
		localDisease.apeDeadPopulation = 0;
	}

	/// <summary>
	/// A cure bubble for the disease, over this country.
	/// </summary>
	public void SpawnCureIcon(Disease disease)
	{
		World.instance.AddBonusIcon(new BonusIcon(disease, this, BonusIcon.EBonusIconType.CURE));
	}

	/// <summary>
	/// Moves people of this country between population types for one disease, and returns the part
	/// of the request that could not be moved. A negative number moves the other way. NONE stands
	/// for people entering or leaving the country.
	/// </summary>
	public virtual double TransferPopulation(double number, EPopulationType PT_from, Disease acting, EPopulationType PT_to, double defenderKillAttribution = 0.0)
	{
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

		// Fractions are carried in the pipe until they add up to whole people.
		PopulationPipe pipe = GetPipe(acting, PT_from, PT_to);
		pipe.Add(number);
		long transferAmount = (long)pipe.val;
		if (transferAmount > 0)
		{
			pipe.Add(-transferAmount);
		}
		else
		{
			return 0;
		}

		long available = GetPopulation(PT_from, localActing);
		double leftOver = 0;
		if (PT_from != EPopulationType.NONE && transferAmount > available)
		{
			leftOver = transferAmount - available;
			transferAmount = available;
		}
		ChangePopulation(PT_from, localActing, -transferAmount);
		ChangePopulation(PT_to, localActing, transferAmount);
		// People entering or leaving change the country's population; apes are not counted in it.
		if (PT_from == EPopulationType.NONE && !IsApe(PT_to))
		{
			originalPopulation += transferAmount;
		}
		if (PT_to == EPopulationType.NONE && !IsApe(PT_from))
		{
			originalPopulation -= transferAmount;
		}
		return leftOver;
	}

	/// <summary>
	/// Moves people of one type from this country to the same type in destination, and returns the
	/// part that could not be moved.
	/// </summary>
	public double TransferPopulation(double number, Country destination, EPopulationType populationType, Disease acting)
	{
		double leftOver = TransferPopulation(number, populationType, acting, EPopulationType.NONE);
		destination.TransferPopulation(number - leftOver, EPopulationType.NONE, acting, populationType);
		return leftOver;
	}

	private static bool IsApe(EPopulationType type)
	{
		return type == EPopulationType.APE_HEALTHY || type == EPopulationType.APE_INFECTED || type == EPopulationType.APE_DEAD;
	}

	private long GetPopulation(EPopulationType type, LocalDisease ld)
	{
		switch (type)
		{
			case EPopulationType.HEALTHY:
				return healthyPopulation;
			case EPopulationType.HEALTHY_SUSCEPTIBLE:
				return healthyPopulationSusceptible;
			case EPopulationType.HEALTHY_IMMUNE:
				return healthyPopulationImmune;
			case EPopulationType.INFECTED:
				return ld.controlledInfected;
			case EPopulationType.DEAD:
				return deadPopulation;
			case EPopulationType.ZOMBIE:
				return ld.zombie;
			case EPopulationType.APE_HEALTHY:
				return ld.apeHealthyPopulation;
			case EPopulationType.APE_INFECTED:
				return ld.apeInfectedPopulation;
			case EPopulationType.APE_DEAD:
				return ld.apeDeadPopulation;
			default:
				return 0;
		}
	}

	private void ChangePopulation(EPopulationType type, LocalDisease ld, long amount)
	{
		switch (type)
		{
			case EPopulationType.NONE:
				break;
			case EPopulationType.HEALTHY:
				healthyPopulation += amount;
				break;
			case EPopulationType.HEALTHY_SUSCEPTIBLE:
				healthyPopulation += amount;
				healthyPopulationSusceptible += amount;
				break;
			case EPopulationType.HEALTHY_IMMUNE:
				healthyPopulation += amount;
				healthyPopulationImmune += amount;
				break;
			case EPopulationType.INFECTED:
				ld.controlledInfected += amount;
				break;
			case EPopulationType.DEAD:
				deadPopulation += amount;
				ld.killedPopulation += amount;
				break;
			case EPopulationType.ZOMBIE:
				ld.zombie += amount;
				break;
			case EPopulationType.APE_HEALTHY:
				ld.apeHealthyPopulation += amount;
				break;
			case EPopulationType.APE_INFECTED:
				ld.apeInfectedPopulation += amount;
				break;
			case EPopulationType.APE_DEAD:
				ld.apeDeadPopulation += amount;
				break;
			default:
				Debug.LogError("UNHANDLED POP TYPE: " + type);
				break;
		}
	}

	/// <summary>
	/// The pipe of one disease's moves between two population types in this country, kept by the
	/// world.
	/// </summary>
	protected PopulationPipe GetPipe(Disease acting, EPopulationType PT_from, EPopulationType PT_to)
	{
		int diseaseID = acting == null ? 0 : acting.id + 1;
		int key = ((countryNumber * 64 + diseaseID) * 16 + (int)PT_from) * 16 + (int)PT_to;
		PopulationPipe pipe;
		if (!World.instance.countryTransferPipes.TryGetValue(key, out pipe))
		{
			pipe = new PopulationPipe();
			World.instance.countryTransferPipes[key] = pipe;
		}
		return pipe;
	}

	/// <summary>
	/// Infected passengers of each disease join the infected here.
	/// </summary>
	public virtual void VehicleArrived(Vehicle vehicle, int presetInt = -1)
	{
		if (vehicle.infected == null)
		{
			return;
		}
		for (int i = 0; i < vehicle.infected.Length; i++)
		{
			if (vehicle.infected[i] > 0)
			{
				TransferPopulation(vehicle.infected[i], EPopulationType.HEALTHY, World.instance.diseases[i], EPopulationType.INFECTED);
			}
		}
	}

	/// <summary>
	/// A drone strike on this country's apes; returns the apes killed. Countries without drones
	/// kill none.
	/// </summary>
	public virtual float DroneAttack(Disease d, bool colonyDestroyed, float presetFloat = -1f)
	{
		return 0f;
	}

	public virtual void Initialise()
	{
	}

	public virtual void GameUpdate()
	{
	}
}
