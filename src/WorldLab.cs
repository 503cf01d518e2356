/*
 * Keeps the world settings of a scenario: countries, air routes, sea routes, ape migration sea
 * routes and a land routes multiplier. Static master data is read from text first, with
 * LoadMasterCountries before LoadMasterRoutes, because route lines name countries by id and
 * resolve them through the master dictionary that country import fills at its end. Init copies
 * that master data into one instance, cloning each country and pointing each cloned route at the
 * master country with the same id. ImportCountries and ImportRoutes overwrite an instance from the
 * same text format, and ExportCountries and ExportRoutes write it back, storing each route as a
 * probability of one over its days.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public class WorldLab : Lab
{
    /// <summary>
    /// Each value maps to a localised label in GetSubTypeName.
    /// </summary>
    public enum SubType
    {
        Countries,
        AirRoutes,
        SeaRoutes,
    }

    /// <summary>
    /// Init copies this from masterLandRoutesMultiplier, and it is read and written under the key
    /// land_routes_mult.
    /// </summary>
    public int landRoutesMultiplier;

    /// <summary>
    /// All master (default) countries defined as a list.
    /// </summary>
    public static List<CountryData> masterCountries = new List<CountryData>();

    /// <summary>
    /// Dictionary of master countries keyed by their ID.
    /// </summary>
    private static Dictionary<string, CountryData> countryDict = new Dictionary<string, CountryData>();

	/// <summary>
	/// This instance's own clones of the master countries, built in Init or replaced by
	/// ImportCountries. Routes built by Init and by the import point at the master objects, not at
	/// these.
	/// </summary>
	public List<CountryData> countries = new List<CountryData>();

    public List<AirRoute> airRoutes = new List<AirRoute>();

    public List<SeaRoute> seaRoutes = new List<SeaRoute>();

    public List<SeaRoute> apeMigrationSeaRoutes = new List<SeaRoute>();

    /// <summary>
    /// Master air routes discovered during import.
    /// </summary>
    public static List<AirRoute> masterAirRoutes = new List<AirRoute>();

    /// <summary>
    /// Master sea routes discovered during import.
    /// </summary>
    public static List<SeaRoute> masterSeaRoutes = new List<SeaRoute>();

    /// <summary>
    /// Master migration sea routes.
    /// </summary>
    public static List<SeaRoute> masterApeMigrationSeaRoutes = new List<SeaRoute>();

    /// <summary>
    /// Set from the land_routes_mult line of the master routes. int.TryParse leaves 0 here when
    /// that value does not parse.
    /// </summary>
    public static int masterLandRoutesMultiplier = 0;

    /// <summary>
    /// A pseudo country option that, when selected will randomly select a country.
    /// </summary>
    public static CountryData randomCountry;

    public WorldLab()
    {
    }

    /// <summary>
    /// Each list is cleared before it is refilled, so calling Init again replaces the instance data
    /// rather than adding to it.
    /// </summary>
    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);
        type = Type.WorldLab;
        landRoutesMultiplier = masterLandRoutesMultiplier;

        countries.Clear();
		// Each master is cloned, so edits to an instance's countries do not change
		// masterCountries.
		for (int i = 0; i < masterCountries.Count; i++)
		{
			countries.Add(masterCountries[i].Clone());
		}

        airRoutes.Clear();
        for (int i = 0; i < masterAirRoutes.Count; i++)
        {
            // Clone keeps the master route's country references. The lines below look them up
            // again by id through FindCountry, which returns the master objects from countryDict,
            // not the clones in countries; an id missing from countryDict logs an exception and
            // leaves that end null.
            var route = masterAirRoutes[i].Clone();
            route.country1 = route.country1 != null ? FindCountry(route.country1.id.value) : null;
            route.country2 = route.country2 != null ? FindCountry(route.country2.id.value) : null;

            airRoutes.Add(route);
        }

        seaRoutes.Clear();
        for (int i = 0; i < masterSeaRoutes.Count; i++)
        {
            var route = masterSeaRoutes[i].Clone();
            route.country1 = route.country1 != null ? FindCountry(route.country1.id.value) : null;
            route.country2 = route.country2 != null ? FindCountry(route.country2.id.value) : null;

            seaRoutes.Add(route);
        }

        apeMigrationSeaRoutes.Clear();
        for (int i = 0; i < masterApeMigrationSeaRoutes.Count; i++)
        {
            var route = masterApeMigrationSeaRoutes[i].Clone();
            route.country1 = route.country1 != null ? FindCountry(route.country1.id.value) : null;
            route.country2 = route.country2 != null ? FindCountry(route.country2.id.value) : null;

            apeMigrationSeaRoutes.Add(route);
        }
    }

    /// <summary>
    /// Calls OnDisable on every property of every country in this instance's list. Master countries
    /// and randomCountry are not visited.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        // Ensure all countries are cleaned up correctly
        for (int n = 0, max = countries.Count; n < max; ++n)
        {
            var country = countries[n];
            for (int i = 0, max2 = country.subSections.Count; i < max2; ++i)
            {
                var subSection = country.subSections[i];
                for (int j = 0, max3 = subSection.properties.Count; j < max3; ++j)
                {
                    var prop = subSection.properties[j];
                    prop.OnDisable();
                }
            }
        }
    }

	/// <summary>
	/// Compares id values from the end of the list, so with duplicate ids the last match wins. When
	/// nothing matches it returns 0, the same value as a match on the first country.
	/// </summary>
	public int GetCountryIndex(CountryData country)
	{
		for (int i = countries.Count - 1; i >= 0; i--)
		{
			if (countries[i].id.value == country.id.value)
			{
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// The checks run in order. Null, empty and "not set" give null without logging, and "-" gives
	/// randomCountry, which stays null until master countries are loaded. Any other id is looked up
	/// in countryDict, and an absent id logs an exception with the id and the dictionary size.
	/// </summary>
	public static CountryData FindCountry(string id)
	{
		if (id == null)
		{
		    return null;
		}

        if (id.Length == 0)
        {
            return null;
        }

        if (id == "not set")
	    {
            return null;
	    }

        if (id == CountryData.RANDOM_COUNTRY_ID)
        {
            return randomCountry;
        }

        // Get master/default country version and use that instead of instance copied version.
        if (!countryDict.ContainsKey(id))
        {
            Debug.LogException(new Exception("can't find country:" + id + "(" + countryDict.Count + ")"));
            return null;
        }
        return countryDict[id];
    }


    /// <summary>
    /// Unlike FindCountry, this searches this instance's countries list and returns the first match
    /// by id value. It gives null for "-" or when nothing matches.
    /// </summary>
    public CountryData FindCountryById(string id)
    {
        if (id == null || id == CountryData.RANDOM_COUNTRY_ID)
        {
            return null;
        }

        return countries.Find((CountryData _c) => { return _c.id.value == id; });
    }

	/// <summary>
	/// Orders countries by title using string.CompareTo, which compares by culture. ExportCountries
	/// then writes them in this order.
	/// </summary>
	public void SortCountries()
	{
        countries.Sort((CountryData c1, CountryData c2) =>
        {
            return c1.title.value.CompareTo(c2.title.value);
        });
	}



    /// <summary>
    /// Collects the routes where either end has the same id value as the country, skipping null
    /// ends, so a cloned country finds routes that point at master objects. The list is then sorted
    /// by the title of the far end.
    /// </summary>
    public List<AirRoute> GetAirRoutes(CountryData country)
    {
        var countryAirRoutes = new List<AirRoute>();

        for (int i = airRoutes.Count-1; i >= 0; i--)
        {
            AirRoute route = airRoutes[i];
            if (route.country1 != null && route.country1.id.value == country.id.value || route.country2 != null && route.country2.id.value == country.id.value)
            {
                countryAirRoutes.Add(route);
            }
        }
        countryAirRoutes.Sort((AirRoute a1, AirRoute a2) =>
        {
            // The far end is chosen by reference. If country1 is not the very object passed in,
            // country1 itself is taken, so for a clone the title compared is country1's.
            CountryData otherEnd1 = (a1.country1 == country) ? a1.country2 : a1.country1;
            CountryData otherEnd2 = (a2.country1 == country) ? a2.country2 : a2.country1;
            // A null far end sorts as an empty title, ahead of named countries.
            string title1 = string.Empty;
            string title2 = string.Empty;
            if (otherEnd1 != null)
            {
                title1 = otherEnd1.title.value;
            }
            if (otherEnd2 != null)
            {
                title2 = otherEnd2.title.value;
            }

            return title1.CompareTo(title2);
        });

        return countryAirRoutes;
    }

    /// <summary>
    /// Creates an air route around between two countries.
    /// </summary>
    public AirRoute CreateAirRoute(CountryData country1, CountryData country2)
    {
        // There is no check for an existing route between the pair, so calling this twice adds two
        // entries. Export turns the 10 days into 0.1, and re-import rounds 1/0.1 back to 10.
        var newRoute = new AirRoute()
        {
            country1 = country1,
            country2 = country2,
            // Density of 0.1 is 1 day between passegners for 100% probability. So 10 days will give us 10% probability.
            days = 10
        };
        airRoutes.Add(newRoute);
        return newRoute;
    }

    /// <summary>
    /// Removed the air route from the list.
    /// </summary>
    public void RemoveAirRoute(AirRoute doomedRoute)
    {
        // List.Remove takes out the first entry equal to doomedRoute. AirRoute does not override
        // Equals, so that means the same object, and a route not in the list leaves the list
        // unchanged.
        airRoutes.Remove(doomedRoute);
    }

    /// <summary>
    /// Lists all sea routes
    /// </summary>
    public List<SeaRoute> GetSeaRoutes(CountryData country)
    {
        // Matches either end by id value and keeps routes whether isOn is set or not. The sort
        // below orders them by the far end's title, with the far end chosen by reference as in
        // GetAirRoutes.
        var sortedSeaRoutes = new List<SeaRoute>();

        for (int i = seaRoutes.Count-1; i >= 0; i--)
        {
            SeaRoute seaRoute = seaRoutes[i];
            if (seaRoute.country1.id.value == country.id.value || seaRoute.country2.id.value == country.id.value)
            {
                sortedSeaRoutes.Add(seaRoute);
            }
        }
		sortedSeaRoutes.Sort((SeaRoute s1, SeaRoute s2) =>
		{
		    string title1 = (s1.country1 == country) ? s1.country2.title.value : s1.country1.title.value;
		    string title2 = (s2.country1 == country) ? s2.country2.title.value : s2.country1.title.value;

            return title1.CompareTo(title2);
		});
        return sortedSeaRoutes;
    }

    public override void Import(string content)
    {
    }

    /// <summary>
    /// Overwrites the current set of countries
    /// </summary>
    public void ImportCountries(string content)
    {
        // Clears this instance's countries and builds new ones from the text. The result is not
        // sorted.
        ImportCountries(content, this, false);
    }

    /// <summary>
    /// Loads the master set of air/land routes.
    /// </summary>
    public static void LoadMasterRoutes(string content)
    {
        // Route lines resolve ids through countryDict, so this finds countries only after
        // LoadMasterCountries has run.
        ImportRoutes(content, null, true);
    }

    /// <summary>
    /// Imports the world lab route settings.
    /// </summary>
    public void ImportRoutes(string content)
    {
        ImportRoutes(content, this, false);
    }

    public static void LoadMasterCountries(string content)
    {
        // Master countries are built with no world lab, so each one gets a null scenario.
        ImportCountries(content, null, true);
    }

    /// <summary>
    /// Lines starting with '#' are skipped, each line is split at its first ':' only, and a line
    /// with no ':' ends the current country. The first key:value line after that starts a country
    /// with the key as its id and ignores its value. Later lines set the property named by the
    /// trimmed key. For example, "AB:", then " name:Land", then a blank line give one country with
    /// id AB and name Land.
    /// </summary>
    private static void ImportCountries(string content, WorldLab worldLab, bool isMaster)
    {
        CountryData country = null;
        bool startsCountry = true;

        // Only the instance import clears its list. The master import appends to masterCountries
        // without clearing it.
        if (!isMaster)
        {
            worldLab.countries.Clear();
        }

        var lines = CExtraUtils.GetLines(content);
        foreach (string text in lines)
        {
            if (!text.StartsWith("#"))
            {
                string[] parts = text.Split(new[] { ':' }, 2);
                string key = parts[0].Trim();
                if (parts.Length == 1)
                {
                    startsCountry = true;
                    country = null;
                }
                else
                {
                    string value = parts[1];
                    if (startsCountry)
                    {
                        // Create a new country.
                        country = new CountryData(worldLab != null ? worldLab.scenario : null);
                        country.id.ImportValue(key);
                        country.Init();

                        if (isMaster)
                        {
                            masterCountries.Add(country);
                        }
                        else
                        {
                            worldLab.countries.Add(country);
                        }
                        startsCountry = false;
                    }
                    else
                    {
                        // Update a country.
                        Property property = country.FindProperty<Property>(key);
                        // FindProperty<Property> accepts any property type, and an unknown key is
                        // only logged before the line is skipped. The key is trimmed but the value
                        // is not, so " name: Land" stores " Land".
                        if (property != null)
                        {
                            property.ImportValue(value);
                        }
                        else
                        {
                            Debug.Log("Couldn't find Tech property -  " + key + ":" + value);
                        }
                    }
                }
            }
        }

        // randomCountry is rebuilt on each master load with the id "-" and the title "Random". The
        // instance import instead recomputes each description toggle, and this happens before
        // countryDict is refreshed below.
        if (isMaster)
        {
            // Create the pseudo country.
            randomCountry = new CountryData(worldLab != null ? worldLab.scenario : null);
            randomCountry.id.ImportValue(CountryData.RANDOM_COUNTRY_ID);
            randomCountry.Init();
            randomCountry.title.ImportValue("Random");
        }
        else
        {
            // The toggle is not saved: it is on when the extended description differs from the built-in country's.
            worldLab.countries.ForEach(c => c.descriptionToggle.value = c.extendedDescription.value != FindCountry(c.id.value).extendedDescription.value);
        }

        // Update the master country references for quicker lookup.
        for (int i = 0, max = masterCountries.Count; i < max; ++i)
		{
			// countryDict is rebuilt from masterCountries after every import, master or not. The
			// indexer keeps the last country for a repeated id, and no entry is ever removed.
			countryDict[masterCountries[i].id.value] = masterCountries[i];
		}
    }

    /// <summary>
    /// For an instance, air and ape migration routes are rebuilt from the text. Sea routes are kept
    /// but switched off first, and an imported sea line then turns on only a route that already
    /// exists for the same pair.
    /// </summary>
    private static void ImportRoutes(string content, WorldLab worldLab, bool isMaster)
    {
        if (!isMaster)
        {
            worldLab.airRoutes.Clear();

            for (int i = 0, max = worldLab.seaRoutes.Count; i < max; ++i)
            {
                worldLab.seaRoutes[i].isOn = false;
            }

            worldLab.apeMigrationSeaRoutes.Clear();
        }

        string type = string.Empty;

        var lines = CExtraUtils.GetLines(content);
        foreach (string text in lines)
        {
            if (!text.StartsWith("#"))
            {
                // Unlike the country import, this splits on every ':', and only the second part is
                // used as the value.
                string[] parts = text.Split(':');
                string key = parts[0].Trim();
                if (parts.Length == 1)
                {
                    // A line with no ':' clears the section type. Route lines after a blank line
                    // and before the next section header then match no branch below and are
                    // dropped.
                    type = string.Empty;
                }
                else
                {
                    string value = parts[1];
                    if (key == "land_routes_mult")
                    {
                        if (isMaster)
                        {
                            // int.TryParse writes 0 when the value does not parse, so a bad
                            // multiplier becomes 0.
                            int.TryParse(value, out masterLandRoutesMultiplier);
                        }
                        else
                        {
                            int.TryParse(value, out worldLab.landRoutesMultiplier);
                        }
                    }
                    else if (key == "air_routes")
                    {
                        type = "air";
                    }
                    else if (key == "ocean_routes")
                    {
                        type = "sea";
                    }
                    else if (key == "ape_migration_ocean_routes")
                    {
                        type = "ape_migration";
                    }
                    else
                    {
                        // A route key lists two ids joined by ',', as ExportRoutes writes it.
                        string[] countryIds = key.Split(',');
                        float probability = 0f;
                        // A probability that does not parse or is not above zero skips the line.
                        // Days come from rounding 1/probability with Mathf.RoundToInt, which
                        // rounds halves to even. So 0.1 gives 10, 0.3 gives 3.33 and so 3, 0.4
                        // gives 2.5 and so 2, and 2 or more gives 0.
                        if (float.TryParse(value, out probability) && probability > 0f)
                        {
                            int days = Mathf.RoundToInt(1f / probability);
                            // FindCountry returns master objects. An unknown id logs an exception
                            // and gives null, which drops the line.
                            CountryData country1 = FindCountry(countryIds[0]);
                            CountryData country2 = FindCountry(countryIds[1]);

                            if (type == "air" && country1 != null && country2 != null)
                            {
                                if (isMaster)
                                {
                                    masterAirRoutes.Add(new AirRoute() { country1 = country1, country2 = country2, days = days });
                                }
                                else
                                {
                                    worldLab.airRoutes.Add(new AirRoute() { country1 = country1, country2 = country2, days = days });
                                }
                            }
                            else if (type == "sea" && country1 != null && country2 != null)
                            {
                                if (isMaster)
                                {
                                    // isOn is always true here, since this branch already requires
                                    // both ends.
                                    masterSeaRoutes.Add(new SeaRoute() { country1 = country1, country2 = country2, isOn = (country1 != null && country2 != null), days = days });
                                }
                                else
                                {
                                    // Pairs are matched by reference and in the same order,
                                    // country1 then country2, so a line written as "B,A" does not
                                    // match a route stored as A to B. The matched route is removed
                                    // and a new one appended, so it moves to the end of seaRoutes
                                    // while the count, and with it max, stays the same.
                                    for (int i = 0, max = worldLab.seaRoutes.Count; i < max; ++i)
                                    {
                                        if (worldLab.seaRoutes[i].country1 == country1 && worldLab.seaRoutes[i].country2 == country2)
                                        {
                                            // Remove existing.
                                            worldLab.seaRoutes.RemoveAt(i);

                                            // Add imported.
                                            worldLab.seaRoutes.Add(new SeaRoute() { country1 = country1, country2 = country2, isOn = (country1 != null && country2 != null), days = days });
                                        }
                                    }
                                }
                            }
                            else if (type == "ape_migration" && country1 != null && country2 != null)
                            {
                                if (isMaster)
                                {
                                    masterApeMigrationSeaRoutes.Add(new SeaRoute() { country1 = country1, country2 = country2, isOn = (country1 != null && country2 != null), days = days });
                                }
                                else
                                {
                                    worldLab.apeMigrationSeaRoutes.Add(new SeaRoute() { country1 = country1, country2 = country2, isOn = (country1 != null && country2 != null), days = days });
                                }
                            }

                        }
                    }
                }
            }
        }
    }

    public override void Export(StreamWriter sw)
    {
    }

    /// <summary>
    /// Writes the format ImportCountries reads: a blank line, then for each country an "id:"
    /// header, one " key:value" line per exported property and a closing blank line. Properties
    /// with isExport false, such as id and is_expanded_description, are left out.
    /// </summary>
    public void ExportCountries(StreamWriter sw)
    {
        sw.WriteLine(string.Empty);
        for (int n = 0, max2 = countries.Count; n < max2; ++n)
        {
            var countryData = countries[n];
            int max = countryData.subSections.Count;
            sw.WriteLine(countryData.id.value + ":");
            for (int i = 0; i < max; i++)
            {
                var subSection = countryData.subSections[i];

                for (int j = 0, max3 = subSection.properties.Count; j < max3; ++j)
                {
                    Property prop = subSection.properties[j];
                    if (prop.isExport)
                    {
                        sw.WriteLine(" {0}:{1}", prop.id, prop.GetExportValue(true));
                    }
                }
            }
            sw.WriteLine(string.Empty);
        }
    }

    /// <summary>
    /// Writes land_routes_mult and then the three sections, with one " id1,id2:probability" line
    /// per route, where probability is 1/days. So 10 days is written as 0.1 and read back as 10.
    /// </summary>
    public void ExportRoutes(StreamWriter sw)
    {
        sw.WriteLine(string.Empty);
        sw.WriteLine("land_routes_mult:" + landRoutesMultiplier);

        sw.WriteLine(string.Empty);
        sw.WriteLine("air_routes:");
        for (int i = 0, max = airRoutes.Count; i < max; ++i)
        {
            var item = airRoutes[i];
            // Air routes with a null end are skipped, while sea and ape migration routes are
            // written only when isOn is set.
            if (item.country1 != null && item.country2 != null)
            {
                float value = 0;
                // A route with 0 days is written as 0. ImportRoutes drops probabilities that are
                // not above zero, so such a route is lost on re-import.
                if (item.days != 0) value = 1f / item.days;
                sw.WriteLine(" {0},{1}:{2}", item.country1.id.value, item.country2.id.value, value);
            }
        }

        sw.WriteLine(string.Empty);
        sw.WriteLine("ocean_routes:");
        for (int i = 0, max = seaRoutes.Count; i < max; ++i)
        {
            var item = seaRoutes[i];
            if (item.isOn)
            {
                float value = 0;
                if (item.days != 0) value = 1f / item.days;
                sw.WriteLine(" {0},{1}:{2}", item.country1.id.value, item.country2.id.value, value);
            }
        }

        sw.WriteLine(string.Empty);
        sw.WriteLine("ape_migration_ocean_routes:");
        for (int i = 0, max = apeMigrationSeaRoutes.Count; i < max; ++i)
        {
            var item = apeMigrationSeaRoutes[i];
            if (item.isOn)
            {
                sw.WriteLine(" {0},{1}:{2}", item.country1.id.value, item.country2.id.value, 1f / item.days);
            }
        }
    }

    /// <summary>
    /// A value outside the three cases gives an empty string.
    /// </summary>
    public static string GetSubTypeName(SubType subType)
    {
        switch (subType)
        {
            case WorldLab.SubType.Countries:
                return CLocalisationManager.GetText("UI_Country_Data", false, string.Empty);
            case WorldLab.SubType.AirRoutes:
                return CLocalisationManager.GetText("UI_Air_Routes", false, string.Empty);
            case WorldLab.SubType.SeaRoutes:
                return CLocalisationManager.GetText("UI_Sea_Routes", false, string.Empty);
        }
        return string.Empty;
    }
}
