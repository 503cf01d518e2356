/*
 * Holds the game's shared static state and looks up data for each disease type. A lazily built
 * singleton owns only the month name table, which GetDisplayDate reads through instance; every
 * other member is static. Disease types map to display names, government action data paths and
 * action sub-groups. Four types get their own path and sub-group, and every other type falls back
 * to the standard ones. Active ability costs come from the activeAbilities table together with the
 * disease.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class CGameManager
{
    #region Fields
    public static IGame game = null;
    public static bool IsAIGame = false;
    public static EGameType meGameType;
    public static EOnlineType meOnlineType;
    #endregion

    public static bool IsMultiplayerGame;

    #region Properties

    private static CGameManager m_instance = null;

    /// <summary>
    /// The first read builds the manager, and so fills Months, once; later reads return that same
    /// object.
    /// </summary>
    public static CGameManager instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new CGameManager();

            return m_instance;
        }
    }

    #endregion

    public static ISaves mpSaves;
    public static string mDynamicNewsText;
    public static IScores mpScores;
    /// <summary>
    /// Fourteen scenario ids, in alphabetical order.
    /// </summary>
    public static List<string> orderedScenarios = new List<string>(new string[]{
        "black_death",
        "created_equal",
        "global_warming",
        "golden_age",
        "ice_age",
        "mirror_earth",
        "pirate_plague",
        "shut_down_everything",
        "smallpox",
        "sovereign_default",
        "swine_flu",
        "volcanic_ash",
        "who_cares",
        "xenophobia"
    });

    public static IGame.GameType gameType;
    public List<string> Months = new List<string>();
    /// <summary>
    /// GetScenarioRatingBands returns this array itself, not a copy, so a change a caller makes to
    /// it is seen by every later caller.
    /// </summary>
    private static int[] scenarioRating = new int[] { 0, 35000, 65000 };
    public static IPlayerInfo localPlayerInfo;
    public static IPlayerInfo mpPlayer;
    public static bool IsCoopMPGame;

    /// <summary>
    /// Each active ability's data, by type, as the game loads it.
    /// </summary>
    public static Dictionary<EAbilityType, ActiveAbility> activeAbilities = new Dictionary<EAbilityType, ActiveAbility>();

    void SetupMonths()
    {
        // Index 0 is blank so that DateTime.Month, which runs 1 to 12, indexes the name directly:
        // month 3 gives Months[3], "March".
        Months.Add(string.Empty);
        Months.Add("January");
        Months.Add("February");
        Months.Add("March");
        Months.Add("April");
        Months.Add("May");
        Months.Add("June");
        Months.Add("July");
        Months.Add("August");
        Months.Add("September");
        Months.Add("October");
        Months.Add("November");
        Months.Add("December");
    }

    private CGameManager()
    {
        SetupMonths();
    }

    #region Functions

    public static string GetDiseaseName(Disease.EDiseaseType type)
    {
        // Stays empty for any type that no case below names.
        string name = "";
        switch(type)
        {
            case Disease.EDiseaseType.BACTERIA:name = "Bacteria";break;
            case Disease.EDiseaseType.BIO_WEAPON:name = "Bio-Weapon";break;
            case Disease.EDiseaseType.FUNGUS:name = "Fungus";break;
            case Disease.EDiseaseType.NANO_VIRUS:name = "Nano-Virus";break;
            case Disease.EDiseaseType.NECROA:name = "Necroa Virus";break;
            case Disease.EDiseaseType.NEURAX:name = "Neurax Worm";break;
            case Disease.EDiseaseType.PARASITE:name = "Parasite";break;
            case Disease.EDiseaseType.PRION:name = "Prion";break;
            case Disease.EDiseaseType.SIMIAN_FLU:name = "Simian Flu";break;
            case Disease.EDiseaseType.VAMPIRE:name = "Shadow Plague";break;
            case Disease.EDiseaseType.VIRUS:name = "Virus";break;
        }
        return name;
    }

    public static int[] GetScenarioRatingBands()
    {
        return scenarioRating;
    }

    /// <summary>
    /// Loads the text at whatever path GetGovActionPath picks for the type.
    /// </summary>
    public static string GetGovActionData(Disease.EDiseaseType diseaseType)
    {
        return CUtils.LoadData(GetGovActionPath(diseaseType));
    }

    /// <summary>
    /// Lists the same four special types as GetGovActionType; the two switches must stay in step so
    /// that a type's action data and its sub-group match.
    /// </summary>
    public static string GetGovActionPath(Disease.EDiseaseType diseaseType)
    {
        switch (diseaseType)
        {
            case (Disease.EDiseaseType.NEURAX):
                return "World/GovernmentActions/govactions_neurax";
            case (Disease.EDiseaseType.NECROA):
                return "World/GovernmentActions/govactions_zombie";
            case (Disease.EDiseaseType.SIMIAN_FLU):
                return "World/GovernmentActions/govactions_simian_flu";
            case (Disease.EDiseaseType.VAMPIRE):
                return "World/GovernmentActions/govactions_vampire";
            default:
                return "World/GovernmentActions/govactions_standard";
        }
    }

    public static GovAction.SubGroupType GetGovActionType(Disease.EDiseaseType diseaseType)
    {
        switch (diseaseType)
        {
            case (Disease.EDiseaseType.NEURAX):
                return GovAction.SubGroupType.NEURAX;
            case (Disease.EDiseaseType.NECROA):
                return GovAction.SubGroupType.NECROA;
            case (Disease.EDiseaseType.SIMIAN_FLU):
                return GovAction.SubGroupType.SIMIAN_FLU;
            case (Disease.EDiseaseType.VAMPIRE):
                return GovAction.SubGroupType.VAMPIRE;
            default:
                return GovAction.SubGroupType.STANDARD;
        }
    }

    /// <summary>
    /// The current game date, one day per disease turn from the world's start date (DateTime
    /// ticks), e.g. "5 March 2024".
    /// </summary>
    public static string GetDisplayDate()
    {
        // startDate is read as DateTime ticks and DiseaseTurn as a count of days: a start on day 1
        // of month 3 with DiseaseTurn 4 gives day 5 of month 3.
        System.DateTime date = new System.DateTime(World.instance.startDate).AddDays(World.instance.DiseaseTurn);
        // Month names come from the Months table rather than culture formatting, so they are the
        // same under every system locale.
        return date.Day + " " + instance.Months[date.Month] + " " + date.Year;
    }

    /// <summary>
    /// Pausing stops game time.
    /// </summary>
    public static void SetPaused(bool paused)
    {
        // Resuming always sets 1, so a time scale other than 1 that was set before pausing is not
        // restored.
        Time.timeScale = paused ? 0f : 1f;
    }

    /// <summary>
    /// What the disease pays to use the ability, rounded to whole points; 0 for an ability with no
    /// data.
    /// </summary>
    public static int GetActiveAbilityCost(EAbilityType abilityType, Disease disease)
    {
        ActiveAbility ability;
        if (!activeAbilities.TryGetValue(abilityType, out ability))
        {
            return 0;
        }
        // Mathf.RoundToInt rounds a half to the even number: a cost of 12.5 gives 12, and 13.5
        // gives 14.
        return Mathf.RoundToInt(disease.GetActiveAbilityCost(ability, abilityType));
    }

    public static string LoadGameText(string path)
    {
     
        // Reads through the same CUtils.LoadData that loads the government action data.
        return CUtils.LoadData(path);
    }

    #endregion
}
