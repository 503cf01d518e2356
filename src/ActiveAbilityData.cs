/*
 * Represents one active ability as a fixed set of named, typed properties in a single subsection,
 * with direct fields for the header, id, title, cost and description. The constructor builds the
 * properties, gives each the scenario, and indexes them by id in a cache. Lookups check the cache
 * first and fall back to scanning the subsections. Clone builds a fresh instance with the same
 * layout and copies values by exporting each property of this one and importing the text into its
 * counterpart.
 */
using System.Collections.Generic;

public class ActiveAbilityData
{
    public CustomScenario scenario;

    public ActiveAbilityHeaderProperty header;

    public TextProperty id;

    public TextProperty title;

    public IntegerProperty cost;
    public LongTextProperty description;

    public List<LabSubSection> subSections = new List<LabSubSection>();

    /// <summary>
    /// Filled by InitProperty for every property the constructor creates, so the scan fallback only
    /// matters for properties added to subSections later.
    /// </summary>
    private Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

    public ActiveAbilityData(CustomScenario scenario)
    {
        this.scenario = scenario;

        //Create useful labels
        subSections.AddRange(new List<LabSubSection> {
            new LabSubSection
            {
                id = "All_Props",
                properties = new List<Property>
                {
                    new ActiveAbilityHeaderProperty
                    {
                        // isExport false keeps aa_header and id out of the property lines that
                        // ActiveAbilitiesLab.Export writes.
                        id = "aa_header",
                        isExport = false
                    },
                    new TextProperty
                    {
                        id = "id",
                        isShow = false,
                        isExport = false
                    },
                    new TextProperty
                    {
                        id = "aa_title",
                        limit = 30,
                        textId = "UI_Disease_AA_Name",
                        helpId = "Help_Disease_AA_Name",
                    },
                    new IntegerProperty
                    {
                        id = "aa_cost",
                        textId = "UI_Disease_AA_Cost",
                        helpId = "Help_Disease_AA_Cost",
                    },
                    new LongTextProperty
                    {
                        id = "aa_description",
                        limit = 200,
                        textId = "UI_Disease_AA_Description",
                        helpId = "Help_Disease_AA_Description",
                    },
                    new TextProperty
                    {
                        id = "aa_graphic",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_description_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_graphic_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_normal_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_hover_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_clicked_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_disabled_pc",
                        isShow = false
                    },
                    new TextProperty
                    {
                        id = "aa_key_pc",
                        isShow = false
                    },
                }
            }});

        //initialize all
        int subSectionsCount = subSections.Count;
        // Every property is initialized and cached before the typed fields below are looked up, so
        // those lookups are served from the cache.
        for (int i = 0; i < subSectionsCount; i++)
        {
            LabSubSection subSection = subSections[i];

            int propCount = subSection.properties.Count;
            for (int j = 0; j < propCount; j++)
            {
                InitProperty(subSection.properties[j]);
            }
        }

        // Each cast must match the type declared above for that id, or FindProperty throws an
        // InvalidCastException.
        header =  FindProperty<ActiveAbilityHeaderProperty>("aa_header");
        id = FindProperty<TextProperty>("id");
        title = FindProperty<TextProperty>("aa_title");
        cost = FindProperty<IntegerProperty>("aa_cost");
        description = FindProperty<LongTextProperty>("aa_description");
    }

    protected void InitProperty(Property prop)
    {
        // Init runs before scenario is set on the property.
        prop.Init();
        prop.scenario = scenario;
 
        // The indexer overwrites an entry with the same id instead of throwing, so with duplicate
        // ids the cache keeps the last one while the scan below would return the first.
        propertyCache[prop.id] = prop;
    }

    /// <summary>
    /// Returns null when no property has this id.
    /// </summary>
    public Property FindPropertyById(string id)
    {
        Property property;
        if (propertyCache.TryGetValue(id, out property))
        {
            return property;
        }

        //loop through subsections
        int subSectionsCount = subSections.Count;
        for (int i = 0; i < subSectionsCount; i++)
        {
            LabSubSection subSection = subSections[i];

            int count = subSection.properties.Count;
            for (int j = 0; j < count; j++)
            {
                Property prop = subSection.properties[j];

                if (prop.id == id)
                {
                    // Add cannot collide here, because TryGetValue just missed this key.
                    propertyCache.Add(id, prop);
                    return prop;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup as FindPropertyById but cast to T, which throws if the stored property is of
    /// another type; a missing id gives null.
    /// </summary>
    public T FindProperty<T>(string id) where T : Property
    {
        Property property;
        if (propertyCache.TryGetValue(id, out property))
        {
            return (T)property;
        }

        //loop through subsections
        int subSectionsCount = subSections.Count;
        for (int i = 0; i < subSectionsCount; i++)
        {
            LabSubSection subSection = subSections[i];

            int count = subSection.properties.Count;
            for (int j = 0; j < count; j++)
            {
                Property prop = subSection.properties[j];

                if (prop.id == id)
                {
                    propertyCache.Add(id, prop);
                    return (T)prop;
                }
            }
        }

        return default(T);
    }

    /// <summary>
    /// The new instance gets its layout from the constructor and keeps this one's scenario; values
    /// travel through GetExportValue(true) text, so anything that export form does not carry is not
    /// copied.
    /// </summary>
    public ActiveAbilityData Clone()
    {
        ActiveAbilityData activeAbilityData = new ActiveAbilityData(scenario);

        int subSectionsCount = activeAbilityData.subSections.Count;
        for (int i = 0; i < subSectionsCount; i++)
        {
            LabSubSection subSection = activeAbilityData.subSections[i];

            int propertiesCount = subSection.properties.Count;
            for (int j = 0; j < propertiesCount; j++)
            {
                Property p = subSection.properties[j];
                // Both instances are built by the same constructor, so every id in the copy has a
                // match here.
                Property p2 = FindPropertyById(p.id);

                p.ImportValue(p2.GetExportValue(true));
            }
        }

        return activeAbilityData;
    }

    /// <summary>
    /// A named group of properties; ActiveAbilityData builds a single one, "All_Props".
    /// </summary>
    public class LabSubSection
    {
        public string id;
        public List<Property> properties = new List<Property>();
        public List< Requirement> showRequirements = new List< Requirement>();
    }
}
