using System.Collections.Generic;
using UnityEngine;

public class Vehicle {
	
	public enum EVehicleType: int {
		Airplane = 0,
		Boat = 1,
		ZombieHorde = 2,
		Drone = 3,
		Missile = 4,
		TargetingDrone = 5,
		Plane = 6
	}
	
	public enum EVehicleSubType: int {
		Normal = 0,
		Cure = 1,
		Neurax = 2,
		Fort = 3,
		MiniFort = 4,
		ApeHorde = 5,
		ApeLabPlane = 6,
		ApeHordeNoColony = 7,
		Unscheduled = 8,
		Nuke = 9,
		TargetingDrone_Linear = 10,
		FortEscapees = 11,
		VampireHordeFast = 12,
		VampireHordeSlow = 13,
		TargetingDrone_Circular = 14,
		VampireHome = 15,
		VampireNoCastle = 16
	}
	
	static int idCounter = 0;
	public static List<Vehicle> recycle = new List<Vehicle>();
	
	public int id;
	public const float BASE_SPEED_MULTIPLIER = 0.07042254f;
	public Vehicle.EVehicleType type;
	
	/// <summary>
	/// Used only for vampire launching hordes - we need to know which disease
	/// to set a vampire to when it arrives at its destination.
	/// </summary>
	public Disease actingDisease;
	
	public Vehicle.EVehicleSubType subType;
	
	public int[] infected;
	public int[] zombies;
	public long[] apes;
	public float[] apesEnteringDead;
	public float[] apesHordeRatio;
	public long[] apesStashed;
	
	public int infectedTotal;
	public int zombieTotal;
	public long apeTotal;
	
	public Vector3? currentPosition;
	public Vector3? sourcePosition;
	public Vector3? destinationPosition;
	
	public float delay = 0f;
	
	public int vampireID;
		
	Country _currentCountry = null;
	
	public Country currentCountry {
		get { return _currentCountry; }
		set {
			if (subType == EVehicleSubType.ApeHorde || subType == EVehicleSubType.ApeHordeNoColony) {
				// Implement the .apeHordeMoving thing here, because this can be
				// from a saved game or anywhere else that sets currentCountry,
				// rather than just the spots where we have .apeHordeMoving
				// commented in the code.
				if (_currentCountry != null) {
					_currentCountry.apeHordeMoving = false;
				}
				if (value != null) {
					value.apeHordeMoving = true;
				}
			}
			_currentCountry = value;
		}
	}
	public Country source;
	public Country destination;
	public Country lastHordeCountry;
	
	public float travelStart; //To track how far along the route the vehicle has travelled
	
	public float circleRadius; //for computing which countries are in range of the circle
	public float droneAttackTimer; //for automatic nuclear strikes
		
	public float travelProgress;

	private Vehicle () {
		id = ++idCounter;
	}
	// Note that the vampire ramp up is based on time, not distance flown (which would be preferable), generally it should be ok though as both times and distances are relatively constant.
	private float ComputeVampireSpeed(float travelled) {
		// Progress values are a proportion out of 1 (i.e., a hundred percent)
        if (travelled <= 0f)
        {
			return 1f;
		}
		
		if (travelled >= 1f)
		{
			return 0.5f;
		}
		
		// compute the speed value
		float t = Mathf.Clamp((travelled / 1f), 0, 1);
		float speedScale = Mathf.Lerp(1, 0.5f, t);
		
		return speedScale;
	}
		
