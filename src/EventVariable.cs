using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Definition of a variable which may be conditioned or modified by a triggered event.<br/>
/// Contains enough information to collate variables into a structure, read their values even from foreign object types, and get/set their values.
/// </summary>
public class EventVariable
{
    // "factory" for building a dictionary of dictionaries describing variables that must be converted when output to pc
    private static Dictionary<string, Dictionary<string, string>> pcVariableConversion = new Dictionary<string, Dictionary<string, string>> { { "Country", new Dictionary<string, string> { { "name", "id" } } } };

    // Weak point alert!
    // This is the only point data is constrained
    //
    // Disease is an older type and uses legacy names
    //
    private static Dictionary<string, Disease.EDiseaseType> diseaseFallback =
        new Dictionary<string, Disease.EDiseaseType> {
            { "zombie", Disease.EDiseaseType.NECROA },
            { "necroa", Disease.EDiseaseType.NECROA },
            { "simian", Disease.EDiseaseType.SIMIAN_FLU },
            { "ape", Disease.EDiseaseType.SIMIAN_FLU },
            { "vampire", Disease.EDiseaseType.VAMPIRE }
        };

    /// <summary> Holds a mapping between file description strings and type pointers (eg: "world" -> typeof(World)) </summary>
    private static Dictionary<string, Type> classes = new Dictionary<string, Type>(){
		{"world",typeof(World)},{"World",typeof(World)},
		{"country",typeof(Country)},{"Country",typeof(Country)},
	};

    /// <summary> Holds a mapping between a class and its backup which will contain variables if its parent does not. </summary>
    private static Dictionary<Type, Type> classBackups = new Dictionary<Type, Type>(){
		{typeof(World),typeof(Disease)},
		{typeof(Country),typeof(LocalDisease)},
	};

    /// <summary>Cached reference to the class's property matching this descriptor.</summary>
    private PropertyInfo prop;

    /// <summary>Cached reference to the class's field matching this descriptor.</summary>
    private FieldInfo field;

    /// <summary>Cached reference to the class that actually declares this variable.</summary>
    private Type declaringClass;

    /// <summary>Marker to track if the class currently being examined contains this variable.</summary>
    public bool isProperty = true;

    /// <summary>Marker to track if the class currently being examined contains this variable.</summary>
    public bool isField = true;

    /// <summary>Unique Identifier.  Duplicates may cause unexpected behavior, and must be taken care of.</summary>
    public string id;

    /// <summary>If not empty, this field denotes a property or field to modify rather than just utilize.</summary>
    public string variable;

    /// <summary>Used by the pc to map a variable name to its iOS counterpart if they differ.</summary>
    public string iosMap;

    /// <summary>Pattern describing the include-ability of a variable.  For example, the number '1' means the variable can always be included in event descriptions.</summary>
    public int include;

    /// <summary>How the variable may appear and provide input options in the ui.</summary>
    public string appearance;

    /// <summary>What class contains this variable.</summary>
    public string file;

    /// <summary>If applicable, a listing of diseases this variable is usable by.</summary>
    public string diseaseType;

    /// <summary>Which operations are permitted when this variable is a condition.</summary>
    public int condition;

    /// <summary>(unused)</summary>
    public int outcome;

    /// <summary>Pattern describing the write-ability of a variable.  For example, the number '2' means a variable can have a single use multiplier.</summary>
    public int expression;

    /// <summary>
    /// For appearances where selecting from a list of items is necessary, this member will describe the name of the selection object type.<br/>
    /// Example : ConditionOpDropdown, which populates all possible condition (and/or) permutations.
    /// </summary>
    public string conditionOperations;

    /// <summary>(unused)</summary>
    public string outcomeNoExpression;

    /// <summary>(unused)</summary>
    public string outcomeOperations;

    /// <summary>(unused)</summary>
    public string outcomeToggleDescription;

    /// <summary>(unused)</summary>
    public string outcomeListData;

    /// <summary>(unused)</summary>
    public string category;

    /// <summary>(unused)</summary>
    public string complexity;

    /// <summary>(unused)</summary>
    public string variableString;

    /// <summary>(unused)</summary>
    public string tooltip;

    /// <summary>(unused)</summary>
    internal string lastTranslation;

    /// <summary>
    /// True if conditions or expressions can use this variable, false otherwise.
    /// </summary>
    public bool Include
    {
        get
        {
            return include != 0;
        }
    }

    /// <summary>
    /// Cross file equivalent for this variable's name.
    /// </summary>
    private string pcID
    {
        get
        {
            // Falls back to the variable name itself when no conversion exists for this file and
            // variable.
            if (pcVariableConversion.ContainsKey(file) && pcVariableConversion[file].ContainsKey(variable))
            {
                return pcVariableConversion[file][variable];
            }
            return variable;
        }
    }

    /// <summary>
    /// Name of this variable, preceeded with a lower case letter with the first letter in upper case, in order to follow common coding conventions.
    /// </summary>
    public string CamelCaseID
    {
        get
        {
            return DataImporter.ConvertParameterName(pcID);
        }
    }

