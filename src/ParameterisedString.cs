/*
 * Text with an ordered list of parameters, where the text is read as element content.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class ParameterisedString
{
    /// <summary>
    /// Leaves parameters null, while the other constructors create the list.
    /// </summary>
    public ParameterisedString()
    {

    }
    public ParameterisedString(string text)
    {
        this.text = text;
        this.parameters = new List<StringParameter>();
    }

    /// <summary>
    /// Wraps each string as the field of a new StringParameter.
    /// </summary>
    public ParameterisedString(string text, params string[] parameters)
        : this(text)
    {
        foreach (string param in parameters)
        {
            this.parameters.Add(new StringParameter(param));
        }
    }

    public ParameterisedString(string text, params StringParameter[] parameters)
        : this(text)
    {
        this.parameters.AddRange(parameters);
    }

    [XmlTextAttribute]
    public string text;

    [XmlElement("Parameter")]
    public List<StringParameter> parameters;

    /// <summary>
    /// Public field without an attribute, so it is written as a child element. It defaults to true.
    /// </summary>
    public bool useLocalisation = true;

    [XmlAttribute("OnlyIfNotNoticed")]
    public bool onlyIfNotNoticed = false;
}