	/// <summary>
	/// Average horde speed over land across the diseases that have a nonzero count in this vehicle.
	/// Ape hordes use apes and apeHordeSpeed, other hordes use zombies and hordeSpeed. Returns 0
	/// when no disease has a count.
	/// </summary>
	public float hordeSpeed {
		get {
			float speed = 0f;
			int count = 0;
			
			if (subType == EVehicleSubType.VampireHordeSlow) {
				// Right now, the vampire looks in its own record for how fast
				// it is supposed to move. Maybe this should somehow be communicated
				// through the Vehicle class itself, but the vampireID is stored
				// there, so it seems like there should be a way to make it work
				// with the Vampire class referenced, instead of having a new copy
				// in the Vehicle class.
				Disease d = actingDisease;
				Vampire v = d.GetVampire(vampireID);
				speed = actingDisease.hordeSpeed;
				if (d.vampMoreHealthFasterFlight > 0) {
					// The vampire flies faster when it has more health. .hordeSpeed
					// should be too slow for most vampire projects to reach their
					// destination, so adjust it upward.
					float vampHealthRatio = v.vampireHealth/v.vampireHealthMax;
					
					// The lower bound should probably be pretty slow. There should
					// be a consequence for flying near death.
					float vampLow = speed * 0.4f;
					
					// Gain up to 40% faster movement when at 100% health.
					float vampHigh = speed * 1.4f;
					
					// vampHealthRatio 0 gives 0.4x hordeSpeed and 1 gives 1.4x; at half health, a
					// hordeSpeed of 10 gives Lerp(4, 14, 0.5) = 9.
					speed = Mathf.Lerp(vampLow, vampHigh, vampHealthRatio);
				}
				if (d.vampFlyFasterLoseHealth > 0) {
					// Set the vampire's horde speed 50% faster, making it a riskier
					// strategy both in terms of taking longer to fly (slide duration)
					// and because it costs Vampire Health (our would-be guinea pigs
					// take this risk together with us). If the vampire's current
					// time passes the index in the slide duration array, it could
					// risk running out of health.

					// Flying 50% faster, lose 5 health each time the speed is read.
					speed *= 1.5f;
					// This getter has a side effect: every read of hordeSpeed costs the vampire 5
					// health, with a floor of 5, so the number of reads per frame changes the
					// health drain.
					v.vampireHealth -= 5;
					if (v.vampireHealth < 5) {
						v.vampireHealth = 5;
					}
				}
				
				// Scales the speed by ComputeVampireSpeed, so a vampire starts at full speed and
				// slows to half by arrival; at travelProgress 0.5 the factor is 0.75.
				return speed *= ComputeVampireSpeed (travelProgress);
			} else if (subType == EVehicleSubType.VampireHordeFast) {
				// Fast vampire hordes ignore disease speed and always return this fixed value.
				return 10000f;
			} else {
				if (subType == Vehicle.EVehicleSubType.ApeHorde || subType == Vehicle.EVehicleSubType.ApeHordeNoColony) {
					if (apes != null) {
						for (int i = 0; i < apes.Length; i++) {
							if (apes [i] > 0) {
								speed += World.instance.GetDisease(i).apeHordeSpeed;
								count++;
							}
						}
					}
				} else {
					if (zombies != null) {
						for (int i = 0; i < zombies.Length; i++) {
							if (zombies [i] > 0) {
								count++;
								speed += World.instance.GetDisease(i).hordeSpeed;
							}
						}
					}
				}
			}
			
			if (count > 0) {
				return speed / (float)count;
			} else {
				return 0f;
			}
		}
	}
		
	/// <summary>
	/// Same averaging as hordeSpeed but for water travel. Both vampire subtypes return 1 with no
	/// averaging.
	/// </summary>
	public float hordeWaterSpeed {
		get {
			float speed = 0f;
			int count = 0;
			
			if (subType == EVehicleSubType.VampireHordeSlow || subType == EVehicleSubType.VampireHordeFast) {
				return 1f;
			} else {
				if (subType == Vehicle.EVehicleSubType.ApeHorde || subType == Vehicle.EVehicleSubType.ApeHordeNoColony) {
					if (apes != null) {
						for (int i = 0; i < apes.Length; i++) {
							if (apes [i] > 0) {
								count++;
								speed += World.instance.GetDisease(i).hordeWaterSpeed;
							}
						}
					}
				} else {
					if (zombies != null) {
						for (int i = 0; i < zombies.Length; i++) {
							if (zombies [i] > 0) {
								count++;
								speed += World.instance.GetDisease(i).hordeWaterSpeed;
							}
						}
					}
				}
			}
			
			if (count > 0) {
				return speed / (float)count;
			} else {
				return 0f;
			}
		}
	}
		
	public static void ResetCounter(int to = 0) {
		idCounter = to;
	}

	public static int GetCounter() {
		return idCounter;
	}
    
	public bool CheckColonyInRange(Country c) {
		if (c.hasApeColony && c.apeColonyPosition.HasValue && currentPosition.HasValue) {
            // The colony check uses half the radius, scaled by BASE_SPEED_MULTIPLIER; a
            // circleRadius of 100 gives about 3.52, so the colony must lie within that distance.
            float radiusMiles = circleRadius * Vehicle.BASE_SPEED_MULTIPLIER / 2.0f;
            // Squared distances are compared, which avoids a square root; the test is strict, so a
            // colony exactly on the edge is out of range.
            if ((c.apeColonyPosition.Value - currentPosition.Value).sqrMagnitude < (radiusMiles * radiusMiles)) {
				return true;
			}
		}
		return false;
	}

	public bool CheckHordeInRange(Country c, out Vehicle horde) {
		// For fort hordes
		horde = World.instance.GetHordeFromCountry(c);
		if (horde != null && horde.currentPosition.HasValue && currentPosition.HasValue) {
            float radiusMiles = circleRadius * Vehicle.BASE_SPEED_MULTIPLIER;
            // Distance is measured from sourcePosition, not currentPosition, and uses the full
            // radius, not the halved one used for colonies.
            if ((horde.currentPosition.Value - sourcePosition.Value).sqrMagnitude < (radiusMiles * radiusMiles)) {
				return true;
			}
		}
		return false;
	}

