/*
 * Holds an ordered list of tech id strings and converts it to and from comma-separated text. Init
 * copies defaultValues so the defaults stay untouched. ImportValue rebuilds the list without
 * notifying. The SetValue overloads accept text, Tech objects or id strings, and every path ends
 * in OnUpdated. GetValue and export produce the same comma-joined string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TechListProperty : Property
{
    public List<string> values = new List<string>();
    public List<string> defaultValues = new List<string>();

    public TechListProperty() { }

    public override void Init()
    {
        type = Type.TechList;
        values = new List<string>(defaultValues);
    }

    public override void ImportValue(string val)
    {
        values.Clear();
        string[] valueStrings = val.Split(',');
        foreach (string s in valueStrings)
        {
            // Skips empty pieces and "0" entries, so "t1,0,,t2" gives [t1, t2].
            if (s != "0" && s.Length > 0)
            {
                values.Add(s);
            }
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    /// <summary>
    /// Turns each Tech into its id.value, then hands the list to the string overload so OnUpdated
    /// fires once.
    /// </summary>
    public void SetValue(List<Tech> val)
    {
        List<string> temp = new List<string>();
        int count = val.Count;
        for (int i = 0; i < count; i++)
        {
            temp.Add(val[i].id.value);
        }
        SetValue(temp);
    }

    public void SetValue(List<string> val)
    {
        // Keeps the caller's list reference instead of copying it.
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
            exportedValue += s.ToString();
        }

        return exportedValue;
    }

    public override global::Property Clone()
    {
        // Copies the list so that the clone can be edited on its own.
        TechListProperty p = new TechListProperty { values = new List<string>(values) };
        PopulateClone(p);
        return p;
    }
}
