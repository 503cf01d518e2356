/*
 * Argument naming a field or property to read. It carries an operator, a literal value, optional
 * nested random and field values, a reflection target and a reference.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

public class FieldVal : BaseArgument {
    [XmlAttribute("Field")]
    public string fieldName { get; set; }

    [XmlAttribute("Op")]
    public ParameterEffect.EOperator op { get; set; }

    [XmlAttribute("Val")]
    public string val;

    /// <summary>
    /// Repeated Random elements appear directly under this element, with no wrapper.
    /// </summary>
    [XmlElement("Random", typeof(RandomVal))]
    public List<RandomVal> randoms;

    [XmlElement("FieldVal", typeof(FieldVal))]
    public List<FieldVal> fields;

    [XmlAttribute("Target")]
    public EReflectionTarget target { get; set; }

    [NonSerialized]
    public FieldInfo fieldInfo;

    [NonSerialized]
    public PropertyInfo propInfo;

    [XmlAttribute("Reference")]
    public string reference { get; set; }
}
