/*
 * Base for the scenario editor sections, each holding named subsections of properties plus a cache
 * that maps property ids to properties. Subclasses build their properties in Init and register
 * them through InitProperty. Import and FindProperty read only the cache, so they don't find a
 * property that was never registered or found through FindPropertyById. Export is left to each
 * subclass.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class Lab
{
    public Type type;
    public List<LabSubSection> subSections = new List<LabSubSection>();

    private Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

    #region Abstract Functions

    public CustomScenario scenario { get; private set; }

    public virtual void Init(CustomScenario scenario)
    {
        this.scenario = scenario;
    }

    public virtual void OnDisable()
    {
    }

    /// <summary>
    /// Reads "key:value" lines; lines without ':' are skipped and the value is everything after the
    /// first ':'.
    /// </summary>
    public virtual void Import(string mainContent)
    {
        var lines = CExtraUtils.GetLines(mainContent);
        foreach (string line in lines)
        {
            string[] parts = line.Split(new char[] { ':' }, 2);
            if (parts.Length > 1)
            {
                string key = parts[0].Trim();
                string value = CExtraUtils.RemoveLineEndings(parts[1]);
                Property prop = FindProperty<Property>(key);
                if (prop != null)
                {
                    prop.ImportValue(value);
                }
                else
                {
                    Debug.LogWarning("Couldn't find " + key + ":" + value);
                }
            }
        }
    }

    #endregion

    #region Init Property

    protected void InitProperty(Property prop)
    {
        prop.Init();
        // Init runs before scenario is assigned, so a property's Init cannot use scenario.
        prop.scenario = scenario;

        // Only the first property registered under an id is cached; a later one with the same id
        // still gets Init and scenario, but lookups return the first.
        if (propertyCache.ContainsKey(prop.id))
        {
            return;
        }

        propertyCache.Add(prop.id, prop);
    }

    #endregion Init Property

    #region Find Property

    public Property FindPropertyById(string id)
    {
        if (propertyCache.TryGetValue(id, out Property prop))
        {
            return prop;
        }

        int cLen = subSections.Count;
        for (int j = 0; j < cLen; j++)
        {
            LabSubSection subSection = subSections[j];
            int cLen2 = subSection.properties.Count;
            for (int k = 0; k < cLen2; k++)
            {
                Property property = subSection.properties[k];
                if (property.id == id)
                {
                    // A match found by scanning is cached, so later FindProperty calls can return
                    // it.
                    propertyCache.Add(id, property);
                    return property;
                }
            }
        }

        return null;
    }

    public T FindProperty<T>(string id) where T : Property
    {
        if (propertyCache.TryGetValue(id, out Property prop))
        {
            // The cast throws InvalidCastException when the cached property is not a T.
            return (T)prop;
        }

        return null;
    }

    #endregion

    #region Types

    public enum Type
    {
        ScenarioData,
        DiseaseLab,
        WorldLab,
        GovActionsLab,
        EventsLab,
        Translations,
        DefaultEvents,
        CustomEvents,
        ActiveAbilitiesLab,
    }

    #endregion

    #region Abstract Export

    public abstract void Export(StreamWriter sw);

    #endregion
}

/// <summary>
/// A named group of properties within a lab.
/// </summary>
public class LabSubSection
{
    public string id;
    public List<Property> properties;
    public List<Requirement> showRequirements;
    public bool isExport = true;
}
