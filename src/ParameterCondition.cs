/*
 * Describes one condition test read from XML. It holds a target and field name, a comparison
 * against a value, optional map and sum operations, typed arguments, and nested child conditions
 * joined by a combination operator. The arguments array holds the mixed argument kinds, and each
 * typed property below searches it for the first argument of its kind. The event and tech setters
 * replace or append one in place. ToXMLString serializes the whole condition, children included,
 * back to XML text.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Text;
using System.IO;

public class ParameterCondition {
    
    /// <summary>
    /// Each listed type becomes its own element name, so one XML list can mix LiteralVal, FieldVal,
    /// RandomVal, EventVal and TechVal children in document order.
    /// </summary>
    [XmlElement(typeof(BaseArgument))]
    [XmlElement(typeof(LiteralVal))]
    [XmlElement(typeof(FieldVal))]
    [XmlElement(typeof(RandomVal))]
    [XmlElement(typeof(EventVal))]
    [XmlElement(typeof(TechVal))]
    public BaseArgument[] arguments;

    public enum EComparison {
        NONE,
        EQUALS,
        LESS_THAN,
        GREATER_THAN,
		LESS_THAN_OR_EQUAL,
		GREATER_THAN_OR_EQUAL,
		NOT_EQUAL,
    }

    /// <summary>
    /// Mixes logical, arithmetic, comparison and min/max operators. NONE is 0, which is the value
    /// when no CombineOp attribute is given.
    /// </summary>
    public enum ECombinationOp {
        NONE,
        AND,
        OR,
        NOT,
        PLUS,
        MINUS,
        MULTIPLY,
        DIVIDE,
        LESS_THAN,
        GREATER_THAN,
		LESS_THAN_OR_EQUAL,
		GREATER_THAN_OR_EQUAL,
		NOT_EQUAL,
		EQUALS,
		MIN,
		MAX,
    }

    /// <summary>
    /// Returns the first RandomVal in arguments, or null when there is none or arguments is null.
    /// Any later RandomVal entries are never returned.
    /// </summary>
    [XmlIgnore]
    public RandomVal random {
        get {
            if(arguments == null) {
                return null;
            }

            var argument = arguments.Where(a => a is RandomVal).FirstOrDefault();
            if (argument != null) {
                return argument as RandomVal;
            }

            return null;
        }
    }

    [XmlIgnore]
    public FieldVal field {
        get {
            if(arguments == null) {
                return null;
            }

            var argument = arguments.Where(a => a is FieldVal).FirstOrDefault();
            if(argument != null) {
                return argument as FieldVal;
            }
            return null;
        }
    }

    /// <summary>
    /// Same first-match lookup as random and field, written as a loop.
    /// </summary>
    [XmlIgnore]
    public LiteralVal literal {
        get {
            if(arguments == null) {
                return null;
            }
            for (int i = 0; i < arguments.Length; i++) {
                if (arguments[i] is LiteralVal) {
                    return arguments[i] as LiteralVal;
                }
            }
            return null;
        }
    }

    [XmlIgnore]
    public EventVal eventTrigger {
        get {
            if (arguments == null) {
                return null;
            }

            for (int i = 0; i < arguments.Length; i++) {
                if (arguments[i] is EventVal) {
                    return arguments[i] as EventVal;
                }
            }
            return null;
        }
        // Replaces the first EventVal in place. When there is none, it copies the array into a
        // list, appends value and stores a new array one entry longer. A null value is stored like
        // any other entry.
        set {
            if(arguments != null) {
                for (int i = 0; i < arguments.Length; i++) {
                    if (arguments[i] is EventVal) {
                        arguments[i] = value;
                        return;
                    }
                }            
            }

            List<BaseArgument> newArguments;
            if (arguments == null) {
                newArguments = new List<BaseArgument>();
            } else {
                newArguments = new List<BaseArgument>(arguments);
            }
            newArguments.Add(value);
            arguments = newArguments.ToArray();
        }
    }

    [XmlIgnore]
    public TechVal techTrigger {
        get {
            if (arguments == null) {
                return null;
            }

            for (int i = 0; i < arguments.Length; i++) {
                if (arguments[i] is TechVal) {
                    return arguments[i] as TechVal;
                }
            }
            return null;
        }
        // Same replace-or-append rule as eventTrigger, applied to TechVal.
        set {
            if (arguments != null) {
                for (int i = 0; i < arguments.Length; i++) {
                    if (arguments[i] is TechVal) {
                        arguments[i] = value;
                        return;
                    }
                }
            }

            List<BaseArgument> newArguments;
            if (arguments == null) {
                newArguments = new List<BaseArgument>();
            } else {
                newArguments = new List<BaseArgument>(arguments);
            }
            newArguments.Add(value);
            arguments = newArguments.ToArray();
        }
    }

    [XmlAttribute("Target")]
    public EReflectionTarget target { get; set; }

    /// <summary>
    /// These three members are not serialized and are null after deserialization.
    /// </summary>
    [XmlIgnore]
    public FieldInfo fieldInfo;
    [XmlIgnore]
    public PropertyInfo propInfo;
    [XmlIgnore]
    public IComparable targetOb;

    [XmlAttribute("Field")]
    public string fieldName { get; set; }

    [XmlAttribute("Comp")]
    public EComparison comparison { get; set; }

    [XmlAttribute("CombineOp")]
    public ECombinationOp combinationOperation { get; set; }

    [XmlAttribute("MapOp")]
    public EMapOp mapOperation { get; set; }

	[XmlAttribute("SumOp")]
	public EMapOp sumOperation { get; set; }

	[XmlAttribute("MapReference")]
    public string mapReference { get; set; }

    [XmlAttribute("Val")]
    public string val { get; set; }

    /// <summary>
    /// Child conditions appear as repeated Cond elements directly inside this one.
    /// </summary>
    [XmlElement("Cond", typeof(ParameterCondition))]
    public ParameterCondition[] parameterConditions { get; set; }

    /// <summary>
    /// Creates a new serializer on each call and returns the written bytes decoded as ASCII.
    /// </summary>
    public string ToXMLString() {
        using (MemoryStream memoryStream = new MemoryStream()) {
            XmlSerializer serializer = new XmlSerializer(typeof(ParameterCondition));
            serializer.Serialize(memoryStream, this);
            memoryStream.Position = 0;
            return Encoding.ASCII.GetString(memoryStream.ToArray());
        }
    }
}
