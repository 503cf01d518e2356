using System.Collections.Generic;
using UnityEngine;

public class ScenarioMetaData
{
	public IDictionary<MetaKeyType, string> metaData;
}

/// <summary>
/// A scenario as the game loads it; non-empty country and route data replace the world's own.
/// </summary>
public class Scenario
{
	public string countryData;
	public string routeData;
}


/// <summary>
/// Per-country state of one disease. Subclasses supply storage for the abstract figures; the
/// vampire fields are virtual, so other scenarios need not override them.
/// </summary>
public abstract class LocalDisease
{
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable1;
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable2;
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable3;
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable4;
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable5;
	/// <summary>
	/// ExternalData 
	/// </summary>
	public float customLocalVariable6;
	
	/// <summary>
	/// SCENARIO_SAVE_EXCLUDE
	/// can be rebuilt on server and therefore server 2 client traffic save
	/// 
	/// </summary>
	[System.NonSerialized]
	public Disease disease;
	
	/// <summary>
	/// SCENARIO_SAVE_EXCLUDE
	/// server2client traffic save
	/// </summary>
	[System.NonSerialized]
	public HashSet<string> actionsTaken = new HashSet<string>();
	
	/// <summary>
	/// SCENARIO_SAVE_EXCLUDE
	/// country is reference that can be rebuilt on server
	/// </summary>
	private Country _country;
	
	/// <summary>
	/// ExternalData 
	/// </summary>
	public bool infectBonusShown;
	
	/// <summary>
	/// ExternalData 
	/// </summary>
	public bool deadBonusShown;

	/// <summary>
	/// parameter used in impS scenario 
	/// </summary>
	public bool hasApeColonyBubble;
	
	public abstract int diseaseID{ get; set; }
	
	/// <summary>
	/// number of countries is fixed, constructing something like country number can be constructed regardless of scenario. No smaller size needed
	/// </summary>
	public abstract int countryNumber{ get; set; }
	
	/// <summary>
	/// not used for impS scenario
	/// </summary>
	public long zombiePopulation
	{
		
		get{return zombie;}
		set{zombie = value;}
	}

	public bool isSuperCure
	{
		get{return isSuperCureCountry;}
		set{isSuperCureCountry = value;}
	}

	public float localZCombatStrength
	{
		get{return localZombieCombatStrength;}
		set{localZombieCombatStrength = value;}
	}

	public float localZCombatStrengthMax
	{
		get{return localZombieCombatStrengthMax;}
		set{localZombieCombatStrengthMax = value;}
	}

	public float localZDecayMultiplier
	{
		get{return localZombieDecayMultiplier;}
		set{localZombieDecayMultiplier = value;}
	}

	public float localZDecayOverride
	{
		get{return localZombieDecayOverride;}
		set{localZombieDecayOverride = value;}
	}
	
	public abstract long killedPopulation { get; set; }
	
	public abstract long _controlledInfected{ get; set; }
	public abstract long zombie{ get; set; }
	public abstract long uncontrolledInfected { get; set; }
	public abstract long prevKilled { get; set; }
	public abstract long prevInfected { get; set; }
	public abstract long prevZombie{ get; set; }
	public abstract long prevInfectedApes{ get; set; }
	public abstract float localPriority { get; set; }
	public abstract float localBonusPriority { get; set; }
	public abstract float localCureResearch { get; set; }
	public abstract float cureResearchAllocation { get; set; }
	public abstract float localPriorityCounter { get; set; }
	public abstract float localInfectiousness { get; set; }
	public abstract float localSeverity { get; set; }
	public abstract float localLethality { get; set; }
	public abstract float localCorpseTransmission { get; set; }

