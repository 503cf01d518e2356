/*
 * Wraps a Game.NecroaAAUnlocks value that has two text forms. Import and export use the integer,
 * while SetValue(string) and GetValue use the member name. Only SetValue calls OnUpdated, and
 * there is no enum-typed SetValue overload.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NecroaAAUnlocksProperty : Property
{
    public Game.NecroaAAUnlocks value;

    public Game.NecroaAAUnlocks defaultValue;

    public NecroaAAUnlocksProperty()
    {
    }

    public override void Init()
    {
        type = Type.BorderStatus;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // Throws on non-numeric text; the cast keeps any integer, so a combination or an undefined
        // number is stored as given.
        value = (Game.NecroaAAUnlocks)int.Parse(val);
    }

    public override void SetValue(string val)
    {
        value = EnumUtil.ParseEnum<Game.NecroaAAUnlocks>(val);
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
        NecroaAAUnlocksProperty necroaAAUnlocksProperty = new NecroaAAUnlocksProperty()
        {
            value = this.value
        };
        // Lets the base class copy its shared fields onto the new instance after value has been
        // set.
        base.PopulateClone(necroaAAUnlocksProperty);
        return necroaAAUnlocksProperty;
    }
}
