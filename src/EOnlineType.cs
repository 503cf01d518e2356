/// <summary>
/// No value is named in this code.
/// </summary>
public enum EOnlineType
{
}
