/// <summary>
/// Game type stored in save metadata; no value is named in this code.
/// </summary>
public enum EGameType
{
}
