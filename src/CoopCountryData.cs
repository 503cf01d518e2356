using System.Runtime.InteropServices;

/// <summary>
/// Country figures handed to the coop native core: the multiplayer layout, then the country's id,
/// which being a string is the last field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4, CharSet = CharSet.Unicode)]
public class CoopCountryData : MPCountryData
{
    public string id;
}