    /// <summary>
    /// List of disease types where this variable is usable in events.<br/>
    /// If this list is empty, then all disease types are assumed.
    /// </summary>
    public IEnumerable<Disease.EDiseaseType> DiseaseTypes
    {
        get
        {
            // Each comma-separated entry yields exactly one type; an unknown name with no fallback
            // becomes BACTERIA.
            List<Disease.EDiseaseType> types = new List<Disease.EDiseaseType>();

            // Split types, then parse each type
            foreach (string type in diseaseType.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Disease.EDiseaseType parsed = Disease.EDiseaseType.BACTERIA;

                // safer than parsing a nonexistent type!
                try
                {
                    // The name is upper-cased before parsing, so "necroa" and "NECROA" both match
                    // the enum member.
                    parsed = (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), type.ToUpper());
                }
                catch (System.ArgumentException)
                {
                    if (diseaseFallback.ContainsKey(type.ToLower()))
                    {
                        // may need more than a single point of conversion
                        // if so, not necessary to convert all names across the game
                        parsed = diseaseFallback[type.ToLower()];
                    }
                }

                types.Add(parsed);
            }

            return types;
        }
    }

    /// <summary>
    /// Lazy accessor which additionally checks to see if this variable is actually a property within the examined class.
    /// </summary>
    public PropertyInfo PropertyInfo
    {
        // The result is cached, and a failed lookup sets isProperty to false so the search and
        // warning happen only once.
        get
        {
            // already checked for a property, return what was once found.
            if (this.prop != null || !isProperty)
            {
                return this.prop;
            }

            string camel = this.CamelCaseID;

            // look for the property in the intended class
            this.prop = classes[this.file].GetProperty(camel);

            if (this.prop == null)
            {
                // look for the property in its fallback, if it exists
                this.prop = classBackups[classes[this.file]].GetProperty(camel);
            }

            // no property was found in either class or backup
            if (this.prop == null)
            {
                Debug.LogWarning(string.Format("NO PROPERTY FOUND FOR: {0} / {1} ({2})", this.file, this.id, camel));
                isProperty = false;
            }

            return this.prop;
        }
    }

    /// <summary>
    /// Lazy accessor which additionally checks to see if this variable is actually a field within the examined class.
    /// </summary>
    public FieldInfo FieldInfo
    {
        get
        {
            // already checked for a field, return what was once found.
            if (this.field != null || !isField)
            {
                return this.field;
            }

            string camel = this.CamelCaseID;

            // look for the field in the intended class
            this.field = classes[this.file].GetField(camel);

            if (this.field == null)
            {
                // look for the field in its fallback, if it exists
                this.field = classBackups[classes[this.file]].GetField(camel);
            }

            // no field was found in either class or backup
            if (this.field == null)
            {
                Debug.LogWarning(string.Format("NO FIELD FOUND FOR: {0} / {1} ({2})", this.file, this.id, camel));
                isField = false;
            }

            return this.field;
        }
    }

    /// <summary>
    /// Cross-reference of class file and actual class.
    ///
    /// Also checks whether this class is a backup for another class (for subclassing purposes).
    /// </summary>
    public Type DeclaringClass
    {
        // Fields are checked before properties and the main class before its backup; the first
        // match is cached.
        get
        {
            if (declaringClass != null)
            {
                return declaringClass;
            }

            string camel = this.CamelCaseID;

            // field check
            var temp = classes[this.file].GetField(camel);
            if (temp != null)
            {
                return declaringClass = classes[this.file];
            }

            temp = classBackups[classes[this.file]].GetField(camel);
            if (temp != null)
            {
                return declaringClass = classBackups[classes[this.file]];
            }

            // property check
            var temp2 = classes[this.file].GetProperty(camel);
            if (temp2 != null)
            {
                return declaringClass = classes[this.file];
            }

            temp2 = classBackups[classes[this.file]].GetProperty(camel);
            if (temp2 != null)
            {
                return declaringClass = classBackups[classes[this.file]];
            }

            // no declaration found (probably a coding error!)
            return null;
        }
    }

    /// <summary>
    /// Type of reflection target to utilize, assists GameStateReflect to retrieve references at the correct level.
    /// </summary>
    public EReflectionTarget ReflectionTarget
    {
        get
        {
            // Anything not declared on Disease or Country, including a null declaring class, is
            // treated as a local disease.
            Type declaringClass = DeclaringClass;

            if (declaringClass == typeof(Disease))
            {
                return EReflectionTarget.DISEASE;
            }

            if (declaringClass == typeof(Country))
            {
                return EReflectionTarget.COUNTRY;
            }

            return EReflectionTarget.LOCALDISEASE;
        }
    }

    /// <summary>
    /// The declared type of the variable - may differ from its disjoint counterpart in iOS or PC versions!
    /// </summary>
    public Type Type
    {
        get
        {
            // A property takes precedence over a field when both names exist.
            if (this.PropertyInfo != null)
            {
                return this.PropertyInfo.PropertyType;
            }

            if (this.FieldInfo != null)
            {
                return this.FieldInfo.FieldType;
            }

            Debug.LogError(string.Format("Couldn't get type for EventVariable '{0}'.", this.id));
            return null;
        }
    }

    /// <summary>
    /// Returns true if the variable is a numeric type.
    /// </summary>
    public bool NumberType
    {
        get
        {
            // A "bool" appearance counts as non-numeric even if the backing member is numeric.
            if (this.appearance == "bool")
            {
                return false;
            }

            Type varType = Type;

            // Only these six types count as numeric; Int16, Byte and Decimal return false.
            return varType == typeof(Int32) || varType == typeof(UInt32) ||
                varType == typeof(Int64) || varType == typeof(UInt64) ||
                varType == typeof(Single) || varType == typeof(Double);
        }
    }

    /// <summary> Verbalizes true and false conditions. The false one has a "!" in front of it, wherever each manifests. </summary>
    public string[] ToggleLabels
    {
        get
        {
            return this.outcomeToggleDescription.Split(',');
        }
    }
}
