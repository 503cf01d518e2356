/*
 * Set of disease types read from repeated Type elements. It starts empty, and a duplicate type is
 * kept only once.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class TypeCondition {
    [XmlElement("Type")]
    public HashSet<Disease.EDiseaseType> types = new HashSet<Disease.EDiseaseType>();
}
