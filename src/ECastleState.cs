/// <summary>
/// CASTLE_NONE is the default, so a local disease starts without a castle.
/// </summary>
public enum ECastleState
{
	CASTLE_NONE,
	CASTLE_ALIVE,
	CASTLE_DESTROYED
}
