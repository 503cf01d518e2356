/*
 * Describes one country as a set of editable Property objects, grouped into four LabSubSection
 * groups that the constructor builds. Each property is initialised, given the scenario and cached
 * by id. The id, name, airport and description properties are then bound to fields through that
 * cache. Turning the description toggle off pulls the extended text back from the master country
 * held by WorldLab. Clone builds a fresh instance with the same layout and copies each value
 * across as an export string, and WorldLab reads and writes these properties by id when it imports
 * or exports country text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountryData
{
    /// <summary>
    /// Id of the pseudo country that stands for a random pick. WorldLab.FindCountry maps it to
    /// WorldLab.randomCountry, while WorldLab.FindCountryById returns null for it.
    /// </summary>
    public const string RANDOM_COUNTRY_ID = "-";

    /// <summary>
    /// Groups in display order. WorldLab.ExportCountries walks these groups and their properties in
    /// this same order when it writes a country.
    /// </summary>
    public List<LabSubSection> subSections = new List<LabSubSection>();

    public TextProperty title;

    public TextProperty description;

    public ToggleProperty descriptionToggle;

    /// <summary>
    /// Additional field to replace the normal description.
    /// </summary>
    public TextProperty extendedDescription;

    public TextProperty id;

    public IntegerProperty airport;

    /// <summary>
    /// InitProperty fills this with every property id during construction, so a second property
    /// with the same id would make Dictionary.Add throw there.
    /// </summary>
    private Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

    /// <summary>
    /// Handed to each property in InitProperty. WorldLab passes null here when it builds master
    /// countries, because no world lab exists then.
    /// </summary>
    private CustomScenario scenario;

    /// <summary>
    /// Builds the whole property layout first and initialises every property, and only then binds
    /// the fields, because the bindings read the cache that the loop fills.
    /// </summary>
    public CountryData(CustomScenario scenario)
    {
        this.scenario = scenario;

        subSections.AddRange(new List<LabSubSection>
		{
			new LabSubSection
			{
				id = "UI_Country_Details_Title",
				properties = new List<Property>
				{
				    new TextProperty
					{
						// Hidden and not written as a property line, because
						// WorldLab.ExportCountries writes the id as the country's own header line,
						// "id:".
						id = "id",
					    isShow = false,
						isExport = false
					},
                    new TextProperty
					{
						id = "name",
						limit = 30,
						textId = "UI_World_Country_Name",
						helpId = "Help_Country_Name"
					},
				    new IntegerProperty() // Only used to override the value from it being exported.
				    {
				        id = "airport",
                        isShow = false,
					    // Shows whether the country has at least one air route.
				        customExport = () =>
				        {
				            // Only the world lab of the current scenario is asked. With one, the
				            // result comes from the route count: three routes give "1" and none
				            // give "0". Without one, the stored value is written as it is.
				            // GetAirRoutes matches routes by id value, so a cloned country still
				            // finds routes that point at master countries.
				            if (ScenarioCreator.instance.currentScenario != null && ScenarioCreator.instance.currentScenario.worldLab != null)
				            {
				                var airRoutes = ScenarioCreator.instance.currentScenario.worldLab.GetAirRoutes(this);
				                return (airRoutes.Count > 0) ? "1" : "0";
				            }
				            return airport.value.ToString();
				        }
					},
					new LongProperty
					{
						id = "original_population",
						textId = "UI_World_Population",
						helpId = "Help_Country_Population"
					},
					new IntegerProperty
					{
						id = "medical_budget",
						textId = "UI_World_Medical_Budget",
						helpId = "Help_Country_Medical_Budget"
					},
					new FloatProperty
					{
						id = "importance",
						textId = "UI_World_Importance",
						helpId = "Help_Country_Importance"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Country_Environmental_Characteristics_Title",
				properties = new List<Property>
				{
					new ToggleProperty
					{
						id = "wealthy",
						textId = "UI_World_Economic_Status_Wealthy",
						helpId = "Help_Country_Wealthy"
					},
					new ToggleProperty
					{
						id = "poverty",
						textId = "UI_World_Economic_Status_Poverty",
						helpId = "Help_Country_Poor"
					},
					new ToggleProperty
					{
						id = "urban",
						textId = "UI_World_Environment_Urban",
						helpId = "Help_Country_Urban"
					},
					new ToggleProperty
					{
						id = "rural",
						textId = "UI_World_Environment_Rural",
						helpId = "Help_Country_Rural"
					},
					new ToggleProperty
					{
						id = "hot",
						textId = "UI_World_Temperature_Hot",
						helpId = "Help_Country_Hot"
					},
					new ToggleProperty
					{
						id = "cold",
						textId = "UI_World_Temperature_Cold",
						helpId = "Help_Country_Cold"
					},
					new ToggleProperty
					{
						id = "humid",
						textId = "UI_World_Climate_Humid",
						helpId = "Help_Country_Humid"
					},
					new ToggleProperty
					{
						id = "arid",
						textId = "UI_World_Climate_Arid",
						helpId = "Help_Country_Arid"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Country_Description_Title",
				properties = new List<Property>
				{
					new LongTextProperty
					{
						id = "country_description",
						limit = 100,
						textId = "UI_World_Country_Description",
						helpId = "Help_Description"
					},
					new ToggleProperty
                    {
                        id = "is_expanded_description",
						isExport = false,
						textId = "UI_World_Country_Description_Toggle",
						helpId = "Help_World_Country_Description_Toggle"
                    },
                    new LongTextProperty
                    {
                        id = "country_description_extended",
                        limit = 600,
                        showRequirements = new List<Requirement>
                        {
                            new Requirement
                            {
                                // Ties the extended text's visibility to the
                                // is_expanded_description toggle above by naming that toggle's id.
                                // That toggle is not exported, and WorldLab recomputes it on
                                // import.
                                type = Requirement.Type.Toggle,
                                id = "is_expanded_description",
                            },
                        },
                        textId = "UI_Country_Description_Extended",
                        placeholderTextId = "UI_Country_Description_Extended_Input",
                        helpId = "Help_Description_Extended"
                    },
				}
			},
			new LabSubSection
			{
				id = "UI_Country_Advanced_Data_Title",
				properties = new List<Property>
				{
                    new FloatProperty
					{
						id = "base_population_density",
                        textId = "UI_Country_Base_Population_Density",
						helpId = "Help_Country_Population_Density"
					},
                    new TextProperty // Used to store airport position data.
                    {
                        id = "airport_pos",
					    isShow = false
                    },
                    new TextProperty // Used to store fort position data.
                    {
                        id = "fort_pos",
					    isShow = false
                    },
                    new TextProperty // Used to store special building position data.
                    {
                        id = "special_building_location",
					    isShow = false
                    },
					new FloatProperty
					{
						id = "ape_original_population",
                        showRequirements = new List<Requirement>
                        {
                            new Requirement
                            {
                                type = Requirement.Type.Disease,
                                val = 9
                            },
                        },
                        textId = "UI_Country_Ape_Original_Population",
						helpId = "Help_Country_Ape_Original_Population"
					},
					new FloatProperty
					{
						id = "ape_perc_captivity",
						isShow = false
					}
				}
			}
		});

        // Every property of every group goes through InitProperty here, before the field bindings
        // below look any of them up.
        for (int i = 0, max = subSections.Count; i < max; ++i)
        {
            var subSection = subSections[i];
            for (int n = 0, max2 = subSection.properties.Count; n < max2; ++n)
            {
                InitProperty(subSection.properties[n]);
            }
        }

        // FindProperty returns null for an id that is absent from the layout. descriptionToggle is
        // used right away on the next line, so its id must stay in the list above.
        this.id = FindProperty<TextProperty>("id");
        this.title = FindProperty<TextProperty>("name");
        this.airport = FindProperty<IntegerProperty>("airport");
        this.description = FindProperty<TextProperty>("country_description");
        this.descriptionToggle = FindProperty<ToggleProperty>("is_expanded_description");
        // Each instance subscribes to its own toggle, so a copy made by Clone gets its own handler
        // from this constructor.
        descriptionToggle.onChanged += DescriptionToggle_onChanged;
        this.extendedDescription = FindProperty<TextProperty>("country_description_extended");
    }

    /// <summary>
    /// Turning the toggle on keeps the extended text; turning it off restores the master country's
    /// text, looked up by id.
    /// </summary>
    void DescriptionToggle_onChanged(Property obj)
    {
        if (descriptionToggle.value)
        {
            return;
        }

        // Returns null for an id missing from the master set; the text is then cleared.
        var masterCountry = WorldLab.FindCountry(id.value);
        extendedDescription.SetValue(masterCountry != null ? masterCountry.extendedDescription.value : string.Empty);
    }

    public void Init()
    {
    }

    /// <summary>
    /// For each property the order is Init, then the scenario, then the cache entry. Dictionary.Add
    /// throws if the id is already cached.
    /// </summary>
    protected void InitProperty(Property prop)
    {
        prop.Init();
        prop.scenario = scenario;
        propertyCache.Add(prop.id, prop);
    }

    /// <summary>
    /// Checks the cache first. The scan of the groups only matters for properties added to
    /// subSections after construction, and a property found there is cached for the next call.
    /// Returns null when no property has the id.
    /// </summary>
    public Property FindPropertyById(string id)
    {
        Property prop;

        if (propertyCache.TryGetValue(id, out prop))
        {
            return prop;
        }

        for (int n = 0, max = subSections.Count; n < max; ++n)
        {
            var subSection = subSections[n];
            for (int i = 0, max2 = subSection.properties.Count; i < max2; ++i)
            {
                Property property = subSection.properties[i];
                if (property.id == id)
                {
                    propertyCache.Add(id, property);
                    return property;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same lookup as FindPropertyById, but the result is cast to T. A wrong type throws
    /// InvalidCastException; for example, FindProperty&lt;ToggleProperty&gt;("name") fails on the
    /// TextProperty named name. A miss returns null. WorldLab's import asks for Property, so any
    /// type fits.
    /// </summary>
    public T FindProperty<T>(string id) where T: Property
    {
        Property prop;

        if (propertyCache.TryGetValue(id, out prop))
        {
            return (T)prop;
        }

        for (int n = 0, max = subSections.Count; n < max; ++n)
        {
            var subSection = subSections[n];
            for (int i = 0, max2 = subSection.properties.Count; i < max2; ++i)
            {
                Property property = subSection.properties[i];
                if (property.id == id)
                {
                    propertyCache.Add(id, property);
                    return (T)property;
                }
            }
        }

        return null;
    }

    public CountryData Clone()
    {
        // The constructor builds the copy with the same scenario, so it has the same groups and
        // ids. Values then travel as export strings, from this instance's GetExportValue(true)
        // into the copy's ImportValue.
        CountryData countryDataCopy = new CountryData(scenario);

        // Duplicate the current values from this country into copy.
        for (int n = 0, max = countryDataCopy.subSections.Count; n < max; ++n)
        {
            var subSection = countryDataCopy.subSections[n];
            for (int m = 0, max2 = subSection.properties.Count; m < max2; ++m)
            {
                var subProp = subSection.properties[m];
                // Both instances come from the same constructor, so the ids line up one to one
                // unless properties were added to this instance afterwards.
                var sourceSubProp = FindPropertyById(subProp.id);
                subProp.ImportValue(sourceSubProp.GetExportValue(true));
            }
        }

        return countryDataCopy;
    }

    /// <summary>
    /// A titled group of properties. Its id holds a text id such as "UI_Country_Details_Title", and
    /// its properties keep their listed order.
    /// </summary>
    public class LabSubSection
    {
        public string id;

        public List<Property> properties = new List<Property>();

        public List<Requirement> showRequirements = new List<Requirement>();
    }
}
