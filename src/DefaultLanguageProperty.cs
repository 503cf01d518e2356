/*
 * Acts as a text property whose SetValue writes into the scenario's defaultLanguage property
 * rather than its own value, then raises OnUpdated. Init seeds value from defaultValue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DefaultLanguageProperty : TextProperty
{
    public DefaultLanguageProperty() { }

    public override void Init()
    {
        type = Type.DefaultLanguage;
        value = defaultValue;
    }

    public override void SetValue(string val)
    {
        // Needs scenario and its scenarioData to be set already, or this line throws.
        scenario.scenarioData.defaultLanguage.SetValue(val);
        OnUpdated();
    }
}
