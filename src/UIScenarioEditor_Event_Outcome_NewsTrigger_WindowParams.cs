/*
 * Serializable window parameters that carry a single syntax handle to the opened window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIScenarioEditor_Event_Outcome_NewsTrigger_WindowParams : WindowParams
{
    public SyntaxHandle handle;
}
