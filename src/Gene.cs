/*
 * Plain data holders for genes and for the history of evolved techs and used abilities. A Gene
 * carries its category, a tech level and many bonus values and flags, grouped by game mode into
 * general, zombie, ape, lab and vampire fields, with none of the logic that applies them. History
 * records the turn and a sort value for one entry together with the disease it belongs to.
 * TechHistory stores a tech id and whether it was evolved, while AbilityHistory stores an ability
 * type. Both subclasses fall back to the local player's disease when none is passed, so creating
 * them without a disease requires CGameManager.localPlayerInfo to be set.
 */
using UnityEngine;




#region Klassen Gene, History
//------------------------------------------------------------------
public class Gene
{
    /// <summary>
    /// Reserved ids, written with a leading underscore and kept apart from real gene ids.
    /// </summary>
    public const string ID_EMPTY = "_empty";
    public const string ID_INDEV = "_indev";
    public enum EGeneCategory { NONE, environmental, mutation, dna, 
                                travel, evolve, zombie, simian1, simian2,
                                blood, flight, shadow };	
    /// <summary>
    /// Top level of a tech tree, matching the upper end of the 1..5 range of techLevel.
    /// </summary>
    public const int MAX_GENE_LEVEL = 5; // Maximalstufe in einem Baum
    //--------------------------------------------------------------------
    public string id;
    public string geneName;
    public EGeneCategory geneCategory;      // Kategorie: Environmental, Mutation, Travel, Dna
    public int techLevel;                   // 1..5
    public string geneDescription;
    public string geneGraphic;

    public float bonusArid;
    public float bonusHumid;
    public float bonusRural;
    public float bonusUrban;
    public float bonusLandTransfer;
    public float bonusAirTransfer;
    public float bonusSeaTransfer;

    public bool  closedBordersSpreadEnhance;

    public bool blueBubbleBonusDna;
    public int bonusDna;
    public int orangeBubbleMult;
    public int redBubbleMult;
    public bool bubbleAutopress;

    public bool enableTechs;

    public bool nexusBonus;
    public float mutationChance;
    public bool tRandomMutations;
    public bool aRandomMutations;
    public bool sRandomMutations;

    public int devolveDnaAdd;

    public bool sCostIncrease;
    public bool aCostIncrease;
    public bool tCostIncrease;
    public bool devolveStopIncrease;

    // Zombie specific
    public float changeToCureBaseMultiplier;
    public float zdayDeadModifier;
    public int globalDecayChanceModifier;
    public bool hotDecayFlagModifier;
    public float zombieConversionModifier;
    public int aaCostModifier;

    /// <summary>
    /// Stored as ints, although the names suggest flags, so callers may check them for being
    /// non-zero.
    /// </summary>
    public int apeSlowDeathFlag;
    public int apeInfectiousnessBonusFlag;
    public int apeColonyBonusPoints;
    public float apeSurvival;

    public int labDestroyDnaFlag;
    public int reducedLabResearchFlag;
    public float bonusHot;
    public float bonusCold;
    public float bonusWealthy;
    public float bonusPoverty;

    public int nexusYouSmashDnaModifier;
    public int nexusOpponentSmashDnaModifier;
    public int nexusBubbleDnaModifier;
    public float nexusBonusTimeModifier;

    public bool tARandomMutations;
    public float evolveCostMultiplier;
    public bool nexusVisibility;

    public float bonusNonControlInfectAttack;
    public float bonusNonControlLethalAttack;

    public int randomNexusFlag;

   //Vamp
    public int vampHealthIncrease;
    public int vampLabFortDnaBonus;
    public int vampRageCostZero;
    public int vampBloodRageCasulatiesIncreased;
    public int vampBloodRageBonusDna;
    public int vampBatRangeBonus;     
    public int vampFlightCostsZero;
    public int vampMoreHealthFasterFlight;
    public int vampFlyFasterLoseHealth;
    public int vampAutomaticBloodRage;
    public int vampHealingBonus;
    public int vampLairDefenseBonus;
    public int vampActivityLairCountryBonus;
    public int vampLairDnaQuicker;
}

//------------------------------------------------------------------
public class History
{
    public int turn;                 // der Zug
    /// <summary>
    /// Second ordering key next to turn, used to order several entries recorded on the same turn.
    /// </summary>
    public int sort;
    public Disease disease;  // Disease
}

//------------------------------------------------------------------
public class TechHistory : History
{
    public string  id;
    public bool    evolved;

    /// <summary>
    /// The fields are assigned directly, because History has no constructor that takes them.
    /// </summary>
    public TechHistory(string id, bool evolved, int turn, int sort, Disease disease = null)
    {
        this.id = id;
        this.evolved = evolved;
        this.turn = turn;
        this.sort = sort;

        // A null disease means the entry belongs to the local player, so that player's disease is
        // read from the game manager at the time the entry is created.
        if (disease == null)
        {
            this.disease = CGameManager.localPlayerInfo.disease;
        }
        else
        {
            this.disease = disease;
        }
        
    }
}

//------------------------------------------------------------------
public class AbilityHistory : History
{
    public EAbilityType ability;

    public AbilityHistory(EAbilityType ability, int turn, int sort, Disease disease = null)
    {
        this.ability = ability;
        this.turn = turn;
        this.sort = sort;

        // Uses the same fallback as TechHistory, so an explicit disease is needed when recording
        // another player's abilities.
        if (disease == null)
        {
            this.disease = CGameManager.localPlayerInfo.disease;
        }
        else
        {
            this.disease = disease;
        }
    }
}

#endregion
