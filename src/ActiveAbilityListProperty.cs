/*
 * Holds an ordered list of active ability id strings and converts it to and from comma-separated
 * text. Init copies defaultValues, so edits to values never alter the defaults. ImportValue
 * rebuilds the list from text without notifying; the SetValue overloads replace the list and then
 * call OnUpdated. GetValue and export both produce the same comma-joined string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActiveAbilityListProperty : Property
{
    public List<string> values = new List<string>();
    public List<string> defaultValues = new List<string>();

    public ActiveAbilityListProperty() { }

    public override void Init()
    {
        type = Type.ActiveAbilityList;
        values = new List<string>(defaultValues);
    }

    public override void ImportValue(string val)
    {
        values.Clear();
        string[] valueStrings = val.Split(',');
        foreach (string s in valueStrings)
        {
            // Skips empty pieces and "0" entries, so "a,,0,b" gives [a, b] and an empty string
            // gives an empty list.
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
    /// Reduces each ability to its id.value string, then passes the result to the list overload so
    /// OnUpdated fires only once.
    /// </summary>
    public void SetValue(List<ActiveAbilityData> val)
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
        // Stores the caller's list reference without copying it, so later changes the caller makes
        // to that list show up here.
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
        // Copies the list so that the clone and the original never share one list instance.
        ActiveAbilityListProperty p = new ActiveAbilityListProperty { values = new List<string>(values) };
        PopulateClone(p);
        return p;
    }
}
