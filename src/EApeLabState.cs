/// <summary>
/// State of a country's ape lab; event outcomes can set it (ChangeApeLabState).
/// </summary>
public enum EApeLabState
{
	APE_LAB_NONE,
	APE_LAB_ACTIVE,
	APE_LAB_INACTIVE
}
