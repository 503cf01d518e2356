/*
 * Wraps a Game.BorderStatus value that has two text forms. Import and export use the integer,
 * while SetValue(string) and GetValue use the member name. Only SetValue calls OnUpdated. Unlike
 * the other status properties, it has no enum-typed SetValue overload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BorderStatusProperty : Property
{
    public Game.BorderStatus value;
    public Game.BorderStatus defaultValue;

    public BorderStatusProperty() { }

    public override void Init()
    {
        type = Type.BorderStatus;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // Throws on non-numeric text; any integer is cast, whether or not it names a member.
        value = (Game.BorderStatus)int.Parse(val);
    }

    public override void SetValue(string val)
    {
        value = EnumUtil.ParseEnum<Game.BorderStatus>(val);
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
        BorderStatusProperty p = new BorderStatusProperty { value = value };
        PopulateClone(p);
        return p;
    }
}
