/// <summary>
/// Platform-wide names.
/// </summary>
public static class PlatformManager
{
	/// <summary>
	/// Pack name of user-made (freeform) scenarios; CustomScenario prefixes scenario ids with it.
	/// </summary>
	public const string PACKNAME_FREEFORM = "freeform";
}
