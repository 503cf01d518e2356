/// <summary>
/// Fort life states; FORT_NONE comes first, so it is the default value.
/// </summary>
public enum EFortState
{
	FORT_NONE,
	FORT_ALIVE,
	FORT_DESTROYED
}
