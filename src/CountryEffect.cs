/*
 * Country-level effects: a list of parameter effects and an optional ape lab state change.
 */
using System.Xml.Serialization;

public class CountryEffect {
    [XmlArray("Effects")]
    [XmlArrayItem("Effect")]
    public ParameterEffect[] parameterEffects { get; set; }

    [XmlElement("ChangeApeLabState")]
    public EApeLabState? apeLabStatus { get; set; }
}
