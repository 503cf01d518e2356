/*
 * Holds a list of Game.Difficulty values. On import and export the text uses hyphens and
 * lowercase, while GetValue gives the plain enum names. ImportValue rebuilds the list without
 * notifying, and the SetValue overloads call OnUpdated. There is no separate default list: Init
 * leaves values as it is, and SetToDefault empties it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DifficultyListProperty : Property
{
    public List<Game.Difficulty> values = new List<Game.Difficulty>();

    public DifficultyListProperty() { }

    public override void Init()
    {
        type = Type.DifficultyList;
    }

    public override void ImportValue(string val)
    {
        values.Clear();
        // Any text of length 0 or 1 counts as empty, so a single stray character yields no entries
        // instead of a failed parse.
        if (val.Length <= 1) { return; }

        string[] valueStrings = val.Split(',');
        foreach (string s in valueStrings)
        {
            // Text uses hyphens where enum names use underscores, so "a-b" is parsed as "a_b".
            string sTemp = s.Replace("-", "_");
            values.Add(EnumUtil.ParseEnum<Game.Difficulty>(sTemp));
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    public void SetValue(List<Game.Difficulty> val)
    {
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
        foreach (Game.Difficulty d in values)
        {
            if (exportedValue.Length > 0) { exportedValue += ","; }
            // Reverses the import mapping: underscores become hyphens and the name is lowercased,
            // so A_B is written as "a-b".
            exportedValue += d.ToString().Replace("_", "-").ToLower();
        }
        return exportedValue;
    }

    public override global::Property Clone()
    {
        DifficultyListProperty p = new DifficultyListProperty { values = new List<Game.Difficulty>(values) };
        PopulateClone(p);
        return p;
    }

    public override void SetToDefault()
    {
        // Clears in place, so a list that was handed to SetValue(List) is emptied as well.
        values.Clear();
    }
}
