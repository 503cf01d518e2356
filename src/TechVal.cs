/*
 * Argument naming a tech by id, with a triggered flag.
 */
using System.Xml.Serialization;

public class TechVal : BaseArgument {
    [XmlAttribute("isTriggered")]
    public bool triggered { get; set; }

    [XmlAttribute("tech")]
    public string techID { get; set; }
}
