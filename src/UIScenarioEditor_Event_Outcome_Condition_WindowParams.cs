/*
 * Carries the expression scope and syntax handle for opening a condition window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Outcome_Condition_WindowParams : WindowParams
{
    public ExpressionMenu.Scope Scope;
    public SyntaxHandle handle;
}
