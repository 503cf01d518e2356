/*
 * Stores a picked item as a plain string, with selectionType telling which kind of list it comes
 * from. Import, export and SetValue all pass the string through unchanged. GetValue can be
 * overridden by the customGetValue delegate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectionProperty : Property
{
    public enum SelectionType
    {
        Country,
        Disease,
        Tech,
        GovAction,
        Language,
    }

    public SelectionType selectionType;

    public string value { get; private set; }
    public string defaultValue;

    public bool canClear = true;

    public delegate string CustomGetValueFunc();
    public CustomGetValueFunc customGetValue;

    public SelectionProperty() { }

    public override void Init()
    {
        // Init empties the value instead of using defaultValue; only SetToDefault applies
        // defaultValue.
        value = string.Empty;
        type = Type.Selection;
    }

    public override void ImportValue(string val)
    {
        value = val;
    }

    public override void SetValue(string val)
    {
        value = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        // The delegate changes only what GetValue reports; export always writes the stored value.
        if (customGetValue != null) { return customGetValue(); }
        return value;
    }

    protected override string GenerateExportValue(bool isSave = true)
    {
        return value;
    }

    public override global::Property Clone()
    {
        SelectionProperty p = new SelectionProperty { value = value, selectionType = selectionType };
        PopulateClone(p);
        return p;
    }

    public override void SetToDefault()
    {
        // Resets the value without calling OnUpdated.
        value = defaultValue;
    }
}
