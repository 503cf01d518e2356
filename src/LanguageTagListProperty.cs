/*
 * Holds a list of language tag strings that round-trips through comma-separated text unchanged.
 * ImportValue rebuilds the list without notifying, and the SetValue overloads call OnUpdated. Init
 * leaves values as it is, and there is no default list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LanguageTagListProperty : Property
{
    public List<string> values = new List<string>();

    public LanguageTagListProperty() { }

    public override void Init()
    {
        type = Type.LanguageTagList;
    }

    public override void ImportValue(string val)
    {
        values.Clear();
        // Text of length 0 or 1 counts as empty, so a single-character tag is never imported.
        if (val.Length <= 1) { return; }

        string[] valueStrings = val.Split(',');
        foreach (string s in valueStrings)
        {
            // Keeps empty pieces as they are, so "a,,b" gives three entries, one of them empty.
            values.Add(s);
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    public void SetValue(List<string> val)
    {
        // Stores the caller's list reference without copying it.
        values = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return string.Join(",", values.ToArray());
    }

    protected override string GenerateExportValue(bool isSave = true)
    {
        string exportedValue = string.Empty;
        foreach (string s in values)
        {
            if (exportedValue.Length > 0) { exportedValue += ","; }
            exportedValue += s;
        }
        return exportedValue;
    }

    public override global::Property Clone()
    {
        LanguageTagListProperty p = new LanguageTagListProperty { values = new List<string>(values) };
        PopulateClone(p);
        return p;
    }
}
