/*
 * Holds a float value, with an optional customImport hook that rewrites raw text before it is
 * parsed on import. The value has a private setter, so outside code changes it only through Init,
 * ImportValue or SetValue. minimum, maximum and limit are kept and cloned, but the methods here
 * never check value against them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FloatProperty : Property
{
    public float value { get; private set; }
    public float defaultValue;
    public float minimum = 0f;
    public float maximum;
    public int limit = 0;

    public FloatProperty() { }

    public override void Init()
    {
        type = Type.Float;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        if (customImport != null)
        {
            // Parses the hook's output rather than the raw text, so the hook must return text that
            // float.Parse accepts.
            value = float.Parse(customImport(val));
        }
        else
        {
            value = float.Parse(val);
        }
    }

    public override void SetValue(string val)
    {
        // Sends the parsed number through the float overload, so OnUpdated fires once. Parsing
        // uses the current culture and throws on bad text.
        SetValue(float.Parse(val));
    }

    public void SetValue(float val)
    {
        value = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return value.ToString();
    }

    protected override string GenerateExportValue(bool isSave = true)
    {
        return value.ToString();
    }

    public override global::Property Clone()
    {
        FloatProperty p = new FloatProperty { value = value, minimum = minimum, maximum = maximum, limit = limit };
        PopulateClone(p);
        return p;
    }
}
