/*
 * Tracks which of nine built-in event categories a custom scenario keeps on. Init parses the
 * comma-separated id list stored in the scenario's "scen_default_events" property, then builds one
 * section with a toggle per category, defaulting to on when its id was listed. Each toggle change
 * adds or removes that id, and GetCurrentDefaultEvents joins the list back into the same
 * comma-separated form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class DefaultEventsData : Lab
{
    public List<string> allDefaultEvents;
    public List<string> allDefaultEventTextIds;
    public List<string> allDefaultEventHelpIds;
    public List<string> currentDefaultEvents;

    public DefaultEventsData()
    {
        // The three lists are matched by index: entry i of each gives the id, label text and help
        // text of one toggle. An addition must go into all three lists at the same position.
        this.allDefaultEvents = new List<string>{"general_narrative","news","tutorial","cure","nature","human","disease","transmission","symptom_combos"};
        this.allDefaultEventTextIds = new List<string>{"UI_Catagory_General_Narrative_Title","UI_Catagory_News_Title","UI_Catagory_Tutorial_Title","UI_Catagory_Cure_Title","UI_Catagory_Nature_Title","UI_Catagory_Human_Title","UI_Catagory_Disease_Title","UI_Catagory_Transmission_Title","UI_Catagory_Symptom_Combos_Title"};
        this.allDefaultEventHelpIds = new List<string>{"UI_Event_Category_General_Narrative_Desc","UI_Event_Category_News_Desc","UI_Event_Category_Tutorial_Desc","UI_Event_Category_Cure_Desc","UI_Event_Category_Nature_Desc","UI_Event_Category_Human_Desc","UI_Event_Category_Disease_Desc","UI_Event_Category_Transmission_Desc","UI_Event_Category_Symptom_Combos_Desc"};
    }

    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);

        this.type = Lab.Type.DefaultEvents;

        // This must run before the toggles are built, because IsDefaultEventOn reads
        // currentDefaultEvents for their defaults.
        this.PopulateDefaultEvents(scenario.scenarioData.FindProperty<TextProperty>("scen_default_events").value);

        this.subSections.AddRange(new List<LabSubSection>
        {
        	new LabSubSection
            {
                id = "UI_Default_Events_Title",
                properties = new List<Property>{},
            }
        });

        var eventCount = this.allDefaultEvents.Count;
        for (int i = 0; i < eventCount; i++)
        {
            this.subSections[0].properties.Add(new ToggleProperty { id = this.allDefaultEvents[i], defaultValue = this.IsDefaultEventOn(this.allDefaultEvents[i]), textId = this.allDefaultEventTextIds[i], helpId = this.allDefaultEventHelpIds[i] });
        }

        // Initialize properties
        var sectionCount = this.subSections.Count;
        for (int i = 0; i < sectionCount; i++)
        {
            var section = this.subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                InitProperty(section.properties[j]);
                // All toggles share one handler, which tells them apart by the toggle's id.
                section.properties[j].onChanged += DefaultEventsData_onChanged;
            }
        }
    }

    private void DefaultEventsData_onChanged(Property obj)
    {
        var toggle = (ToggleProperty)obj;
        this.ToggleDefaultEvent(toggle.id, toggle.value);
    }

    public bool IsDefaultEventOn(string id)
    {
        return this.currentDefaultEvents.Contains(id);
    }

    public void PopulateDefaultEvents(string ids)
    {
        // A trailing comma leaves one empty last entry, which is removed: "news,cure," gives
        // [news, cure], and "" gives an empty list. Only the last entry is checked, so
        // "news,,cure" keeps its empty middle entry.
        this.currentDefaultEvents = new List<string>(ids.Split(new char[] { ',' }));
        if (this.currentDefaultEvents[this.currentDefaultEvents.Count - 1].Length == 0)
        {
            this.currentDefaultEvents.RemoveAt(this.currentDefaultEvents.Count - 1);
        }
    }

    public void ToggleDefaultEvent(string id, bool isOn)
    {
        if (isOn)
        {
            // The Contains check keeps an id from being listed twice. Remove drops only the first
            // match and does nothing when the id is absent.
            if (!this.currentDefaultEvents.Contains(id))
            {
                this.currentDefaultEvents.Add(id);
            }
        }
        else
        {
            this.currentDefaultEvents.Remove(id);
        }
    }

    public string GetCurrentDefaultEvents()
    {
        string text = string.Empty;
        int count = this.currentDefaultEvents.Count;
        for (int i = 0; i < this.currentDefaultEvents.Count; i++)
        {
            // A comma goes before each entry once text is non-empty, so [news, cure] gives
            // "news,cure".
            if (text.Length > 0)
            {
                text += ",";
            }
            text += this.currentDefaultEvents[i];
        }
        return text;
    }

    public override void Import(string filePath)
    {
    }

    public override void Export(StreamWriter sw)
    {
    }

    public void CustomExport(string fullPath)
    {
    }

    public DefaultEventsData Clone(CustomScenario newScenario)
    {
        var lab = new DefaultEventsData();
        // Init builds the starting list from newScenario's stored setting. The loop then
        // overwrites each toggle with this instance's value, matched by id.
        lab.Init(newScenario);
        var sectionCount = lab.subSections.Count;
        for (int i = 0; i < sectionCount; i++)
        {
            var section = lab.subSections[i];
      		var propertyCount = section.properties.Count;
            for (int j = 0; j < propertyCount; j++)
            {
                var property = section.properties[j];
                var existProp = FindPropertyById(property.id);
                property.ImportValue(existProp.GetExportValue(true));
            }
        }
        return lab;
    }
}
