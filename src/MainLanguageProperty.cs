/*
 * A text property whose Init sets the MainLanguage type tag and seeds value from defaultValue,
 * without calling TextProperty's Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainLanguageProperty : TextProperty
{
    public MainLanguageProperty() { }

    public override void Init()
    {
        type = Type.MainLanguage;
        value = this.defaultValue;
    }
}
