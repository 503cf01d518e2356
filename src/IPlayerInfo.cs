/// <summary>
/// One player of a multiplayer game and the disease they play.
/// </summary>
public class IPlayerInfo
{
	public string name;
	public Disease disease;
}
