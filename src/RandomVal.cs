using System.Xml.Serialization;

/// <summary>
/// IsFloat is false when absent; Min and Max are read as floats either way.
/// </summary>
public class RandomVal : BaseArgument {
    [XmlAttribute("IsFloat")]
    public bool isFloat { get; set; }

    [XmlAttribute("Min")]
    public float min { get; set; }

    [XmlAttribute("Max")]
    public float max { get; set; }
}
