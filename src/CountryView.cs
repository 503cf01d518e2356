using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// countryID starts at -1 until a real id is given.
/// </summary>
public class CountryView : MonoBehaviour
{
    public int countryID = -1;

    public PortObject mpAirport;

    public List<PortObject> mpSeaport;
}
