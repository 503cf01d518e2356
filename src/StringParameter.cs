/*
 * One parameter of a parameterised string: a field name, a literal and a reference.
 */
using System.Xml.Serialization;

public class StringParameter
{
    public StringParameter() {
        
    }

    /// <summary>
    /// A call with no arguments binds to the parameterless constructor instead.
    /// </summary>
    public StringParameter(string str = null, string literal = null) {      
        this.field = str;
        this.literal = literal;
    }

    [XmlAttribute("Field")]
    public string field;

    public string literal;

    [XmlAttribute("Reference")]
    public string reference;
}