	public void AddInfected(Disease d, int number) {
		// Arrays are indexed by disease id and sized to the current disease count; they are
		// reallocated when too short, which drops earlier entries.
		if (infected == null || infected.Length < World.instance.diseases.Count) {
			infected = new int[World.instance.diseases.Count];
		}
		// Assigns rather than adds per disease, but the total is always incremented, so calling
		// twice for one disease makes infectedTotal exceed the array sum.
		infected [d.id] = number;
		infectedTotal += number;
	}
	
	public void AddZombies(Disease d, int number) {
		if (zombies == null || zombies.Length < World.instance.diseases.Count) {
			zombies = new int[World.instance.diseases.Count];
		}
		zombies [d.id] = number;
		zombieTotal += number;
	}
	
	public void AddVampire(Vampire v) {
		vampireID = v.id;
	}

	public void AddApes(Disease d, long number, float dead, float ratio) {
		if (apes == null || apes.Length < World.instance.diseases.Count) {
			apes = new long[World.instance.diseases.Count];
		}
		if (apesEnteringDead == null || apesEnteringDead.Length < World.instance.diseases.Count) {
			apesEnteringDead = new float[World.instance.diseases.Count];
		}
		if (apesHordeRatio == null || apesHordeRatio.Length < World.instance.diseases.Count) {
			apesHordeRatio = new float[World.instance.diseases.Count];
		}
		if (apesStashed == null || apesStashed.Length < World.instance.diseases.Count) {
			apesStashed = new long[World.instance.diseases.Count];
		}
		apes [d.id] = number;
		apesEnteringDead [d.id] = dead;
		apesHordeRatio [d.id] = ratio;
		// The stash for this disease is cleared whenever apes are added.
		apesStashed [d.id] = 0;
		apeTotal += number;
	}
	
	public static Vehicle Create() {
		Vehicle r = null;
		// Reuses a destroyed vehicle from the front of the pool and resets its state; a fresh id
		// is issued either way, so ids stay unique across reuse.
		if (recycle.Count > 0) {
			r = recycle[0];
			recycle.RemoveAt(0);
			r.actingDisease = null;
			r.currentPosition = null;
			r.sourcePosition = null;
			r.destinationPosition = null;
			r.source = null;
			// Goes through the property, so an ape horde's old country loses its apeHordeMoving
			// flag before subType is reset below.
			r.currentCountry = null;
			r.destination = null;
			r.lastHordeCountry = null;
			r.infected = null;
			r.zombies = null;
			r.apes = null;
			r.apesHordeRatio = null;
			r.apesEnteringDead = null;
			r.apesStashed = null;
			r.infectedTotal = 0;
			r.zombieTotal = 0;
			r.apeTotal = 0;
			r.vampireID = 0;
			r.type = EVehicleType.Airplane;
			r.subType = EVehicleSubType.Normal;
			r.travelStart = 0f;
			r.droneAttackTimer = 0f;
			r.id = ++idCounter;
		} else {
			r = new Vehicle ();
		}
		// Each created vehicle gets a random start delay between 0 and 3.5.
		r.delay = ModelUtils.FloatRand (0f, 3.5f);
		
		return r;
	}
		
	public void Destroy() {
		// Clearing the country through the property releases the apeHordeMoving flag before the
		// vehicle goes back to the pool.
		if (subType == EVehicleSubType.ApeHorde || subType == EVehicleSubType.ApeHordeNoColony) {
			currentCountry = null;
		}
		// Destroy does not guard against double adds; a vehicle added twice would be handed out
		// twice by Create.
		recycle.Add (this);
	}
	
	/// <summary>
	/// Sets its route. And sets its current country.
	/// </summary>
	public void SetRoute (Country s, Country d) {
		// Taking the extra step of setting the currentCountry value (in the .currentCountry
		// property) so that the new country can have its .apeHordeMoving boolean
		// set, and the old one can be reset.
		currentCountry = s;
		source = s;
		destination = d;
	}
	
	public void SetRoute(Country s, Country d, Vector3 sourcePos, Vector3 endPos) {
		currentCountry = s;
		source = s;
		destination = d;
		currentPosition = sourcePos;
		sourcePosition = sourcePos;
		destinationPosition = endPos;
	}
    
    public void SetTargetingPath(Country s, Country d, Vector3 sourcePos, Vector3 endPos, float radius, float attackDuration) {
        // Setting currentCountry through the property keeps the apeHordeMoving flags in step, as
        // in SetRoute.
        currentCountry = s;
        source = s;
        destination = d;
        currentPosition = sourcePos;
        sourcePosition = sourcePos;
        destinationPosition = endPos;
        circleRadius = radius;
        // The radius feeds CheckColonyInRange and CheckHordeInRange; the timer drives the
        // automatic strikes.
        droneAttackTimer = attackDuration;
    }
    
}
