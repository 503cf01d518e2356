using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;



	/// <summary>
	/// Sequential layout with Pack 4 makes field order, types and alignment part of the memory
	/// layout, so adding, removing or reordering fields changes it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
	public class MPLocalDiseaseData
	{
		public int countryNumber;
		public int diseaseID;
		/// <summary>
		/// The flag is stored in an int field. Any nonzero value reads as true, and writing stores
		/// exactly 1 or 0.
		/// </summary>
		public bool isSuperCureCountry
		{
			get
			{
				return _isSuperCureCountry != 0;
			}
			set
			{
				_isSuperCureCountry = value ? 1 : 0;
			}
		}

		public bool isNexus
		{
			get
			{
				return _isNexus != 0;
			}
			set
			{
				_isNexus = value ? 1 : 0;
			}
		}

		public long killedPopulation;

		public long infectedPopulation
		{
			get
			{
				return allInfected;
			}
		}

		public long allInfected
		{
			get
			{
				// Both infection kinds are counted, and infectedPopulation is an alias for this
				// sum.
				return (controlledInfected + uncontrolledInfected);
			}
		}

		public long uninfected
		{
			get
			{
				return uninfectedPopulation;
			}
		}

		public long controlledInfected
		{
			get
			{
				return _controlledInfected;
			}
			set
			{
				// A negative value is clamped to 0 only when the current value is non-negative.
				// From 5, setting -3 stores 0. From -1, setting -3 stores -3.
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
		/// <summary>
		/// Writing this field directly bypasses the clamp in the controlledInfected setter.
		/// </summary>
		public long _controlledInfected; // always infected (both genes in diseased)
		public long zombie;
		public long uncontrolledInfected; // one gene infection but still counting towards alive (can sustain half tile pop in a tile)
		public long prevKilled;
		public long prevInfected;
		public long prevZombie;
		public long prevInfectedApes;
		public double localPriority;
		public double localBonusPriority;
		public double localCureResearch;
		public double cureResearchAllocation;
		public double localPriorityCounter;
		public double localInfectiousness;
		public double localSeverity;
		public double localLethality;
		public double localCorpseTransmission;
		public double localInfectedPercent;
		public double diseaseSpecificLocalInfectiousness;
		public double diseaseSpecificLocalLethality;
		public double deadPercent;
		public double infectedPercent;
		public double zombiePercent;
		public double infectedPopulationOverride;
		public double deadPopulationOverride;
		public double maxDeadChangePerTurn;
		public double H2I;
		public double I2D;
		public double D2Z;
		public double I2Z;
		public double H2Z;
		public double H2D;
		public double Z2D;
		public double D2ZOverride;
		public double I2ZOverride;
		public double H2ZOverride;
		public double H2DOverride;
		public double Z2DOverride;
		public double cureRollout;
		/// <summary>
		/// This field starts at 1 while every other numeric field starts at 0.
		/// </summary>
		public double borderStatusValue = 1d;
		public int turnsSinceBluePlane;
		public int _isSuperCureCountry;
		public int _isNexus;
		public int zombieInactivityCounter;
		public double localZombieCombatStrength;
		public double localZombieCombatStrengthMax;
		public double localZombieDecayMultiplier;
		public double localZombieDecayOverride;
		public double maxDecayChangePerTurn;
		public long originalPopulation;
		public long uninfectedPopulation;
		public int flaskBroken;
		// We can only research a flask once and if we broke the flask it will no longer give us a mutation
		public int flaskResearched;
		public int flaskEmpty;

		public double I2DAdditional;

		public long apeHealthyPopulation;// original starting population for the ape group, this will eventually be the uninfected population
		public long apeDeadPopulation;// dead/deceased population, these will eventually be our zombies
		public long apeInfectedPopulation;
		public double healthyImmunePercent;
		public double healthySusceptiblePercent;
		public double apeTotalAlivePopulation;
		public double apeH2I;// Healthy to Infected
		public double apeI2D;// Infected to Dead
		public double apeH2D;// Healthy to Dead
		public double apePercCaptivity;
		public double apeHealthyPercent;
		public double apeInfectedPercent;
		public double apeDeadPercent;
		public double immuneH2D;// Density difference between healthy an infected for the Immune group
		public double susceptibleH2D;// Density difference between healthy an infected for the Susceptible group
		public double apePriorityLevelLocal;// Priority Level for ape group
		public double apePriorityLevelLocalRaw;
		public double apeActivityLevel;
		public int apeStatusRampage;
		public int daysSinceLocalDrone;
		public int apeHiddenCounter;
		public int apeRampageCounter;
		public int apeFirstInfectionEffectDone;
		public double apeSuitability;
		public int masterLabFlag;
		public int apeRampageMission;
		public double localApeInfectiousness;
		public double localApeLethality;
		public double apePopMod;
		public double apeInfectionRate;
		public double humanStrength;
		public double localApeStrength;
		public double apeActivityImpact;
		public int apeColonyBubbleCounter;
		public int droneAttackSuccessFlag;
		public double localDroneCounter;
		public double gemBonusInfectivity;
		public double gemBonusSeverity;
		public double gemBonusLethality;
		public double gemBonusInfectivityMultiplier;
		public double gemBonusSeverityMultiplier;
		public double gemBonusLethalityMultiplier;
		public double gemBonusLocalConditionMultiplierMin;
		public double gemBonusLocalConditionMultiplierMax;
		public int immuneShockCounter;
		public int unscheduledFlightCounter;
		public int benignMimicCounter;
	}
