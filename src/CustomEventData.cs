/*
 * Builds and edits one custom scenario event. The constructor makes a GameEvent with starting
 * conditions, lays out editor properties in five sub-sections, caches them by id and attaches
 * change handlers that write each edited value straight into the event. It then hands that event
 * to SetEvent, which can later load another GameEvent, such as one read from a file, and pushes
 * its values back into the properties. Conditions and outcomes are not properties here:
 * TreeFromXML reads them as an EventNode tree, and the tree's Simple flag helps decide whether the
 * editor opens in simple or advanced mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class CustomEventData
{
    public CustomScenario scenario;
    public GameEvent customEvent { get; private set; }
    public TextProperty title;
    public ToggleProperty advancedEditing;
    public DiseaseListProperty availableDiseases;
    public List<LabSubSection> subSections = new List<LabSubSection>();
    /// <summary>
    /// InitProperty fills this for every property in the constructor, keyed by id. Three
    /// sub-sections each hold a hidden property with id "id", so the later one replaces the earlier
    /// and a lookup of "id" returns the Outcomes section's property.
    /// </summary>
    private Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

    private ToggleProperty resetEventCounterWhenFired;
    private FloatProperty recentEventCounter;
    private FloatProperty timesEventCanTrigger;

    public bool isSimpleMode
    {
        get { return !this.advancedEditing.value; }
        set
        {
        }
    }

    public class LabSubSection
    {
        public string id;
        public List<Property> properties = new List<Property>();
        public List<Requirement> showRequirements = new List<Requirement>();

        public LabSubSection()
        {
        }
    }

    public CustomEventData(CustomScenario scenario)
    {
        this.scenario = scenario;

        GameEvent newEvent = new GameEvent();
        // The localised text's "%s" is replaced by a random number from 0 to 999998, because
        // Unity's integer Random.Range excludes its upper bound; a roll of 4521 puts 4521 in place
        // of "%s". This name also becomes the title property's default.
        newEvent.name = CLocalisationManager.GetText("UI_New_Event", false, string.Empty).Replace("%s", UnityEngine.Random.Range(0, 999999).ToString());
        // This 7 and the limit of 1 below match the defaults of the recentEventCounter and
        // timesEventCanTrigger properties.
        newEvent.recentEventCounter = 7;
        newEvent.diseaseCondition = new DiseaseCondition();
        // Empty arrays keep a fresh event readable by code that takes their Length, such as the
        // outcome loops in EventsLab.
        newEvent.diseaseCondition.parameterConditions = new ParameterCondition[0];
        newEvent.localCondition = new LocalCondition();
        newEvent.localCondition.parameterConditions = new ParameterCondition[0];
        newEvent.typeCondition = new TypeCondition();
        newEvent.eventOutcomes = new EventOutcome[0];

        List<Disease.EDiseaseType> customTypes = scenario.scenarioData.diseaseType.values;

        // A scenario that lists disease types limits the new event to those types; an empty list
        // allows every value of Disease.EDiseaseType.
        if (customTypes.Count > 0)
        {
            newEvent.typeCondition.types.UnionWith(customTypes);
        }
        else
        {
            // No types added - add all of them by default
            var allValues = Enum.GetValues(typeof(Disease.EDiseaseType)).Cast<Disease.EDiseaseType>();
            newEvent.typeCondition.types.UnionWith(allValues);
        }

        newEvent.limit = 1;

        subSections.AddRange(new List<LabSubSection>
        {
			new LabSubSection
            {
                id = "UI_Event_General_Settings",
                properties = new List<Property>{
                    new TextProperty{ id = "title", limit = 30, defaultValue = newEvent.name, textId = "UI_Event_Name" },
                    new ToggleProperty{ id = "advancedEditing",defaultValue=false,textId="UI_Event_Toggle_Advanced",helpId="Help_Event_Toggle_Advanced"}
                }
            },
			new LabSubSection
            {
                id = "UI_Event_Global_Conditions",
                properties = new List<Property>{
                    new TextProperty{ id = "id", isShow = false, isExport = false},
                },
            },
			new LabSubSection
            {
                id = "UI_Event_Local_Conditions",
                properties = new List<Property>{
                    new TextProperty{ id = "id", isShow = false, isExport = false},
                },
            },
			new LabSubSection
            {
                id = "UI_Event_Outcomes",
                properties = new List<Property>{
                    new TextProperty{ id = "id", isShow = false , isExport = false},
                },
            },
			new LabSubSection
            {
                id = "UI_Event_Advanced_Title",
                properties = new List<Property>
				{
					new ToggleProperty{id="resetEventCounterWhenFired", defaultValue = true,textId="UI_Event_Reset_Event_Counter",helpId="Help_Event_Reset_Event_Counter"},
					new FloatProperty{id="recentEventCounter", defaultValue = 7,textId="UI_Event_Recent_Event_Counter",helpId="Help_Event_Recent_Event_Counter"},
                    new FloatProperty{id="timesEventCanTrigger",minimum=-1, defaultValue = 1,textId="UI_Event_Times_Event_Triggers", helpId="Help_Event_Times_Event_Triggers"},
                    new DiseaseListProperty{id = "appliedDiseaseTypes",defaultValues = newEvent.typeCondition.types.ToList(), textId="UI_Event_Plague_Trigger_Title", helpId="UI_Event_Plague_Trigger_Instructions_01"}
				}
            }
        });

        // Initialize properties
        var sectionCount = subSections.Count;
        // Every property goes through InitProperty here, so the FindProperty calls below are
        // answered from the cache.
        for (int i = 0; i < sectionCount; i++)
        {
            var section = subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                InitProperty(section.properties[j]);
            }
        }

        // Find and cache common properties for easier access
        title = FindProperty<TextProperty>("title");
        title.onChanged += Title_onChanged;

        advancedEditing = FindProperty<ToggleProperty>("advancedEditing");
        advancedEditing.onChanged += AdvancedEditing_onChanged;

        availableDiseases = FindProperty<DiseaseListProperty>("appliedDiseaseTypes");
        availableDiseases.onChanged += AvailableDiseases_onChanged;

        resetEventCounterWhenFired = FindProperty<ToggleProperty>("resetEventCounterWhenFired");
        resetEventCounterWhenFired.onChanged += ResetEventCounterWhenFired_onChanged;

        recentEventCounter = FindProperty<FloatProperty>("recentEventCounter");
        recentEventCounter.onChanged += RecentEventCounter_onChanged;

        timesEventCanTrigger = FindProperty<FloatProperty>("timesEventCanTrigger");
        timesEventCanTrigger.onChanged += TimesEventCanTrigger_onChanged;

        SetEvent(newEvent);
    }

    private void SetAdvancedMode()
    {
        this.advancedEditing.value = true;
    }

    private void SetSimpleMode()
    {
        this.advancedEditing.value = false;
    }

    /// <summary>
    /// Turning the toggle on also calls SetEnabled(false) on it. In both directions the value is
    /// copied into advancedEvent, which SetEvent reads when choosing the mode.
    /// </summary>
    private void AdvancedEditing_onChanged(Property obj)

    {
		if ((obj as ToggleProperty).value)
		{
			(obj as ToggleProperty).SetEnabled(false);
		}

        this.customEvent.advancedEvent = (obj as ToggleProperty).value;
    }

    /// <summary>
    /// A tree that is not Simple switches the toggle on, and a Simple tree switches it off.
    /// </summary>
    public void RefreshAdvancedToggle()
    {
        this.advancedEditing.SetValue(!TreeFromXML(customEvent).Simple);
    }

    private void Title_onChanged(Property obj)
    {
        this.customEvent.name = obj.GetValue();
    }

    private void AvailableDiseases_onChanged(Property obj)
    {
        // The list is turned into a new set instead of editing the old one, so repeated entries
        // collapse; a list [A, A, B] becomes {A, B}.
        this.customEvent.typeCondition.types = new HashSet<Disease.EDiseaseType>((obj as DiseaseListProperty).values);
    }

    private void ResetEventCounterWhenFired_onChanged(Property obj)
    {
        this.customEvent.resetRecentEventCounter = (obj as ToggleProperty).value;
    }

    private void RecentEventCounter_onChanged(Property obj)
    {
        // Mathf.RoundToInt sends halves to the even integer, so 6.5 is stored as 6 and 7.5 as 8.
        this.customEvent.recentEventCounter = Mathf.RoundToInt((obj as FloatProperty).value);
    }

    private void TimesEventCanTrigger_onChanged(Property obj)
    {
        // Rounds the same way as the counter; the property's minimum of -1 passes through
        // unchanged.
        this.customEvent.limit = Mathf.RoundToInt((obj as FloatProperty).value);
    }

    public void SetEvent(GameEvent customEvent)
    {
        // customEvent is assigned before the property calls below because the handlers attached in
        // the constructor write into customEvent. If those calls raise onChanged, the values land
        // in the event being loaded.
        this.customEvent = customEvent;
        this.title.ImportValue(customEvent.name);
        this.resetEventCounterWhenFired.SetValue(customEvent.resetRecentEventCounter);
        this.recentEventCounter.SetValue(customEvent.recentEventCounter);
        this.timesEventCanTrigger.SetValue(customEvent.limit);
        this.availableDiseases.SetValue(new List<Disease.EDiseaseType>(customEvent.typeCondition.types));

        EventNode tree = TreeFromXML(customEvent);
        bool advancedTypes = false;
        // Advanced mode is chosen when the event is flagged advanced or its condition and outcome
        // tree is not Simple; otherwise simple mode is chosen.
        if (customEvent.advancedEvent || advancedTypes || !tree.Simple)
        {
            SetAdvancedMode();
        }
        else
        {
            SetSimpleMode();
        }
    }

    /// <summary>
    /// Reads only the given event. The root gets three children in a fixed order, global
    /// conditions, local conditions and outcomes, labelled to match. Clone hands this tree to
    /// XMLFromTree to copy them into another event.
    /// </summary>
    public static EventNode TreeFromXML(GameEvent event_)
    {
        EventNode proot = new EventNode("class", "event", null, null);
        EventNode pglobal = ConditionPanel.TreeFromXMLGlobal(event_.diseaseCondition);
        EventNode plocal = ConditionPanel.TreeFromXMLLocal(event_.localCondition);
        EventNode poutcomes = OutcomePanel.TreeFromXML(event_.eventOutcomes);

        pglobal.Label = "global";
        plocal.Label = "local";
        poutcomes.Label = "outcomes";

        proot.Children.Add(pglobal);
        proot.Children.Add(plocal);
        proot.Children.Add(poutcomes);

        return proot;
    }

    /// <summary>
    /// Storing with the indexer means a repeated id overwrites the earlier entry instead of
    /// throwing.
    /// </summary>
    protected void InitProperty(Property prop)
    {
        prop.Init();
        prop.scenario = this.scenario;
        propertyCache[prop.id] = prop;
    }

    /// <summary>
    /// Finds an existing property by its id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Property FindPropertyById(string id)
    {
        Property prop;
        if (propertyCache.TryGetValue(id, out prop))
        {
            return prop;
        }
        // On a cache miss every section is scanned in order, and the first match is cached. Add
        // cannot meet an existing key here, because the id just missed the cache. The method
        // returns null when no property has the id.
        var sectionCount = subSections.Count;
        for (int i = 0; i < sectionCount; i++)
        {
            var section = subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                var property = section.properties[j];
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
    /// Finds an existing property by its id and cast it into specific type.
    /// </summary>
    /// <param name="id"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T FindProperty<T>(string id) where T : Property
    {
        Property prop;
        if (propertyCache.TryGetValue(id, out prop))
        {
            // A cached property of another type makes this cast throw InvalidCastException. A
            // missing id returns null, since default(T) of a class type is null.
            return (T)prop;
        }
        var sectionCount = subSections.Count;
        for (int i = 0; i < sectionCount; i++)
        {
            var section = subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                var property = section.properties[j];
                if (property.id == id)
                {
                    propertyCache.Add(id, property);
                    return (T)property;
                }
            }
        }
        return default(T);
    }

    public void Export()
    {
        // Only these three values are copied here. Name, disease types and advancedEvent are
        // already written into the event by their change handlers.
        this.customEvent.resetRecentEventCounter = this.resetEventCounterWhenFired.value;
        this.customEvent.recentEventCounter = Mathf.RoundToInt(this.recentEventCounter.value);
        this.customEvent.limit = Mathf.RoundToInt(this.timesEventCanTrigger.value);
    }

    /// <summary>
    /// Creates a new event with default values, then copies every property value from this one by
    /// id and the conditions and outcomes; the copy's title and name get " Copy".
    /// </summary>
    public CustomEventData Clone()
    {
        // The copy starts with default values and a new random name. The loop then overwrites each
        // of its properties with this event's export value, found by id. Because the cache maps
        // "id" to a single property, all three hidden "id" properties of the copy take that one's
        // value.
        var newEvent = new CustomEventData(scenario);

  		var sectionCount = newEvent.subSections.Count;
        for (int i = 0; i < sectionCount; i++)
        {
            var section = newEvent.subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                var property = section.properties[j];
                var existProp = FindPropertyById(property.id);
                property.SetValue(existProp.GetExportValue(true));
            }
        }
        // Appends " Copy" to the copied title, so "Outbreak" becomes "Outbreak Copy".
        newEvent.title.SetValue(newEvent.title.value + " Copy");
        // Conditions and outcomes are not held in properties, so this event's tree is rebuilt and
        // written into the copy's GameEvent.
        UIScenarioEditor_EventCore_Window.XMLFromTree(newEvent.customEvent, TreeFromXML(this.customEvent));

        return newEvent;
    }
}
