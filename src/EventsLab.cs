/*
 * Holds a scenario's custom events, its default-event settings and the news images that event
 * outcomes point to. Import parses event XML through a GameEventManager, wraps each GameEvent in a
 * CustomEventData and loads any image file an outcome names from the scenario's storage folder.
 * Export writes those images back out and serialises all events into one XML string, removing
 * attributes and elements that hold NONE, SELF, false or zero values. Between the two, events are
 * added, cloned and removed through the list methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class EventsLab : Lab
{
    private GameEventManager eventManager;
    public DefaultEventsData defaultEventsData{ get; private set; }
    public List<CustomEventData> events = new List<CustomEventData>();

	/// <summary>
	/// All known newspaper textures. Shared amongst events since the game doesn't really provide ways to name textures.
	/// </summary>
	private Dictionary<string,Texture2D> newsTextures = new Dictionary<string, Texture2D>();

    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);

        this.eventManager = new GameEventManager();

        this.defaultEventsData = new DefaultEventsData();
        this.defaultEventsData.Init(scenario);

        this.type = Lab.Type.EventsLab;
    }

    public CustomEventData AddNewEvent()
    {
		var data = new CustomEventData(this.scenario);
        this.events.Add(data);
        return data;
    }

    public CustomEventData DuplicateEvent(CustomEventData existingEvent)
    {
        var newdata = existingEvent.Clone();
        this.events.Add(newdata);
        return newdata;
    }

    public void DeleteEvent(CustomEventData doomedEvent)
    {
        this.events.Remove(doomedEvent);
    }

    public CustomEventData FindEventById(string id)
    {
        // The scan runs from the end, so when two events share a name, the one added last is
        // returned. Matching is on the event name.
        for (int i = this.events.Count; i-->0;)
        {
            if (this.events[i].customEvent.name == id)
            {
                return this.events[i];
            }
        }
        return null;
    }

    public void DeleteAllEvents()
    {
        this.events.Clear();
    }

	/// <summary>
	/// Adds a news texture to the lab to be saved out in export.
	/// </summary>
	/// <param name="newsTexture">Details (or reference) to the texture object to be added.</param>
	/// <param name="name">Name of the texture to export (eg: "bioterror_outbreak.jpg")</param>
    public void AddNewsTexture(Texture2D newsTexture, string name)
    {
        Debug.Log("---newsTexture:" + newsTexture + ", name:" + name);
		// Assigning through the indexer replaces any texture already stored under that name.
		newsTextures[name] = newsTexture;
    }

    public override void Import(string content)
    {
        this.eventManager.LoadEvents(content, GameEvent.EEventDiseaseType.STANDARD, false, null);
        // The list is cleared after LoadEvents, so the loaded events replace what the editor held
        // rather than merging with it.
        this.events.Clear();
        int eventCount = this.eventManager.events.Count;
        for (int i = 0; i < eventCount; i++)
        {
            GameEvent gameEvent = this.eventManager.events[i];
            CustomEventData eventData = new CustomEventData(this.scenario);
            eventData.SetEvent(gameEvent);
            int outcomeCount = gameEvent.eventOutcomes.Length;
            for (int j = 0; j < outcomeCount; j++)
            {
                EventOutcome eventOutcome = gameEvent.eventOutcomes[j];
                // Only icons containing a "." are read as image files. Textures are keyed by icon
                // name, so outcomes sharing an icon load the file once, and an icon already
                // stored, for example through AddNewsTexture, is not reloaded.
                if (eventOutcome.popupIcon != null && eventOutcome.popupIcon.Contains(".") && !newsTextures.ContainsKey(eventOutcome.popupIcon))
				{
                    Texture2D texture2D = null;
					var storagePath = this.scenario.GetMyStoragePath();
					var path = storagePath + eventOutcome.popupIcon;

                    // The icon name is joined to the storage path as plain text, so a name such as
                    // "../x.png" would point outside the folder. IsWithinFolder rejects such a
                    // path before any file is read.
                    if (IsWithinFolder(storagePath, path) && File.Exists(path))
                    {
                        byte[] imageBytes = File.ReadAllBytes(path);
                        // The 2x2 size is only a starting size; LoadImage resizes the texture to
                        // the decoded image.
                        texture2D = new Texture2D(2, 2);
                        texture2D.LoadImage(imageBytes);
                        newsTextures.Add(eventOutcome.popupIcon, texture2D);
                    }
				}
            }
            this.events.Add(eventData);
        }
    }

    private static bool IsWithinFolder(string basePath, string path)
    {
        try
        {
            // An empty base resolves to the current directory plus a trailing separator. The check
            // passes only when the full path is longer than the full base and starts with it: with
            // base "/data/s/", "/data/s/a.jpg" passes, while "/data/s/../a.jpg" resolves to
            // "/data/a.jpg" and fails. Any exception during path resolution returns false.
            string fullBase = string.IsNullOrEmpty(basePath) ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar : Path.GetFullPath(basePath);
            string fullPath = Path.GetFullPath(path);
            return fullPath.Length > fullBase.Length && fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    public override void Export(StreamWriter main_sw)
    {
        List<GameEvent> gameEvents = new List<GameEvent>();
        int count = this.events.Count;
        for (int i = 0; i < count; i++)
        {
            GameEvent customEvent = this.events[i].customEvent;

            int outcomeCount = customEvent.eventOutcomes.Length;
            for (int j = 0; j < outcomeCount; j++)
            {
                EventOutcome eventOutcome = customEvent.eventOutcomes[j];

                if (eventOutcome != null && eventOutcome.popupIcon != null)
                {
                    Texture2D texture2D = null;
                    if (eventOutcome.popupIcon != null)
                    {
						// Only icons with a stored texture are written out; others still appear in
						// the XML, but no image is exported for them.
						if (newsTextures.TryGetValue(eventOutcome.popupIcon, out texture2D))
						{
	                        IconProperty.ExportNewsPopupImages(this.scenario, texture2D, eventOutcome.popupIcon);
						}
                    }
                }
            }
            gameEvents.Add(customEvent);
        }
        AllEvents allEvents = new AllEvents();
        allEvents.gameEvents = gameEvents.ToArray();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        // Newlines are written as "\n", and no XML declaration is emitted.
        settings.NewLineHandling = NewLineHandling.Replace;
        settings.NewLineChars = "\n";
        settings.Encoding = System.Text.Encoding.UTF32;
        settings.OmitXmlDeclaration = true;

        var serial = new XmlSerializer(typeof(AllEvents));

        var sw = new System.IO.StringWriter();
        var writer = XmlWriter.Create(sw, settings);
        serial.Serialize(writer, allEvents);

        string xmlString = sw.ToString();
        // These replacements strip attributes and elements holding NONE, SELF, false or zero
        // values from the serialised text.
        xmlString = xmlString.Replace(" CombineOp=\"NONE\"", string.Empty);
        xmlString = xmlString.Replace(" Comp=\"NONE\"", string.Empty);
        xmlString = xmlString.Replace(" Op=\"NONE\"", string.Empty);
        xmlString = xmlString.Replace(" Target=\"SELF\"", string.Empty);
        // Chance="1" is removed only when LogicalOp="ALWAYS" follows it directly.
        xmlString = xmlString.Replace("Chance=\"1\" LogicalOp=\"ALWAYS\"", "LogicalOp=\"ALWAYS\"");
        xmlString = xmlString.Replace("<AnyTechResearched>false</AnyTechResearched>", string.Empty);
        xmlString = xmlString.Replace("<AnyEventFired>false</AnyEventFired>", string.Empty);
        xmlString = xmlString.Replace(" RandomChance=\"0\" RandomRoll=\"0\"", string.Empty);

        main_sw.Write(xmlString);
    }
}
