/// <summary>
/// HUD modes; NukeStrike is the only value, so it is also the default.
/// </summary>
public enum EHudMode
{
	NukeStrike
}
