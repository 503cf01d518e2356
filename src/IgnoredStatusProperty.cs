/*
 * Wraps a Game.IgnoredStatus value that has two text forms. Import and export use the integer,
 * while SetValue(string) and GetValue use the member name. ImportValue assigns without notifying,
 * and both SetValue overloads call OnUpdated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IgnoredStatusProperty : Property
{
    public Game.IgnoredStatus value;
    public Game.IgnoredStatus defaultValue;

    public IgnoredStatusProperty() { }

    public override void Init()
    {
        type = Type.IgnoredStatus;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // Throws on non-numeric text; any integer is cast, even one that matches no defined
        // member.
        value = (Game.IgnoredStatus)int.Parse(val);
    }

    public override void SetValue(string val)
    {
        value = EnumUtil.ParseEnum<Game.IgnoredStatus>(val);
        OnUpdated();
    }

    public void SetValue(Game.IgnoredStatus val)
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
        return ((int)value).ToString();
    }

    public override global::Property Clone()
    {
        IgnoredStatusProperty p = new IgnoredStatusProperty { value = value };
        PopulateClone(p);
        return p;
    }
}
