/*
 * Describes one change to a field or property. It holds the operator and a value given literally,
 * by a random range or by another field. It also holds an optional map operation and population
 * groups, plus nested parameter conditions and child effects, which make it recursive.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

public class ParameterEffect {
    [XmlAttribute("Field")]
    public string fieldName { get; set; }

    [XmlAttribute("Op")]
    public EOperator op { get; set; }

    /// <summary>
    /// SET is 0, so an effect without an Op attribute sets the field.
    /// </summary>
    public enum EOperator
    {
        SET, PLUS, MINUS, TIMES, DIVIDED_BY
    }

    [XmlAttribute("MapOp")]
    public EMapOp mapOperation { get; set; }

    [XmlAttribute("Val")]
    public string val { get; set; }


    [XmlElement("Random", typeof(RandomVal))]
    public RandomVal random;


    [XmlElement("FieldVal", typeof(FieldVal))]
    public FieldVal field;


    [XmlAttribute("MapReference")]
    public string mapReference { get; set; }


    [XmlAttribute("Target")]
    public EReflectionTarget target { get; set; }

    [XmlIgnore]
    public Country.EPopulationType? popFrom { get; set; }

    [XmlIgnore]
    public Country.EPopulationType? popTo { get; set; }

    /// <summary>
    /// XmlSerializer cannot write a nullable attribute, so these carry popFrom and popTo and are
    /// written only when set.
    /// </summary>
    [XmlAttribute("PopulationFrom")]
    public Country.EPopulationType popFromXml { get { return popFrom.Value; } set { popFrom = value; } }
    /// <summary>
    /// XmlSerializer finds these methods by the name ShouldSerialize plus the property name, so
    /// renaming popFromXml or popToXml requires renaming them too. The getters throw if read while
    /// the nullable is empty.
    /// </summary>
    public bool ShouldSerializepopFromXml() { return popFrom.HasValue; }

    [XmlAttribute("PopulationTo")]
    public Country.EPopulationType popToXml { get { return popTo.Value; } set { popTo = value; } }
    public bool ShouldSerializepopToXml() { return popTo.HasValue; }


    [XmlElement("Parameter", typeof(ParameterCondition))]
    public ParameterCondition[] parameters { get; set; }

    [XmlElement("Effect", typeof(ParameterEffect))]
    public ParameterEffect[] effects { get; set; }

    [NonSerialized]
    public FieldInfo fieldInfo;
    [NonSerialized]
    public PropertyInfo propInfo;
}
