/*
 * Icon, title and text for the game-end message, where title and text are parameterised.
 */
using System.Xml.Serialization;

public class GameEndMessageSettings
{
    [XmlElement("Icon")]
    public string icon { get; set; }

    [XmlElement("Title")]
    public ParameterisedString title { get; set; }

    [XmlElement("Text")]
    public ParameterisedString text { get; set; }
}
