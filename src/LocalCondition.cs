/*
 * Local conditions: a list of parameter conditions plus random chance and roll attributes, each
 * defaulting to 0.
 */
using System.Xml.Serialization;

public class LocalCondition {
	[XmlArray("Conditions")]
	[XmlArrayItem("Cond")]
	public ParameterCondition[] parameterConditions { get; set; }


	[XmlAttribute("RandomChance")]
	public int randomChance;

	[XmlAttribute("RandomRoll")]
	public int randomRoll;
}
