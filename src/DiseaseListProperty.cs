/*
 * Holds a list of Disease.EDiseaseType values, written to text as comma-separated uppercase member
 * names. Init and SetToDefault both copy defaultValues, so the default list is never shared with
 * values. ImportValue rebuilds the list without notifying, and the SetValue overloads call
 * OnUpdated. GetValue uses the names as declared, without changing their case.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DiseaseListProperty : Property
{
    public List<Disease.EDiseaseType> values = new List<Disease.EDiseaseType>();
    public List<Disease.EDiseaseType> defaultValues = new List<Disease.EDiseaseType>();

    public DiseaseListProperty() { }

    public override void Init()
    {
        type = Type.DiseaseList;
        values = new List<Disease.EDiseaseType>(defaultValues);
    }

    public override void SetToDefault()
    {
        values = new List<Disease.EDiseaseType>(defaultValues);
    }

    public override void ImportValue(string val)
    {
        values.Clear();
        string[] valueStrings = val.Split(',');
        foreach (string s in valueStrings)
        {
            // Drops only empty pieces, so "x,,y" gives two entries. Unlike the tech and ability
            // lists, a "0" is passed on to ParseEnum.
            if (s.Length > 0)
            {
                values.Add(EnumUtil.ParseEnum<Disease.EDiseaseType>(s));
            }
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    public void SetValue(List<Disease.EDiseaseType> val)
    {
        // Keeps the caller's list reference rather than copying it.
        values = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return string.Join(",", values.ConvertAll(d => d.ToString()).ToArray());
    }

    protected override string GenerateExportValue(bool isSave = true)
    {
        string exportedValue = string.Empty;
        foreach (Disease.EDiseaseType d in values)
        {
            if (exportedValue.Length > 0) { exportedValue += ","; }
            // Uppercases each name on export, so its case can differ from what GetValue returns.
            exportedValue += d.ToString().ToUpper();
        }

        return exportedValue;
    }

    public override global::Property Clone()
    {
        DiseaseListProperty p = new DiseaseListProperty { values = new List<Disease.EDiseaseType>(values) };
        PopulateClone(p);
        return p;
    }
}
