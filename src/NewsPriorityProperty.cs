/*
 * Wraps a Game.NewsPriority value that has two text forms. Import and export use the integer,
 * while SetValue(string) and GetValue use the member name. ImportValue assigns without notifying,
 * and both SetValue overloads call OnUpdated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewsPriorityProperty : Property
{
    public Game.NewsPriority value;
    public Game.NewsPriority defaultValue;

    public NewsPriorityProperty() { }

    public override void Init()
    {
        type = Type.NewsPriority;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // Throws on non-numeric text; any integer is cast, even if no member matches it.
        value = (Game.NewsPriority)int.Parse(val);
    }

    public override void SetValue(string val)
    {
        value = EnumUtil.ParseEnum<Game.NewsPriority>(val);
        OnUpdated();
    }

    public void SetValue(Game.NewsPriority val)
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
        NewsPriorityProperty p = new NewsPriorityProperty { value = value };
        PopulateClone(p);
        return p;
    }
}
