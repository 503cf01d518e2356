/// <summary>
/// Game-wide enums of the editor's settings and the localisation tag of each value.
/// Properties store these enums as their integers, so the numbers must not change.
/// </summary>
public static class Game
{
	/// <summary>
	/// Whether a government action changes if another action is allowed; 0 leaves it as it is.
	/// </summary>
	public enum AllowedStatus
	{
		NO_CHANGE = 0,
		ALLOWED = 1,
		DISALLOWED = 2
	}

	/// <summary>
	/// What a government action does to a border; 0 leaves it as it is.
	/// </summary>
	public enum BorderStatus
	{
		NO_CHANGE = 0,
		OPEN = 1,
		CLOSED = 2
	}

	/// <summary>
	/// A true/false condition that can also be left out; 0 ignores it.
	/// </summary>
	public enum IgnoredStatus
	{
		IGNORED = 0,
		TRUE = 1,
		FALSE = 2
	}

	/// <summary>
	/// News ticker priority (its colour); 3 is the game end message's.
	/// </summary>
	public enum NewsPriority
	{
		LOW = 0,
		MEDIUM = 1,
		HIGH = 2,
		CRITICAL = 3
	}

	/// <summary>
	/// January is 1, as DateTime counts months.
	/// </summary>
	public enum Month
	{
		January = 1,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December
	}

	public enum NecroaAAUnlocks
	{
		NO_CHANGE = 0,
		UNLOCKED = 1,
		LOCKED = 2
	}

	/// <summary>
	/// In game order, 0 the easiest; DifficultyListProperty writes the names lower-case with
	/// hyphens, e.g. "mega-brutal".
	/// </summary>
	public enum Difficulty
	{
		CASUAL = 0,
		NORMAL = 1,
		BRUTAL = 2,
		MEGA_BRUTAL = 3
	}

	/// <summary>
	/// Which icon set the icon chooser offers.
	/// </summary>
	public enum IconType
	{
		Scenario,
		CustomWin,
		EventNewsIcon,
		Tech,
		ActiveAbility
	}

	/// <summary>
	/// Same tag as CGameManager.GetDiseaseName gives, e.g. "Bacteria".
	/// </summary>
	public static string GetDiseaseName(Disease.EDiseaseType type)
	{
		return CGameManager.GetDiseaseName(type);
	}

	public static string GetDiseaseDescription(Disease.EDiseaseType type)
	{
		return "UI_Disease_Description_" + type;
	}

	public static string GetAllowedText(AllowedStatus status)
	{
		return "UI_Enum_AllowedStatus_" + status;
	}

	public static string GetBorderStatusText(BorderStatus status)
	{
		return "UI_Enum_BorderStatus_" + status;
	}

	public static string GetIgnoredText(IgnoredStatus status)
	{
		return "UI_Enum_IgnoredStatus_" + status;
	}

	public static string GetNewsPriorityText(NewsPriority priority)
	{
		return "UI_Enum_NewsPriority_" + priority;
	}

	public static string GetDifficultyText(Difficulty difficulty)
	{
		return "UI_Enum_Difficulty_" + difficulty;
	}

	/// <summary>
	/// Plural name of a tech grid, used in tags such as "Help_SCM_TechGrid_Symptoms".
	/// </summary>
	public static string GetTechTypePlural(DiseaseLab.TechType techType)
	{
		switch (techType)
		{
			case DiseaseLab.TechType.Transmission:
				return "Transmissions";
			case DiseaseLab.TechType.Symptom:
				return "Symptoms";
			default:
				return "Abilities";
		}
	}
}
