/*
 * A toggle that carries a language string. Its Init sets only the type tag and does not reset
 * value to defaultValue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageEntryProperty : ToggleProperty
{
    public string language;

    public LanguageEntryProperty()
    {
    }

    public override void Init()
    {
        type = Type.LanguageEntry;
    }
}
