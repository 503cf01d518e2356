/*
 * Disease-level effects: parameter effects, flags for evolving or de-evolving a random tech, the
 * candidate tech list and a function name, all read from XML.
 */
using System.Xml.Serialization;

public class DiseaseEffect {
    [XmlArray("Effects")]
    [XmlArrayItem("Effect")]
    public ParameterEffect[] parameterEffects { get; set; }


    [XmlElement("EvolveRandomTech")]
    public bool evolveRandomTech { get; set; }

    [XmlElement("DeEvolveRandomTech")]
    public bool deEvolveRandomTech { get; set; }

    [XmlElement("RandomTech")]
    public string[] randomTech { get; set; }
    
    [XmlElement("Function")]
    public string function { get; set; }
}
