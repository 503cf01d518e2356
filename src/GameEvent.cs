using System.Xml.Serialization;

/// <summary>
/// One event as stored in events.txt: when it may fire (counters, disease types, conditions) and
/// its outcomes. Absent condition elements stay null; an empty Outcomes element gives an empty
/// array.
/// </summary>
public class GameEvent
{
	/// <summary>
	/// Which set of events a file holds; the editor loads its events as STANDARD.
	/// </summary>
	public enum EEventDiseaseType
	{
		STANDARD
	}

	/// <summary>
	/// Unique among the events; event conditions refer to an event by this name.
	/// </summary>
	[XmlAttribute("Name")]
	public string name { get; set; }

	/// <summary>
	/// How many times the event can fire for one disease; -1 is no limit.
	/// </summary>
	[XmlAttribute("Limit")]
	public int limit { get; set; }

	/// <summary>
	/// Turns that must pass since the disease's last event before this one can fire.
	/// </summary>
	[XmlAttribute("RecentEventCounter")]
	public int recentEventCounter { get; set; }

	/// <summary>
	/// Whether firing restarts the disease's count of turns since its last event.
	/// </summary>
	[XmlAttribute("ResetRecentEventCounter")]
	public bool resetRecentEventCounter { get; set; } = true;

	/// <summary>
	/// Set when the event was made in advanced editing mode.
	/// </summary>
	[XmlAttribute("Advanced")]
	public bool advancedEvent { get; set; }

	[XmlElement("TypeCondition")]
	public TypeCondition typeCondition { get; set; }

	[XmlElement("DiseaseCondition")]
	public DiseaseCondition diseaseCondition { get; set; }

	[XmlElement("CountryCondition")]
	public CountryCondition countryCondition { get; set; }

	[XmlElement("LocalCondition")]
	public LocalCondition localCondition { get; set; }

	[XmlArray("Outcomes")]
	[XmlArrayItem("Outcome")]
	public EventOutcome[] eventOutcomes { get; set; }
}
