/*
 * Argument holding a literal value as text, plus its data type name.
 */
using System.Xml.Serialization;

public class LiteralVal : BaseArgument {
    [XmlAttribute("DataType")]
    public string dataType { get; set; }

    [XmlAttribute("Val")]
    public string val { get; set; }
}
