/*
 * Holds the parameter conditions for a country, read from a Conditions list of Cond elements.
 */
using System.Xml.Serialization;

public class CountryCondition {
    [XmlArray("Conditions")]
    [XmlArrayItem("Cond")]
    public ParameterCondition[] parameterConditions { get; set; }
}
