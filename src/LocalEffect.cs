/*
 * Holds the parameter effects to apply locally, read from Effects/Effect elements.
 */
using System.Xml.Serialization;

public class LocalEffect {
	[XmlArray("Effects")]
	[XmlArrayItem("Effect")]
	public ParameterEffect[] parameterEffects { get; set; }
}
