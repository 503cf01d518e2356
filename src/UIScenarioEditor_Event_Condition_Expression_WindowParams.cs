/*
 * Carries the handle and expression scope given to a condition-expression editor window.
 */
using UnityEngine;
using TMPro;

public class UIScenarioEditor_Event_Condition_Expression_WindowParams : WindowParams
{
	public ExpressionMenu.Scope Scope;
	public SyntaxHandle handle;
}
