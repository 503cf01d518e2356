/*
 * Stores a boolean value, and toggleType chooses how it is written to and read from text.
 * displayType is a separate setting for on/off or yes/no presentation. ImportValue and export are
 * inverses for each toggleType, while GetValue always gives the C# "True" or "False" text.
 * ImportValue assigns without notifying, and both SetValue overloads call OnUpdated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ToggleProperty : Property
{
    public enum ToggleType
    {
        Default,                // outputs 0 or 1
        Negative,               // outputs 0 or -1
        Word,                   // outputs True or False
        OppositeWord,           // outputs False or True
    }

    public enum DisplayType
    {
        OnOff,
        YesNo,
    }

    public ToggleType toggleType;
    public DisplayType displayType;
    public bool value;
    public bool defaultValue;

    public ToggleProperty() { }

    public override void Init()
    {
        type = Type.Toggle;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        switch (toggleType)
        {
            case ToggleType.Default:
                // Only the exact text "1" means true; any other text, including "true", means
                // false.
                value = val == "1";
                break;
            case ToggleType.Negative:
                // "0" means true here, so any other text, such as the exported "-1", means false.
                value = val == "0";
                break;
            case ToggleType.Word:
                // The match is exact and case-sensitive, so "true" reads as false.
                value = val == "True";
                break;
            case ToggleType.OppositeWord:
                // Accepts both numeric and word forms, inverted. Any other text leaves value
                // unchanged instead of setting it to false.
                if (val == "1")         value = false;
                else if (val == "0")    value = true;
                else if (val == "True") value = false;
                else if (val == "False")value = true;
                break;
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    public void SetValue(bool val)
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
        switch (toggleType)
        {
            case ToggleType.Default:
                return value ? "1" : "0";
            case ToggleType.Negative:
                return value ? "0" : "-1";
            case ToggleType.Word:
                return value ? "True" : "False";
            case ToggleType.OppositeWord:
                return value ? "False" : "True";
        }
        // Reached only when toggleType holds a number outside the four named members. That case is
        // not Default, so it writes "0" for true and "-1" for false.
        return toggleType == ToggleType.Default ? (value ? "1" : "0") : (value ? "0" : "-1");
    }

    public override global::Property Clone()
    {
        ToggleProperty p = new ToggleProperty { value = value, toggleType = toggleType };
        PopulateClone(p);
        return p;
    }
}
