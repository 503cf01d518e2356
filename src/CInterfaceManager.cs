using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain holder of interface state; it has no behaviour of its own.
/// </summary>
public class CInterfaceManager
{
    public static CInterfaceManager instance;

    public List<TimedObject> aaObjects = new List<TimedObject>();

    /// <summary>
    /// The view of each country on the map, by country id.
    /// </summary>
    public Dictionary<string, CountryView> countryViews = new Dictionary<string, CountryView>();

    /// <summary>
    /// Nexus countries to mark as found, and those whose nexus was destroyed.
    /// </summary>
    public List<Country> foundNexuses = new List<Country>();
    public List<Country> destroyedNexuses = new List<Country>();

    public Vector3 splineStartPosition;

    public CountryView mpTargetBubbleStart;

    public Disease localPlayerDisease;

    /// <summary>
    /// Null when no view is registered for the id.
    /// </summary>
    public CountryView GetCountryView(string countryID)
    {
        CountryView view;
        countryViews.TryGetValue(countryID, out view);
        return view;
    }

    public void SetNexusFound(Country country)
    {
        foundNexuses.Add(country);
    }

    public void DestroyNexus(Country country)
    {
        destroyedNexuses.Add(country);
    }
}
