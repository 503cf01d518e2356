/*
 * Argument naming an event by id, with a flag for whether it is triggered.
 */
using System.Xml.Serialization;

public class EventVal : BaseArgument {
    [XmlAttribute("isTriggered")]
    public bool triggered { get; set; }

    [XmlAttribute("event")]
    public string eventID { get; set; }
}
