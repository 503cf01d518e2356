/*
 * Criteria read from XML for a disease. They cover parameter conditions, lists of researched and
 * unresearched techs, a preemptive tech selection, lists of fired and unfired events, the any-tech
 * and any-event flags, and random chance and roll attributes.
 */
using System.Xml.Serialization;

public class DiseaseCondition {
    [XmlArray("Conditions")]
    [XmlArrayItem("Cond")]
    public ParameterCondition[] parameterConditions { get; set; }

    [XmlArray("TechNotResearched")]
    [XmlArrayItem("Tech")]
    public string[] techNotResearched { get; set; }

    [XmlArray("TechResearched")]
    [XmlArrayItem("Tech")]
    public string[] techResearched { get; set; }

    [XmlArray("SelectPreemptiveTech")]
    [XmlArrayItem("Tech")]
    public string[] preemptiveTech { get; set; }

    [XmlElement("AnyTechResearched")]
    public bool anyTechResearched;

	[XmlArray("EventsNotFired")]
	[XmlArrayItem("Event")]
	public string[] eventsNotFired { get; set; }
    
	[XmlArray("EventsFired")]
	[XmlArrayItem("Event")]
	public string[] eventsFired { get; set; }

	[XmlElement("AnyEventFired")]
	public bool anyEventFired;

	/// <summary>
	/// Both random attributes default to 0 when absent.
	/// </summary>
	[XmlAttribute("RandomChance")]
	public int randomChance;

	[XmlAttribute("RandomRoll")]
	public int randomRoll;
}
