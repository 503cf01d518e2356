/*
 * Holds the state of one disease in one country as public fields, with a few properties layered
 * over them. Flags such as super-cure and nexus are kept in int fields, and bool properties
 * convert them. The infected total is never stored; it is recomputed from the controlled and
 * uncontrolled counts on each read. Writes through controlledInfected clamp a drop below zero to
 * zero, while writes straight to the backing field skip that check.
 */
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Sequential layout with Pack = 4 keeps fields in declaration order with at most 4-byte alignment,
/// so adding, removing or reordering fields changes the marshalled layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class CoopLocalDiseaseData {
    public int countryNumber;
    public int diseaseID;
    public long killedPopulation;
    /// <summary>
    /// Backing store for controlledInfected; assigning here directly bypasses the negative clamp in
    /// that property's setter.
    /// </summary>
    public long _controlledInfected;
    public long zombie;
    public long uncontrolledInfected;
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
    /// The only field given a starting value; every other field begins at zero, false or the type
    /// default.
    /// </summary>
    public double borderStatusValue = 1.0;
    public int turnsSinceBluePlane;
    /// <summary>
    /// Kept as int, not bool; any nonzero value reads as true through isSuperCureCountry, and the
    /// setter only ever writes 0 or 1.
    /// </summary>
    public int _isSuperCureCountry;
    /// <summary>
    /// Same int-as-flag scheme as _isSuperCureCountry, exposed through isNexus.
    /// </summary>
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
    public int flaskResearched;
    public int flaskEmpty;
    public double I2DAdditional;
    public long apeHealthyPopulation;
    public long apeDeadPopulation;
    public long apeInfectedPopulation;
    public double healthyImmunePercent;
    public double healthySusceptiblePercent;
    public double apeTotalAlivePopulation;
    public double apeH2I;
    public double apeI2D;
    public double apeH2D;
    public double apePercCaptivity;
    public double apeHealthyPercent;
    public double apeInfectedPercent;
    public double apeDeadPercent;
    public double immuneH2D;
    public double susceptibleH2D;
    public double apePriorityLevelLocal;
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
    public int infectBoostCounter;
    public int lethalBoostCounter;
    public int coopLabLocalCounter;
    public int coopLabDaysActive;
    /// <summary>
    /// For example, a raw value of 2 reads as true, and setting true then stores 1.
    /// </summary>
    public bool isSuperCureCountry {
        get {
            return _isSuperCureCountry == 0 ? false : true;
        }
        set {
            _isSuperCureCountry = value ? 1 : 0;
        }
    }
    public bool isNexus {
        get {
            return _isNexus == 0 ? false : true;
        }
        set {
            _isNexus = value ? 1 : 0;
        }
    }
    /// <summary>
    /// Alias for allInfected, so both names always return the same value.
    /// </summary>
    public long infectedPopulation {
        get {
            return allInfected;
        }
    }
    /// <summary>
    /// Recomputed on every read; with 300 controlled and 200 uncontrolled it returns 500.
    /// </summary>
    public long allInfected {
        get {
            return controlledInfected + uncontrolledInfected;
        }
    }
    /// <summary>
    /// Returns uninfectedPopulation unchanged; nothing is derived from the other counts.
    /// </summary>
    public long uninfected {
        get {
            return uninfectedPopulation;
        }
    }
    /// <summary>
    /// Keeps the count from going negative when it starts at zero or above.
    /// </summary>
    public long controlledInfected {
        get {
            return _controlledInfected;
        }
        set {
            // The clamp applies only when the current value is non-negative. From 50, setting -10
            // stores 0. If the field already holds a negative value through a direct write, a new
            // negative value is stored as given.
            if (_controlledInfected >= 0 && value < 0) {
                _controlledInfected = 0;
            } else {
                    _controlledInfected = value;
            }
        }
    }
}
