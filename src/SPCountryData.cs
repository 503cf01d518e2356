/*
 * Holds one country's figures in a form whose byte layout is fixed by field order, so that native
 * code sees the same layout. Only the fields take space; the bool properties at the end are views
 * over the int flag fields and add nothing to the layout. Inserting, removing, reordering or
 * retyping any field shifts the offsets of all later fields and changes the size the native side
 * expects.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Country figures handed to the native core. Fields are laid out in declaration order with 4-byte
/// packing, and flags are int fields behind bool properties, as in the local disease data.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class SPCountryData
{
    /// <summary>
    /// First field, at byte offset 0. The four 4-byte fields from here put currentPopulation at
    /// offset 16.
    /// </summary>
    public int countryNumber;
    public float closedBorderOpacity;
    /// <summary>
    /// Flag fields use a 4-byte int instead of bool, so their size is fixed and their value is 0 or
    /// 1 when written through the property.
    /// </summary>
    public int _airport;
    public int startCountryEvoBonus;
    /// <summary>
    /// With 4-byte packing, an 8-byte field is aligned to at most 4 bytes. A long that follows an
    /// odd number of 4-byte fields therefore sits at a multiple of 4, with no padding inserted
    /// before it.
    /// </summary>
    public long currentPopulation;
    public long originalPopulation;
    public long healthyPopulation;
    public long deadPopulation;
    public float publicOrder;
    public float importance;
    public float medicalBudget;
    public float basePopulationDensity;
    public int _isDestroyed;
    public int _wealthy;
    public int _poverty;
    public int _urban;
    public int _rural;
    public int _hot;
    public int _cold;
    public int _humid;
    public int _arid;
    public float localHumanCombatStrength;
    public float localHumanCombatStrengthMax;
    public float battleVictoryCount;
    public int _fortWasDestroyed;
    public int _fortPlaneSpawned;
    /// <summary>
    /// An enum field takes the size of its enum's underlying type, so changing that type moves
    /// every field after it.
    /// </summary>
    public EFortState fortState;
    public float govLocalInfectiousness;
    public float govLocalCorpseTransmission;
    public float govLocalLethality;
    public float govLocalSeverity;
    public float govPublicOrder;
    public int _borderStatus;
    public int _airportStatus;
    public int _portStatus;
    public int _govActionsAllowed;
    public float deadPercent;
    public float infectedPercent;
    public float zombiePercent;
    public float healthyPercent;
    public int _hasPorts;
    public long totalZombie;
    public long totalInfected;
    public long healthyPopulationSusceptible;
    public long healthyPopulationImmune;
    public long apeOriginalPopulation;
    public EApeLabState apeLabStatus;
    public EApeColonyState apeColonyStatus;
    public int apeNumDestroyedLabs;
    public int apeNumDestroyedColonies;
    public int _apeHordeMoving;
    public float labDayCount;
    public float labCapacity;
    public float labDailyResearch;
    public float govLocalApeInfectiousness;
    public float govLocalApeLethality;
    public float localDanger;
    public int infectBoostCount;
    public int lethalBoostCount;
    public int _doubleInfected;
    public ECoopLabState coopLabStatus;
    public int coopLabDiseaseId;
    /// <summary>
    /// Last field, so it ends the layout. A field added after it keeps all earlier offsets but
    /// still enlarges the object.
    /// </summary>
    public int _isNuclear;
    /// <summary>
    /// The getter treats any nonzero value as true, so a stored 2 reads as true, while the setter
    /// only ever writes 1 or 0.
    /// </summary>
    public bool airport {
        get { return _airport != 0; }
        set { _airport = value ? 1 : 0; }
    }
    public bool isDestroyed {
        get { return _isDestroyed != 0; }
        set { _isDestroyed = value ? 1 : 0; }
    }
    public bool wealthy {
        get { return _wealthy != 0; }
        set { _wealthy = value ? 1 : 0; }
    }
    public bool poverty {
        get { return _poverty != 0; }
        set { _poverty = value ? 1 : 0; }
    }
    public bool urban {
        get { return _urban != 0; }
        set { _urban = value ? 1 : 0; }
    }
    public bool rural {
        get { return _rural != 0; }
        set { _rural = value ? 1 : 0; }
    }
    public bool hot {
        get { return _hot != 0; }
        set { _hot = value ? 1 : 0; }
    }
    public bool cold {
        get { return _cold != 0; }
        set { _cold = value ? 1 : 0; }
    }
    public bool humid {
        get { return _humid != 0; }
        set { _humid = value ? 1 : 0; }
    }
    public bool arid {
        get { return _arid != 0; }
        set { _arid = value ? 1 : 0; }
    }
    public bool fortWasDestroyed {
        get { return _fortWasDestroyed != 0; }
        set { _fortWasDestroyed = value ? 1 : 0; }
    }
    public bool fortPlaneSpawned {
        get { return _fortPlaneSpawned != 0; }
        set { _fortPlaneSpawned = value ? 1 : 0; }
    }
    public bool borderStatus {
        get { return _borderStatus != 0; }
        set { _borderStatus = value ? 1 : 0; }
    }
    public bool airportStatus {
        get { return _airportStatus != 0; }
        set { _airportStatus = value ? 1 : 0; }
    }
    public bool portStatus {
        get { return _portStatus != 0; }
        set { _portStatus = value ? 1 : 0; }
    }
    public bool govActionsAllowed {
        get { return _govActionsAllowed != 0; }
        set { _govActionsAllowed = value ? 1 : 0; }
    }
    public bool hasPorts {
        get { return _hasPorts != 0; }
        set { _hasPorts = value ? 1 : 0; }
    }
    public bool apeHordeMoving {
        get { return _apeHordeMoving != 0; }
        set { _apeHordeMoving = value ? 1 : 0; }
    }
    public bool doubleInfected {
        get { return _doubleInfected != 0; }
        set { _doubleInfected = value ? 1 : 0; }
    }
    public bool isNuclear {
        get { return _isNuclear != 0; }
        set { _isNuclear = value ? 1 : 0; }
    }
}