	public abstract float localInfectedPercent { get; set; }
	public abstract float deadPercent { get; set; }
	public abstract float infectedPercent { get; set; }
	public abstract float zombiePercent { get; set; }
	public abstract float infectedPopulationOverride { get; set; }
	public abstract float deadPopulationOverride { get; set; }
	public abstract float maxDeadChangePerTurn { get; set; }
	public abstract float H2I { get; set; }
	public abstract float I2D { get; set; }
	public abstract float D2Z { get; set; }
	public abstract float I2Z { get; set; }
	public abstract float H2Z { get; set; }
	public abstract float H2D { get; set; }
	public abstract float Z2D { get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual ECastleState castleState{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float fortDestroyedCounter{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float fortResearchDays{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float fortRebuildDelay{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float vampireUnderAttackFlag{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float vampirePresenceCounter{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual bool vampireSpawn{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual float fortHealth{ get; set; }

	public virtual float fortHealthMax{ get; set; }
	
	
	public abstract float D2ZOverride { get; set; }
	public abstract float I2ZOverride { get; set; }
	public abstract float H2ZOverride { get; set; }
	public abstract float H2DOverride { get; set; }
	public abstract float Z2DOverride { get; set; }
	public abstract float cureRollout { get; set; }
	public abstract float borderStatusValue { get; set; }
	public abstract int turnsSinceBluePlane { get; set; }
	public abstract bool isSuperCureCountry { get; set; }
	public abstract bool isNexus { get; set; }
	public abstract int zombieInactivityCounter { get; set; }
	public abstract float localZombieCombatStrength { get; set; }
	public abstract float localZombieCombatStrengthMax { get; set; }
	public abstract float localZombieDecayMultiplier { get; set; }
	public abstract float localZombieDecayOverride { get; set; }
	public abstract float maxDecayChangePerTurn { get; set; }
	public abstract long originalPopulation { get; set; }
	public abstract long uninfectedPopulation { get; set; }
	public abstract int flaskBroken { get; set; }
	public abstract int flaskResearched { get; set; }
	
	public virtual int consumeFlag{ get; set; }

	public virtual int lastConsumeTurn{ get; set; }

	public virtual int castleBubbleCounter{ get; set; }

	public virtual float localVampireActivity{ get; set; }
	
	public virtual int vampireObituaryCount{ get; set; }

	public virtual int numberDeadVampires{ get; set; }

	public virtual int castleObituaryCount{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual int vampireBirthCount{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual int fortAttackFailedFlag{ get; set; }
	
	/// <summary>
	/// missing vampire scenario flags
	/// </summary>
	public virtual int droneTargetFlag{ get; set; }
	
	public abstract int flaskEmpty { get; set; }
	
	/// <summary>
	/// parameter used in gv scenario 
	/// </summary>
	public abstract float I2DAdditional { get; set; }
	
	/// <summary>
	/// parameter used in gv scenario
	/// </summary>
	public virtual int daysTillActive{ get; set; }

	/// <summary>
	/// parameter used in vampire scenario
	/// flat humanity damage due to castle
	/// </summary>
	public virtual float vampireHealthDamage{ get; set; }

	/// <summary>
	/// parameter used in vampire scenario
	/// </summary>
	public virtual float H2DAdditional{ get; set; }
	
	public virtual bool peopleAttackVampire{ get; set; }
	
	/// <summary>
	/// used in vampire scenario to mark states that get a bubble 
	/// </summary>
	public virtual bool castleBubbleShowing{ get; set; }

	public Country country
	{
		get{return _country;}
		set
		{
			_country = value;
			if (_country != null)
			{
				countryNumber = _country.countryNumber;
				originalPopulation = _country.originalPopulation;
				// The country getter already returns the new value here. allInfected is taken as
				// it stands at assignment, so infected counts set later are not reflected in this
				// snapshot.
				uninfectedPopulation = country.originalPopulation - (allInfected + country.totalZombie + country.totalDead);
			}
			else
			{
				countryNumber = -1;
			}
		}
	}
	
	/// <summary>
	/// can be calculated from above numbers
	/// </summary>
	public virtual float healthyPercent
	{
		// Delegates to country, so reading this before a country is assigned throws a
		// NullReferenceException.
		get{return country.healthyPercent;}
	}

	public virtual long healthyPopulation
	{
		get{return country.healthyPopulation;}
	}

	public ECastleState ChangeCastleState
	{
		// Assigning through this property always forces the update, so UpdateCastle runs even when
		// the state is unchanged.
		set{ChangeCastleStateF(value, true);}
	}

	public void ChangeCastleStateF(ECastleState state, bool force = false)
	{
		// Every call that gets past this check with CASTLE_DESTROYED, forced ones included, counts
		// another obituary and lowers disease.castleNumber.
		if (castleState != state || force)
		{
			castleState = state;
			World.instance.UpdateCastle(this);
			if (state == ECastleState.CASTLE_DESTROYED)
			{
				castleObituaryCount++;
				disease.castleNumber--;
			}
		}
	}

	public long infectedPopulation
	{
		get{return allInfected;}
	}

	public long allInfected
	{
		get{return controlledInfected + uncontrolledInfected;}
	}

	public long controlledInfected
	{
		get{return _controlledInfected;}
		set
		{
			// A negative value is stored as zero only while the current value is non-negative;
			// once the field is negative, any value passes through.
			if (_controlledInfected >= 0 && value < 0)
			{
				_controlledInfected = 0;
			}
			else
			{
				_controlledInfected = value;
			}
		}
	}

	public long uninfected
	{
		// Unlike uninfectedPopulation, which is stored when the country is assigned, this is
		// recomputed on every read.
		get{return country.originalPopulation - (allInfected + country.totalZombie + country.totalDead);}
	}

	public abstract long apeHealthyPopulation { get; set; }
	public abstract long apeDeadPopulation { get; set; }
	public abstract long apeInfectedPopulation { get; set; }
	public abstract float healthyImmunePercent { get; set; }
	public abstract float healthySusceptiblePercent { get; set; }
	public abstract float apeTotalAlivePopulation { get; set; }
	public abstract float apeH2I { get; set; }
	public abstract float apeI2D { get; set; }
	public abstract float apeH2D { get; set; }
	public abstract float apePercCaptivity { get; set; }
	public abstract float apeHealthyPercent { get; set; }
	public abstract float apeInfectedPercent { get; set; }
	public abstract float apeDeadPercent { get; set; }
	public abstract float immuneH2D { get; set; }
	public abstract float susceptibleH2D { get; set; }
	public abstract float apePriorityLevelLocal { get; set; }
	public abstract float apePriorityLevelLocalRaw { get; set; }
	public abstract float apeActivityLevel { get; set; }
	public abstract int apeStatusRampage { get; set; }
	public abstract int daysSinceLocalDrone { get; set; }	
	public abstract int apeHiddenCounter { get; set; }
	public abstract int apeRampageCounter { get; set; }
	public abstract int apeFirstInfectionEffectDone { get; set; }
	public abstract float apeSuitability { get; set; }
	public abstract int masterLabFlag { get; set; }
	public abstract int apeRampageMission { get; set; }
	public abstract float localApeInfectiousness { get; set; }
	public abstract float localApeLethality { get; set; }
	public abstract float apePopMod { get; set; }
	public abstract float apeInfectionRate { get; set; }
	public abstract float humanStrength { get; set; }
	public abstract float localApeStrength { get; set; }
	public abstract float apeActivityImpact { get; set; }
	public abstract int apeColonyBubbleCounter { get; set; }
	public abstract int droneAttackSuccessFlag { get; set; }
	public abstract float localDroneCounter { get; set; }

	/// <summary>
	/// not exactly equivalent to impS flag
	/// in impS it reflects if countries have declared war on politcal entities
	/// here it reflects if a countries has deployed drones to a ape state
	/// almost always both go hand in hand if an actors policy makes sense
	/// </summary>
	public bool hasDrone;

	/// <summary>
	/// game turnlogic also lives here
	/// </summary>
	public abstract void GameUpdate();
	
	/// <summary>
	/// for now all are reduced equally.
	/// However, useful & ethical measures schmorelize more than not useful & ethical measures
	/// </summary>
	/// <returns>The reduction or enhancement of public order per country per turn.</returns>
	public abstract float GetPublicOrderEffect();

	public bool applyDotLimiter = true;

	public Vector3? castlePosition;

	public void CreateDrone()
	{
		Vehicle vehicle = Vehicle.Create();
		vehicle.type = Vehicle.EVehicleType.Drone;
		vehicle.subType = Vehicle.EVehicleSubType.Normal;
		vehicle.actingDisease = disease;
		vehicle.SetRoute(country, country);
		// IntRand is inclusive, so the base is 20 to 25. An apeSurvival of 0.5 multiplies it by
		// 2.5, giving 50 to 62.5.
		vehicle.droneAttackTimer = (15 + ModelUtils.IntRand(5, 10)) * (1f + disease.apeSurvival * 3f);

		// The roll lies in 0.05..1.2. The drone always starts at the colony while apeSurvival
		// times apeInfectedPercent is below 0.05, and never once it exceeds 1.2.
		if (country.hasApeColony && (ModelUtils.FloatRand(0.05f, 1.2f) > disease.apeSurvival * apeInfectedPercent))
		{
			vehicle.sourcePosition = country.apeColonyPosition;
			vehicle.currentPosition = vehicle.sourcePosition;
			disease.daysSinceGlobalDrone = 0;
			vehicle.circleRadius = 20.0f;
		}
		else if(country.apeHordeMoving)
		{
			// With no horde found, the drone keeps the position Create and SetRoute gave it, but
			// the global drone counter is still reset.
			Vehicle horde = World.instance.GetHordeFromCountry(country);
			if (horde != null && horde.sourcePosition.HasValue)
			{
				vehicle.sourcePosition = horde.sourcePosition.Value;
				vehicle.currentPosition = vehicle.sourcePosition;
			}
			disease.daysSinceGlobalDrone = 0;
			vehicle.circleRadius = 23.0f;
		}
		else
		{
			// Cuts the global counter to 40%, caps it at 30 and truncates it: 50 becomes 20, and
			// 100 becomes 30.
			disease.daysSinceGlobalDrone = (int)Mathf.Min(30, disease.daysSinceGlobalDrone * 0.4f);
			vehicle.circleRadius = 24.0f;
		}

		World.instance.AddVehicle(vehicle);
		daysSinceLocalDrone = 0;
		localDroneCounter = 0;
		droneAttackSuccessFlag = 1;

		/// drone stops apes using that as an excuse to attack country 
		/// and makes the player focus on future rampage missions elsewhere
		foreach (Country c in World.instance.countries)
		{
			LocalDisease local = c.GetLocalDisease(disease);
			// This country's counter was zeroed above, so halving leaves it at zero.
			local.localDroneCounter *= 0.5f;
		}
		hasDrone = true;
	}

	public long GetReanimateValue()
	{
		// Same formula as Reanimate; both must change together so the preview matches what is
		// transferred.
		return (long)(country.deadPopulation * disease.reanimateSize);
	}

	/// <summary>
	/// transfers dead to zombies equal to disease.reanimateSize and give a combat strength boost
	/// </summary>
	public long Reanimate()
	{
		// The fraction of the dead is truncated to a whole count.
		long value = (long)(country.deadPopulation * disease.reanimateSize);
		country.TransferPopulation(value, Country.EPopulationType.DEAD, disease, Country.EPopulationType.ZOMBIE, 0);
		localZombieDecayMultiplier = 1.0f; // reset to pevent faster than usual re-death
		localZombieCombatStrength += disease.reanimateZombieCombatStrengthMod;
		zombieInactivityCounter = 0;
		// The threshold is read after the transfer. With 10,000,000 healthy, more than 500
		// reanimated divides human strength by 1.3 instead of 1.1.
		if (value > (long)(country.healthyPopulation * 0.00005))
		{
			country.battleVictoryCount /= 1.5f;
			country.localHumanCombatStrength = Mathf.Max(0, country.localHumanCombatStrength / 1.3f);
		}
		else
		{
			country.battleVictoryCount /= 1.1f;
			country.localHumanCombatStrength = Mathf.Max(0, country.localHumanCombatStrength / 1.1f);
		}
		return value;
	}

	/// <summary>
	/// set all variables the right way
	/// </summary>
	public void UseApeRampage()
	{
		// The mission is picked in priority order: 1 with an ape lab, 2 with healthy apes, 3 with
		// any people. If none apply, the previous mission value stays.
		apeRampageCounter = 0;
		apeStatusRampage = 1;
		if (country.hasApeLab)
		{
			apeRampageMission = 1;
		}
		else if (apeHealthyPopulation > 0)
		{
			apeRampageMission = 2;
		}
		else if (country.currentPopulation > 0)
		{
			apeRampageMission = 3;
		}
	}

	/// <summary>
	/// side effect. does nothing to playstyle.
	/// </summary>
	public void SpawnApeColonyBubble()
	{
		// Only one colony bubble per country at a time, until it is clicked.
		if (!hasApeColonyBubble)
		{
			World.instance.AddBonusIcon(new BonusIcon(disease, country, BonusIcon.EBonusIconType.APE_COLONY));
			hasApeColonyBubble = true;
		}
	}

	public virtual void ClickCastleBubble(BonusIcon b)
	{}

/// <summary>
/// just an evo points bonus
/// </summary>
public void ClickApeColonyBubble(BonusIcon b)
{
	float difficulty = 0;
	difficulty = Mathf.Clamp((float)(apeInfectedPopulation) / 50000, 0.001f, 0.99f);
	// Worked numbers: with 25,000 infected apes difficulty is 0.5, the ratio is 0.0039/0.25 =
	// 0.0156, log10 gives -1.81, and times 0.6 plus 10 this rounds to 9. With 5,000 apes (0.1) it
	// rounds to 5. From 49,500 apes (0.99) the raw 12 is clamped to 10.
	float nominator = difficulty * difficulty * difficulty * difficulty * difficulty * difficulty * difficulty * difficulty;
	float denominator = (1 - difficulty) * (1 - difficulty);
	// The clamp keeps difficulty at or below 0.99, so the denominator is at least 0.0001 and this
	// branch is always taken.
	if (denominator != 0)
	{
		float points = Mathf.Log10(nominator / denominator);
		points *= 0.6f;
		points += 10;
		points = Mathf.Round(points);
		points = Mathf.Clamp(points, 1, 10);
		// The easy-mode point is added after the 1..10 clamp, so the base can reach 11 before
		// apeColonyBonusPoints is added.
		if(disease.difficulty < 1) points++;
		int gainedPoints = (int)(points) + disease.apeColonyBonusPoints;
		disease.evoPoints += gainedPoints;
	}
	// The flag is cleared whether or not points were given, which lets SpawnApeColonyBubble add a
	// new icon.
	hasApeColonyBubble = false;
}

public void CreateApeColony(Vector3 pos)
{
	disease.apeNumCreateColonyAAUsed++;
	country.apeColonyPosition = pos;
	country.ChangeApeColonyStateF(EApeColonyState.APE_COLONY_ALIVE);
	StartApeColony();
}

public void CreateCastle(Vector3 pos)
{
	// Not forced, so UpdateCastle is skipped if a castle is already alive, while castleNumber
	// still increases.
	ChangeCastleStateF(ECastleState.CASTLE_ALIVE);
	castlePosition = pos;
	disease.castleNumber++;
	localVampireActivity += 0.2f;

	// Each trait's research bonus is split by the number of traits present, so wealthy and cold
	// gives +0.125 and +0.16. Each division runs only when its trait is set, so a count of zero is
	// never divided by. Countries with no trait raise globalInfectiousnessMax instead.
	float bonusCounter = 0;
	if (country.wealthy)
		bonusCounter++;
	if (country.cold)
		bonusCounter++;
	if (country.hot)
		bonusCounter++;

	if (country.wealthy)
		disease.castleWealthyResearch += 0.25f / bonusCounter;
	if (country.cold)
		disease.castleColdResearch += 0.32f / bonusCounter;
	if (country.hot)
		disease.castleHotResearch += 0.32f / bonusCounter;
		
	if (bonusCounter < 1)
		disease.globalInfectiousnessMax ++;

	if (disease.difficulty < 1)
	{
		disease.castleWealthyResearch += 0.07f;
		disease.castleColdResearch += 0.07f;
		disease.castleHotResearch += 0.07f;
	}
}

	public void UseBloodRage()
{
	// Toggles blood rage; lastConsumeTurn is recorded only when switching it on.
	if (consumeFlag > 0)
	{
		consumeFlag = 0;
	}
	else
	{
		consumeFlag = 1;
		lastConsumeTurn = disease.turnNumber;
	}
}

public void StartApeColony()
{
}

	public bool IsActionTaken(GovernmentAction action)
{
	return actionsTaken.Contains(action.id);
}

public bool IsActionTaken(string actionID)
{
	return actionsTaken.Contains(actionID);
}

/// <summary>
/// actionsTaken is marked NonSerialized, so its contents are not carried through serialization. A
/// HashSet ignores duplicate ids.
/// </summary>
public void SetActionTaken(GovernmentAction action)
{
	actionsTaken.Add(action.id);
}

public bool HasCastle
{
	get { return castleState == ECastleState.CASTLE_ALIVE; }
}

	PathFindingDijkstra pathFinder = null;
	public void DrawApesFromNeighbours()
{
	List<Country> countries = World.instance.countries;
		
	// A non-positive maximum distance turns migration off before any path work.
	if (disease.migrationCountryDistanceMax <= 0)
	{
		return;
	}
		
	// The graph is rebuilt only on first use or when disease.pathFinderStatus changes. Changes to
	// the migration modifiers take effect only at that rebuild.
	if (pathFinder == null || pathFinder.status != disease.pathFinderStatus)
	{
		if (pathFinder == null)
		{
			pathFinder = new PathFindingDijkstra(countries.Count);
		}
		pathFinder.status = disease.pathFinderStatus;
		pathFinder.Clear();
		foreach (Country c in countries)
		{
			// connect adjacent countries
			foreach (Country n in c.neighbours)
			{
				// Land edges cost migrationDistanceLandMod. Crossing routes cost ten times the
				// route frequency times migrationDistanceWaterMod.
				pathFinder.ConnectNodes(c.countryNumber, n.countryNumber, 1.0f * disease.migrationDistanceLandMod);
			}
			// connect crossing routes
			foreach (TravelRoute route in c.apeMigrationRoutes)
			{
				pathFinder.ConnectNodes(c.countryNumber, route.destination.countryNumber, 10.0f * route.frequency * disease.migrationDistanceWaterMod);
			}
		}
		// Distances are computed from every country toward this one, capped at
		// migrationCountryDistanceMax.
		pathFinder.ComputeFromAllToTarget(country.countryNumber, disease.migrationCountryDistanceMax);
	}
		
	foreach (Country c in countries)
	{
		//if we are the starting country, skip
		if (c == country || c.hasApeColony || c.apeHordeMoving)
			continue;

		LocalDisease local = c.GetLocalDisease(disease);
		// Only countries whose apes are at least 99% infected or dead, and which are not
		// rampaging, send apes here.
		if (local.apeInfectedPopulation <= 0 || local.apeInfectedPercent + local.apeDeadPercent < 0.99f || local.apeStatusRampage == 1) //no apes, no migration or someone rampaging
			continue;
			
		List<PathFindingDijkstra.NodeDistance> shortestPath = pathFinder.GetShortestPathFrom(c.countryNumber);

		if (shortestPath == null || shortestPath.Count == 0)
			continue;

		Country prevCountry = null;
		float prevDistance = 1f;
		foreach (PathFindingDijkstra.NodeDistance d in shortestPath)
		{
			Country n = countries[d.node];
			if (prevCountry != null)
			{
				// Movement along a path stops at the first node that has an ape colony, so nothing
				// is pushed out of it or past it.
				if (prevCountry.hasApeColony)
				{
					break;
				}
				// we don't actually migrate apes away from the start node, even if they're better off there
				// so that we don't incentivise that particular local optimum
				float percentageFlowing = 0.1f / prevDistance; // percentage per turn
				
				LocalDisease prevLocal = prevCountry.GetLocalDisease(disease);
				double transferAmount = (prevLocal.apeInfectedPopulation * percentageFlowing) * ModelUtils.FloatRand(0.9f, 1.1f);
				// The extra 0..3 apes let tiny groups move at all; 5 apes at 5% would otherwise be
				// 0.25.
				if (percentageFlowing > 0) transferAmount += ModelUtils.IntRand(0, 3); //every so slightly helps the small numbers.
				
				transferAmount -= prevCountry.TransferPopulation(transferAmount, n, Country.EPopulationType.APE_INFECTED, disease);
			}
			prevCountry = n;
			prevDistance = d.distance;
		}
	}
}

public bool TeleportToSafety
{
	set
	{
		// Any assignment triggers the teleport, and the assigned value is ignored. The counter
		// rises before the pick, so the first teleport shows the first message.
		disease.migrationCounter++;

		Country safeCountry = World.instance.GetCountry("greenland");
		RandomPicker<Country> picker = new RandomPicker<Country>();
			
		// A candidate is listed only while it has no infected or dead. With weights 1, 0.7, 0.5
		// and 0.5, Greenland is picked 1 in 2.7 times, about 37%, when all four qualify.
		if (safeCountry != null && safeCountry.totalInfected + safeCountry.deadPopulation < 1)
		{
			picker.Add(safeCountry, 1f);
		}
		safeCountry = World.instance.GetCountry("new_zealand");
		if (safeCountry != null && safeCountry.totalInfected + safeCountry.deadPopulation < 1)
		{
			picker.Add(safeCountry, 0.7f);
		}
		safeCountry = World.instance.GetCountry("madagascar");
		if (safeCountry != null && safeCountry.totalInfected + safeCountry.deadPopulation < 1)
		{
			picker.Add(safeCountry, 0.5f);
		}
		safeCountry = World.instance.GetCountry("caribbean");
		if (safeCountry != null && safeCountry.totalInfected + safeCountry.deadPopulation < 1)
		{
			picker.Add(safeCountry, 0.5f);
		}
		safeCountry = picker.Pick();

		// With no qualifying candidate the counter is set to -1 and nobody moves.
		if (safeCountry == null)
		{
			// Epic fail. We need to go to disease exodus mode.
			disease.migrationCounter = -1;
		}
		else
		{
			// 99% of the original population, not the current one, is moved as healthy.
			long transferAmount = (long)(country.originalPopulation * 0.99f);
			if (disease.difficulty > 1)
			{
				country.basePopulationDensity = 0.25f;
			}
			else
			{
				country.basePopulationDensity = 0.5f;
			}
			// For example, difficulty 2 lowers local infectiousness by 12.
			country.govLocalInfectiousness -= 8 + 2 * disease.difficulty;
			country.govPublicOrder -= 0.3f;
			safeCountry.basePopulationDensity = 1.5f;

			country.TransferPopulation(transferAmount, safeCountry, Country.EPopulationType.HEALTHY, disease);

			// Send news message
			ParameterisedString message = new ParameterisedString("Mass teleportation from %s", new string[] { "country.0.name" });
			// country.0 and country.1 index the Country arrays passed with the popup and news
			// item, so the source must stay first and the safe country second.
			ParameterisedString description = null;

			if (disease.migrationCounter == 1)
			{
				description = new ParameterisedString("Large numbers of people in %s are worried about %s, and have managed to successfully teleport to %s! %s is almost empty, which will slow disease spread",
					new string[] { "country.0.name", "disease.0.name", "country.1.name", "country.0.name" });
			}
			else if(disease.migrationCounter == 2)
			{
				description = new ParameterisedString("Large numbers of people from %s have decided to teleport to %s to make sure they escape %s. The few that remain in %s are unlikely to come into contact with each other, significantly decreasing infectivity",
					new string[] { "country.0.name", "country.1.name", "disease.0.name", "country.0.name" });
			}
			else if(disease.migrationCounter == 3)
			{
				description = new ParameterisedString("Millions of people in %s have charged through the portal and teleported to %s. Those that didn't make it in time decide to move to remote locations within %s",
					new string[] { "country.0.name", "country.1.name", "country.0.name" });
			}
			else if(disease.migrationCounter == 4)
			{
				description = new ParameterisedString("Millions of people in %s have teleported to %s. It must be getting quite crowded in %s now...",
					new string[] { "country.0.name", "country.1.name", "country.1.name" });
			}
			else
			{
				description = new ParameterisedString("Millions of people have gone through the portal in %s and teleported to %s. Will it still be safe in %s with so many people there?",
					new string[] { "country.0.name", "country.1.name", "country.1.name" });
			}

			ParameterisedString subject = new ParameterisedString("Mass teleportation from %s to %s", new string[] { "country.0.name", "country.1.name" });

			World.instance.popupMessages.Add(
				new PopupMessage("scenario_teleportation", message, CGameManager.GetDisplayDate(), description, new Disease[]{disease}, new Country[]{country, safeCountry}, PopupMessage.PopupType.Default)
			);

			World.instance.AddNewsItem(new IGame.NewsItem(subject, new Disease[] { disease }, new Country[] { country, safeCountry }, 3));
		}
	}
}
}
