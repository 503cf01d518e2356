/*
 * Wraps a Game.AllowedStatus value that has two text forms. Import and export use the enum's
 * integer, while SetValue(string) and GetValue use the member name. ImportValue assigns without
 * notifying, and both SetValue overloads call OnUpdated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AllowedStatusProperty : Property
{
    public Game.AllowedStatus value;
    public Game.AllowedStatus defaultValue;

    public AllowedStatusProperty() { }

    public override void Init()
    {
        type = Type.AllowedStatus;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // int.Parse throws on non-numeric text, and the cast accepts any integer, even one that
        // matches no defined member.
        value = (Game.AllowedStatus)int.Parse(val);
    }

    public override void SetValue(string val)
    {
        value = EnumUtil.ParseEnum<Game.AllowedStatus>(val);
        OnUpdated();
    }

    public void SetValue(Game.AllowedStatus val)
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
        AllowedStatusProperty p = new AllowedStatusProperty { value = value };
        PopulateClone(p);
        return p;
    }
}
