/*
 * Defines a government action as a set of typed, editable properties grouped into four named
 * sections: general, conditions, change and news. The constructor builds those sections,
 * initialises every property with the shared scenario and indexes each one by id in a cache. It
 * then binds the id, title and news-content fields to their properties. Lookups check the cache
 * first and fall back to a scan of the sections. Init stamps a fresh GUID id, and Clone builds a
 * new action on the same scenario and copies each property's exported value into it, matched by
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one government action's property sections together with the id cache that InitProperty,
/// FindPropertyById and FindProperty&lt;T&gt; read and fill.
/// </summary>
public class GovAction
{
    /// <summary>
    /// Points at the "action_name" TextProperty that the constructor looks up, so writing through
    /// this field changes the same object that sits in the General section.
    /// </summary>
    public TextProperty title;

    /// <summary>
    /// Points at the "news_content" TextProperty in the news section, which has a limit of 50.
    /// </summary>
    public TextProperty newsContent;

    /// <summary>
    /// Points at the hidden "id" TextProperty; it holds a value only after Init or an import
    /// assigns one.
    /// </summary>
    public TextProperty id;

    /// <summary>
    /// Shared with every property through InitProperty, and passed on to the copy that Clone
    /// builds.
    /// </summary>
    private CustomScenario scenario;

    /// <summary>
    /// Filled once by the constructor with exactly four sections, in the order General, Conditions,
    /// Change, News; the list is public, so callers may add sections later.
    /// </summary>
    public List<LabSubSection> subSections = new List<LabSubSection>();

    /// <summary>
    /// Maps a property id to its Property. InitProperty fills it for every constructed property
    /// using Dictionary.Add, so two properties sharing an id anywhere in the four sections would
    /// throw ArgumentException during construction.
    /// </summary>
    protected Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

    /// <summary>
    /// Builds the sections, initialises and caches every property, then binds the three named
    /// fields; the steps must run in this order because the field lookups rely on the properties
    /// already being in the cache.
    /// </summary>
    public GovAction(CustomScenario scenario)
    {
        // Stored before any property is created, because InitProperty copies this value into each
        // property during the loop further down.
        this.scenario = scenario;

        // The sections are collected in a list of their own. Nothing reaches subSections until the
        // AddRange below, so the sections keep their order: General, Conditions, Change, News.
        List<LabSubSection> sections = new List<LabSubSection>();

        // The General section holds the hidden id, an instruction label and the action name.
        LabSubSection section = new LabSubSection();
        // Section ids, like textId and helpId, are text keys and are used here as they stand.
        section.id = "UI_GA_General";
        // Properties appear in this list in the order they are declared, and the cache loop
        // initialises them in that same order.
        section.properties = new List<Property>
        {
            new TextProperty
            {
                // Created with isShow and isExport both false; its value comes from Init, not from
                // a default.
                id = "id",
                isShow = false,
                isExport = false
            },
            new LabelProperty
            {
                id = "intro",
                textId = "UI_GA_Action_Instruction_Fire"
            },
            new TextProperty
            {
                id = "action_name",
                limit = 42,
                defaultValue = "Unnamed Government Action",
                textId = "UI_GA_Action_Name",
                helpId = "Help_GA_Action_Name"
            }
        };
        // Appends General first, so it ends up at index 0 of subSections.
        sections.Add(section);

        // Each Add below appends to sections, in source order.
        section = new LabSubSection();
        // The Conditions section is the largest: it holds the trigger priorities, threshold
        // conditions and some per-type options, and its last entries are change_local_danger and
        // ignore_priority_counter.
        section.id = "UI_GA_Conditions_Header";
        // Properties without showRequirements carry no requirement, for example
        // condition_population_dead and condition_has_airport.
        section.properties = new List<Property>
        {
            new IntegerProperty
            {
                // Both trigger priorities are integers bounded to 1..100.
                id = "trigger_local_priority",
                minimum = 1,
                maximum = 100,
                textId = "UI_GA_Trigger_Local_Priority",
                helpId = "Help_GA_Trigger_Local_Priority"
            },
            new IntegerProperty
            {
                id = "trigger_global_priority",
                minimum = 1,
                maximum = 100,
                textId = "UI_GA_Trigger_Global_Priority",
                helpId = "Help_GA_Trigger_Global_Priority"
            },
            new FloatProperty
            {
                id = "condition_local_infected_percent",
                textId = "UI_GA_Condition_Local_Infected_Percent",
                helpId = "Help_GA_Condition_Local_Infected_Percent"
            },
            new FloatProperty
            {
                id = "condition_global_infected_percent",
                textId = "UI_GA_Condition_Global_Infected_Percent",
                helpId = "Help_GA_Condition_Global_Infected_Percent"
            },
            new FloatProperty
            {
                id = "condition_local_infected_and_dead_perc",
                textId = "UI_GA_Condition_Local_Infected_And_Dead_Percent",
                helpId = "Help_GA_Condition_Local_Infected_And_Dead_Percent"
            },
            new FloatProperty
            {
                id = "condition_local_healthy_percent",
                textId = "UI_GA_Condition_Local_Healthy_Percent",
                helpId = "Help_GA_Condition_Local_Healthy_Percent"
            },
            new FloatProperty
            {
                id = "condition_population_dead_or_zombie",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // Requirements list SubGroupType values cast to int, so NECROA and VAMPIRE
                        // are stored as vals {2, 4}; renumbering the enum would change what these
                        // lists match.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA,
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Population_Zombie_or_Dead",
                helpId = "Help_GA_Condition_Population_Zombie_or_Dead"
            },
            new ToggleProperty
            {
                id = "condition_is_fort",
                defaultValue = false,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_is_fort starts false and has the same NECROA/VAMPIRE
                        // requirement, vals {2, 4}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA,
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Is_Fort",
                helpId = "Help_GA_Condition_Is_Fort"
            },
            new FloatProperty
            {
                id = "condition_population_zombie",
                minimum = 0f,
                maximum = 100f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_population_zombie is bounded to 0..100 and lists NECROA only,
                        // vals {2}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA
                        }
                    }
                },
                textId = "UI_GA_Condition_Population_Zombie",
                helpId = "Help_GA_Condition_Population_Zombie"
            },
            new FloatProperty
            {
                id = "condition_num_zombie",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // From here through condition_is_shadow_day_done, each requirement lists
                        // VAMPIRE alone, stored as vals {4}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Num_Zombie",
                helpId = "Help_GA_Condition_Num_Zombie"
            },
            new FloatProperty
            {
                id = "condition_local_vamp_activity",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_local_vamp_activity sets no minimum or maximum, so it keeps
                        // whatever defaults FloatProperty provides.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Local_Vamp_Activity",
                helpId = "Help_GA_Condition_Local_Vamp_Activity"
            },
            new FloatProperty
            {
                id = "condition_global_vamp_activity",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Global_Vamp_Activity",
                helpId = "Help_GA_Condition_Global_Vamp_Activity"
            },
            new FloatProperty
            {
                id = "condition_vcom_alert",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Vcom_Alert",
                helpId = "Help_GA_Condition_Vcom_Alert"
            },
            new IgnoredStatusProperty
            {
                id = "condition_is_lab",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_is_lab is an IgnoredStatusProperty rather than a toggle, with
                        // the same VAMPIRE-only requirement.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Is_Lab",
                helpId = "Help_GA_Condition_Is_Lab"
            },
            new IgnoredStatusProperty
            {
                id = "condition_is_shadow_day_done",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Condition_Shadow_Day_Done",
                helpId = "Help_GA_Condition_Shadow_Day_Done"
            },
            new IgnoredStatusProperty
            {
                id = "condition_zday_done",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_zday_done and condition_zday list NECROA alone, vals {2};
                        // their text keys use the UI_GA_Change_ prefix even though both sit in the
                        // Conditions section.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA
                        }
                    }
                },
                textId = "UI_GA_Change_Zday_Done",
                helpId = "Help_GA_Change_Zday_Done"
            },
            new IgnoredStatusProperty
            {
                id = "condition_zday",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA
                        }
                    }
                },
                textId = "UI_GA_Change_Zday",
                helpId = "Help_GA_Change_Zday"
            },
            new FloatProperty
            {
                id = "trigger_ape_priority_level_local",
                minimum = 0f,
                maximum = 100f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // The simian properties from here through
                        // condition_ape_total_alive_population list SIMIAN_FLU alone, stored as
                        // vals {3}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Trigger_Ape_Priority_Level_Local",
                helpId = "Help_GA_Trigger_Ape_Priority_Level_Local"
            },
            new FloatProperty
            {
                id = "trigger_ape_priority_level_global",
                minimum = 0f,
                maximum = 100f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // Both ape priority levels are floats bounded to 0..100.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Trigger_Ape_Priority_Level_Global",
                helpId = "Help_GA_Trigger_Ape_Priority_Level_Global"
            },
            new IgnoredStatusProperty
            {
                id = "condition_lab_status",
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_lab_status sets no bounds; it is an IgnoredStatusProperty.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Condition_Lab_Status",
                helpId = "Help_GA_Condition_Lab_Status"
            },
            new FloatProperty
            {
                id = "condition_ape_infected_percent",
                minimum = 0f,
                maximum = 0.1f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_ape_infected_percent is bounded to 0..0.1, unlike
                        // condition_ape_dead_percent, which allows 0..1.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Condition_Ape_Infected_Percent",
                helpId = "Help_GA_Condition_Ape_Infected_Percent"
            },
            new FloatProperty
            {
                id = "condition_ape_dead_percent",
                minimum = 0f,
                maximum = 1f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_ape_dead_percent is bounded to 0..1.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Condition_Ape_Dead_Percent",
                helpId = "Help_GA_Condition_Ape_Dead_Percent"
            },
            new FloatProperty
            {
                id = "condition_ape_total_alive_population",
                minimum = 0f,
                maximum = 1000f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // condition_ape_total_alive_population is bounded to 0..1000; after it
                        // come condition_population_dead (0..0.5) and condition_disease_severity
                        // (0..50), and neither has a requirement.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Condition_Ape_Alive_Population",
                helpId = "Help_GA_Condition_Ape_Alive_Population"
            },
            new FloatProperty
            {
                id = "condition_population_dead",
                minimum = 0f,
                maximum = 0.5f,
                textId = "UI_GA_Condition_Population_Dead",
                helpId = "Help_GA_Condition_Population_Dead"
            },
            new FloatProperty
            {
                id = "condition_disease_severity",
                minimum = 0f,
                maximum = 50f,
                textId = "UI_GA_Condition_Disease_Severity",
                helpId = "Help_GA_Condition_Disease_Severity"
            },
            new SelectionProperty
            {
                id = "condition_action_taken",
                selectionType = SelectionProperty.SelectionType.GovAction,
                textId = "UI_GA_Condition_Action_Taken",
                helpId = "Help_GA_Condition_Action_Taken"
            },
            new SelectionProperty
            {
                id = "condition_action_not_taken",
                selectionType = SelectionProperty.SelectionType.GovAction,
                textId = "UI_GA_Condition_Action_Not_Taken",
                helpId = "Help_GA_Condition_Action_Not_Taken"
            },
            new SelectionProperty
            {
                id = "condition_tech_researched",
                selectionType = SelectionProperty.SelectionType.Tech,
                textId = "UI_GA_Condition_Tech_Researched",
                helpId = "Help_GA_Condition_Tech_Researched"
            },
            new SelectionProperty
            {
                id = "condition_tech_not_researched",
                selectionType = SelectionProperty.SelectionType.Tech,
                textId = "UI_GA_Condition_Tech_Not_Researched",
                helpId = "Help_GA_Condition_Tech_Not_Researched"
            },
            new ToggleProperty
            {
                id = "condition_has_airport",
                defaultValue = true,
                textId = "UI_GA_Condition_Has_Airport",
                helpId = "Help_GA_Condition_Has_Airport"
            },
            new ToggleProperty
            {
                id = "condition_has_port",
                defaultValue = false,
                textId = "UI_GA_Condition_Has_Port",
                helpId = "Help_GA_Condition_Has_Port"
            },
            new FloatProperty
            {
                id = "condition_random",
                minimum = 0.01f,
                maximum = 0.1f,
                textId = "UI_GA_Condition_Random",
                helpId = "Help_GA_Condition_Random"
            },
            new ToggleProperty
            {
                id = "random_increase_flag",
                defaultValue = false,
                textId = "UI_GA_Random_Increase_Flag",
                helpId = "Help_GA_Random_Increase_Flag"
            },
            new FloatProperty
            {
                id = "change_local_danger",
                minimum = 0f,
                maximum = 1f,
                textId = "UI_GA_Change_Local_Danger",
                helpId = "Help_GA_Change_Local_Danger"
            },
            new ToggleProperty
            {
                id = "ignore_priority_counter",
                defaultValue = false,
                textId = "UI_GA_Ignore_Priority_Counter",
                helpId = "Help_GA_Ignore_Priority_Counter"
            }
        };
        // Appends Conditions as the second section, at index 1.
        sections.Add(section);

        // The Change section holds the effects the action applies.
        section = new LabSubSection();
        // Each property here gets its own id, so it also gets its own cache entry next to the
        // Conditions properties.
        section.id = "UI_GA_Change_Header";
        // Bounds differ per effect: change_corpse_transmission allows -0.1..0.3,
        // change_public_order ±0.1, and change_research_allocation 0..0.5.
        section.properties = new List<Property>
        {
            new FloatProperty
            {
                // Local infectiousness, severity and lethality are bounded to -10..0, so these
                // three can only lower a value or leave it unchanged.
                id = "change_local_infectiousness",
                minimum = -10f,
                maximum = 0f,
                textId = "UI_GA_Change_Local_Infectiousness",
                helpId = "Help_GA_Change_Local_Infectiousness"
            },
            new FloatProperty
            {
                id = "change_local_severity",
                minimum = -10f,
                maximum = 0f,
                textId = "UI_GA_Change_Local_Severity",
                helpId = "Help_GA_Change_Local_Severity"
            },
            new FloatProperty
            {
                id = "change_local_lethality",
                minimum = -10f,
                maximum = 0f,
                textId = "UI_GA_Change_Local_Lethality",
                helpId = "Help_GA_Change_Local_Lethality"
            },
            new BorderStatusProperty
            {
                id = "change_air_borders",
                textId = "UI_GA_Change_Air_Borders",
                helpId = "Help_GA_Change_Air_Borders"
            },
            new BorderStatusProperty
            {
                id = "change_sea_borders",
                textId = "UI_GA_Change_Sea_Borders",
                helpId = "Help_GA_Change_Sea_Borders"
            },
            new BorderStatusProperty
            {
                id = "change_land_borders",
                textId = "UI_GA_Change_Land_Borders",
                helpId = "Help_GA_Change_Land_Borders"
            },
            new FloatProperty
            {
                id = "change_corpse_transmission",
                minimum = -0.1f,
                maximum = 0.3f,
                textId = "UI_GA_Change_Corpse_Transmission",
                helpId = "Help_GA_Change_Corpse_Transmission"
            },
            new FloatProperty
            {
                id = "change_public_order",
                minimum = -0.1f,
                maximum = 0.1f,
                textId = "UI_GA_Change_Public_Order",
                helpId = "Help_GA_Change_Public_Order"
            },
            new FloatProperty
            {
                id = "change_research_allocation",
                minimum = 0f,
                maximum = 0.5f,
                textId = "UI_GA_Change_Research_Allocation",
                helpId = "Help_GA_Change_Research_Allocation"
            },
            new AllowedStatusProperty
            {
                id = "change_allow_gov_action",
                textId = "UI_GA_Change_Allow_Gov_Action",
                helpId = "Help_GA_Change_Allow_Gov_Action"
            },
            new FloatProperty
            {
                id = "change_combat_strength",
                minimum = 0f,
                maximum = 0.1f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // Combat strength (0..0.1) and max combat strength (0..0.5) list NECROA
                        // and VAMPIRE, vals {2, 4}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA,
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Change_Combat_Strength",
                helpId = "Help_GA_Change_Combat_Strength"
            },
            new FloatProperty
            {
                id = "change_max_combat_strength",
                minimum = 0f,
                maximum = 0.5f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.NECROA,
                            (int)SubGroupType.VAMPIRE
                        }
                    }
                },
                textId = "UI_GA_Change_Max_Combat_Strength",
                helpId = "Help_GA_Change_Max_Combat_Strength"
            },
            new FloatProperty
            {
                id = "change_gov_local_ape_infectiousness",
                minimum = -5f,
                maximum = 0f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        // The two ape change values are bounded to -5..0 and list SIMIAN_FLU only,
                        // vals {3}.
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Change_Gov_Local_Ape_Infectiousness",
                helpId = "Help_GA_Change_Gov_Local_Ape_Infectiousness"
            },
            new FloatProperty
            {
                id = "change_gov_local_ape_lethality",
                minimum = -5f,
                maximum = 0f,
                showRequirements = new List<Requirement>
                {
                    new Requirement
                    {
                        type = Requirement.Type.GovActionTypes,
                        vals = new List<int>
                        {
                            (int)SubGroupType.SIMIAN_FLU
                        }
                    }
                },
                textId = "UI_GA_Change_Gov_Local_Ape_Lethality",
                helpId = "Help_GA_Change_Gov_Local_Ape_Lethality"
            }
        };
        // Appends Change as the third section, at index 2.
        sections.Add(section);

        // The news section is last and holds the news flag, priority, content and a hidden
        // category.
        section = new LabSubSection();
        // Used as it stands as the section's text key.
        section.id = "UI_Catagory_News_Title";
        // news_flag sets no defaultValue, unlike the toggles in Conditions, so it takes
        // ToggleProperty's own default.
        section.properties = new List<Property>
        {
            new ToggleProperty
            {
                // news_category is created with isShow false and a limit of 50, matching
                // news_content's limit.
                id = "news_flag",
                textId = "UI_GA_News_Flag",
                helpId = "Help_GA_News_Flag"
            },
            new NewsPriorityProperty
            {
                id = "news_priority",
                textId = "UI_GA_Trigger_News_Priority",
                helpId = "Help_GA_Trigger_News_Priority"
            },
            new TextProperty
            {
                id = "news_content",
                limit = 50,
                textId = "UI_GA_News_Content",
                helpId = "Help_GA_News_Content"
            },
            new TextProperty
            {
                id = "news_category",
                limit = 50,
                isShow = false
            }
        };
        // Appends News as the fourth section, at index 3.
        sections.Add(section);

        // subSections starts as a new empty list from its initializer, so after this call it holds
        // exactly the four sections built above.
        this.subSections.AddRange(sections);

        // Runs InitProperty over every property, section by section in list order; this fills
        // propertyCache, so the three FindProperty calls below hit the cache instead of scanning.
        for (int i = 0; i < this.subSections.Count; i++)
        {
            // Each property belongs to exactly one section, so the loop visits it once and adds it
            // to the cache once.
            LabSubSection labSubSection = this.subSections[i];

            // Relies on properties being non-null, which it is because every section above assigns
            // a list.
            for (int j = 0; j < labSubSection.properties.Count; j++)
            {
                // A duplicate id would throw here from Dictionary.Add and stop construction
                // partway through.
                this.InitProperty(labSubSection.properties[j]);
            }
        }

        // The cast inside FindProperty succeeds because "id" was built as a TextProperty; if the
        // id were missing from every section, the result would be null.
        this.id = this.FindProperty<TextProperty>("id");

        // Binds title to the General section's "action_name" entry, which has a limit of 42 and
        // the default "Unnamed Government Action".
        this.title = this.FindProperty<TextProperty>("action_name");

        // Binds newsContent to the News section's "news_content" entry.
        this.newsContent = this.FindProperty<TextProperty>("news_content");
    }

    /// <summary>
    /// Gives the action a new unique id; the constructor and Clone do not call this, so a caller
    /// that needs a fresh id calls it separately.
    /// </summary>
    public void Init()
    {
        // Guid.ToString() with no format argument gives the 36-character hyphenated form, for
        // example 32 hex digits in groups of 8-4-4-4-12.
        this.id.SetValue(System.Guid.NewGuid().ToString());
    }

    /// <summary>
    /// Prepares one property and registers it under its id; the constructor calls this once for
    /// each property.
    /// </summary>
    protected void InitProperty(Property prop)
    {
        // Runs before scenario is assigned on the next line, so this method has not yet set
        // scenario while Init runs.
        prop.Init();
        // Every property of one action shares this action's scenario.
        prop.scenario = this.scenario;
        // Throws ArgumentException if the id is already cached, which keeps one property per id.
        this.propertyCache.Add(prop.id, prop);
    }

    /// <summary>
    /// Returns the property with this id, or null. It tries the cache first and on a miss scans the
    /// sections in order, caching the first match it finds.
    /// </summary>
    public Property FindPropertyById(string id)
    {
        // Receives the cached entry when TryGetValue succeeds.
        Property property;

        // Properties built by the constructor are always found here, so the scan below only
        // matters for properties added to subSections afterwards.
        if (this.propertyCache.TryGetValue(id, out property))
        {
            // A cache hit returns the registered object even if a later section holds another
            // property with the same id.
            return property;
        }

        // The scan walks sections and then properties in list order, so the earliest match wins.
        for (int i = 0; i < this.subSections.Count; i++)
        {
            // Sections are read from the public list as it is now, including any added after
            // construction.
            LabSubSection labSubSection = this.subSections[i];
            // Each section's properties are checked in declared order.
            for (int j = 0; j < labSubSection.properties.Count; j++)
            {
                // Compares ids with string ==, so the match is ordinal and case-sensitive.
                Property property2 = labSubSection.properties[j];

                // Only an exact id match stops the scan.
                if (property2.id == id)
                {
                    // Add cannot collide here, because this point is reached only after
                    // TryGetValue missed for this id.
                    this.propertyCache.Add(id, property2);
                    // Later lookups of this id are answered from the cache.
                    return property2;
                }
            }
        }

        // Ids that are not found are not cached, so each repeated miss scans all sections again.
        return null;
    }

    /// <summary>
    /// Works like FindPropertyById but returns the result cast to T. An explicit cast of the wrong
    /// type throws InvalidCastException instead of returning null.
    /// </summary>
    public T FindProperty<T>(string id) where T : Property
    {
        // Receives the cached entry on a hit.
        Property property;

        // Looks in the cache first, as FindPropertyById does.
        if (this.propertyCache.TryGetValue(id, out property))
        {
            // For example, FindProperty<FloatProperty>("action_name") would throw here, because
            // that entry is a TextProperty.
            return (T)property;
        }

        // On a cache miss, falls back to the same ordered scan as FindPropertyById.
        for (int i = 0; i < this.subSections.Count; i++)
        {
            // Sections come from the public list as it is now.
            LabSubSection labSubSection = this.subSections[i];
            // Properties are checked in declared order.
            for (int j = 0; j < labSubSection.properties.Count; j++)
            {
                // Takes each candidate in turn.
                Property property2 = labSubSection.properties[j];

                // Compares ids exactly, with no change of case.
                if (property2.id == id)
                {
                    // Caches the match before casting, so the entry stays cached even if the cast
                    // throws.
                    this.propertyCache.Add(id, property2);
                    // The match is cast to the requested type T.
                    return (T)property2;
                }
            }
        }

        // Returned for an unknown id; the null reference is allowed because T is constrained to
        // the class Property.
        return null;
    }

    /// <summary>
    /// Builds a new action on the same scenario and copies each property's value across by matching
    /// ids. It goes through GetExportValue(true) and ImportValue rather than copying object
    /// references.
    /// </summary>
    public GovAction Clone()
    {
        // The new action's constructor creates the same ids as this one's did, so every property
        // in the copy has a counterpart to look up here.
        GovAction copy = new GovAction(this.scenario);

        // Iterates the copy's sections, so properties added to this object's subSections after
        // construction are not carried over.
        for (int i = 0; i < copy.subSections.Count; i++)
        {
            // Each section in the copy is walked in turn.
            LabSubSection labSubSection = copy.subSections[i];

            // Every property in the copy receives a value, including the hidden id entry.
            for (int j = 0; j < labSubSection.properties.Count; j++)
            {
                // The copy's property is the one that receives the value.
                Property property = labSubSection.properties[j];
                // Finds the source property by id through the cache, which matches properties
                // one-to-one rather than by position.
                Property sourceProperty = this.FindPropertyById(property.id);
                // The source's export is passed to the copy's ImportValue, so the copy holds
                // values rather than references to the source's Property objects.
                property.ImportValue(sourceProperty.GetExportValue(true));
            }
        }
        // Init is not called here, so the copy is returned holding whatever id value the import
        // gave it.
        return copy;
    }

    /// <summary>
    /// A named group of properties; the constructor builds four of these and GovAction searches
    /// them in list order.
    /// </summary>
    public class LabSubSection
    {
        /// <summary>
        /// A text key used as the section heading, for example "UI_GA_Conditions_Header".
        /// </summary>
        public string id;

        /// <summary>
        /// Starts empty; the constructor replaces it with the section's own list before any
        /// property is registered.
        /// </summary>
        public List<Property> properties = new List<Property>();
    }

    /// <summary>
    /// Requirement vals store these members as ints, so each number here is the value that appears
    /// in those lists.
    /// </summary>
    public enum SubGroupType
    {
        /// <summary>
        /// Value 0; no property in this class lists it.
        /// </summary>
        STANDARD = 0,
        /// <summary>
        /// Value 1; no property in this class lists it.
        /// </summary>
        NEURAX = 1,
        /// <summary>
        /// Value 2, listed by the zombie and fort properties, alone or together with 4.
        /// </summary>
        NECROA = 2,
        /// <summary>
        /// Value 3, listed by every ape-related condition and change.
        /// </summary>
        SIMIAN_FLU = 3,
        /// <summary>
        /// Value 4, listed by the vampire-activity properties and by the combat-strength changes.
        /// </summary>
        VAMPIRE = 4
    }
}
