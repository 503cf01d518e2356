/*
 * Keeps one country's figures for one disease in a single flat record: population counts as 64-bit
 * longs, rates, percentages and priorities as floats, and flags and counters as ints. The field
 * order is the memory layout, so adding, removing or reordering a field moves the offset of every
 * field after it, and the native side that reads this record has to change in step. Only the
 * fields are laid out; the two bool properties at the end add nothing to the record's size.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Local disease figures handed to the native core. Fields are laid out in declaration order with
/// 4-byte packing; flags are int fields behind bool properties, because bool is not blittable.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class SPLocalDiseaseData
{
    public int diseaseID;
    public int countryNumber;
    public long killedPopulation;
    public long _controlledInfected;
    public long zombie;
    public long uncontrolledInfected;
    public long prevKilled;
    public long prevInfected;
    public long prevZombie;
    public long prevInfectedApes;
    public float localPriority;
    public float localBonusPriority;
    public float localCureResearch;
    public float cureResearchAllocation;
    public float localPriorityCounter;
    public float localInfectiousness;
    public float localSeverity;
    public float localLethality;
    public float localCorpseTransmission;
    public float localInfectedPercent;
    public float deadPercent;
    public float infectedPercent;
    public float zombiePercent;
    public float infectedPopulationOverride;
    public float deadPopulationOverride;
    public float maxDeadChangePerTurn;
    public float H2I;
    public float I2D;
    public float D2Z;
    public float I2Z;
    public float H2Z;
    public float H2D;
    public float Z2D;
    public float D2ZOverride;
    public float I2ZOverride;
    public float H2ZOverride;
    public float H2DOverride;
    public float Z2DOverride;
    public float cureRollout;
    /// <summary>
    /// Starts at 1 on each instance made with new, while the other fields start at zero;
    /// localZombieDecayMultiplier below does the same.
    /// </summary>
    public float borderStatusValue = 1.0f;
    public int turnsSinceBluePlane;
    public int _isSuperCureCountry;
    public int _isNexus;
    public int zombieInactivityCounter;
    public float localZombieCombatStrength;
    public float localZombieCombatStrengthMax;
    public float localZombieDecayMultiplier = 1.0f;
    public float localZombieDecayOverride;
    public float maxDecayChangePerTurn;
    /// <summary>
    /// Because Pack = 4 lets a long sit on any 4-byte boundary, this field sits at byte offset 228:
    /// 8 bytes of ints, 64 of longs, 120 of floats, 16 of ints and 20 of floats. Default packing
    /// would pad it to 232.
    /// </summary>
    public long originalPopulation;
    public long uninfectedPopulation;
    public int flaskBroken;
    public int flaskResearched;
    public int flaskEmpty;
    public float I2DAdditional;
    public long apeHealthyPopulation;
    public long apeDeadPopulation;
    public long apeInfectedPopulation;
    public float healthyImmunePercent;
    public float healthySusceptiblePercent;
    public float apeTotalAlivePopulation;
    public float apeH2I;
    public float apeI2D;
    public float apeH2D;
    public float apePercCaptivity;
    public float apeHealthyPercent;
    public float apeInfectedPercent;
    public float apeDeadPercent;
    public float immuneH2D;
    public float susceptibleH2D;
    public float apePriorityLevelLocal;
    public float apePriorityLevelLocalRaw;
    public float apeActivityLevel;
    public int apeStatusRampage;
    public int daysSinceLocalDrone;
    public int apeHiddenCounter;
    public int apeRampageCounter;
    public int apeFirstInfectionEffectDone;
    public float apeSuitability;
    public int masterLabFlag;
    public int apeRampageMission;
    public float localApeInfectiousness;
    public float localApeLethality;
    public float apePopMod;
    public float apeInfectionRate;
    public float humanStrength;
    public float localApeStrength;
    public float apeActivityImpact;
    public int apeColonyBubbleCounter;
    public int droneAttackSuccessFlag;
    public float localDroneCounter;
    /// <summary>
    /// Any nonzero int, not just 1, reads as true. The setter only ever stores 1 or 0, and isNexus
    /// works the same way.
    /// </summary>
    public bool isSuperCureCountry {
        get { return _isSuperCureCountry != 0; }
        set { _isSuperCureCountry = value ? 1 : 0; }
    }
    public bool isNexus {
        get { return _isNexus != 0; }
        set { _isNexus = value ? 1 : 0; }
    }
}
