/*
 * Opens a comparison selection window with the configured options and passes it the expression
 * window this component was initialised with. One Init overload sets the condition window and the
 * other sets the outcome window. The window that was not set stays null and is passed on as null.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_Event_Comparison : MonoBehaviour
{
	public List<string> options;

	public TextMeshProUGUI valueLbl;

	private UIScenarioEditor_Event_Condition_Expression_Window expressionWindow;
	private UIScenarioEditor_Event_Outcome_Expression_Window outcomeExpressionWindow;

	public void Init(UIScenarioEditor_Event_Condition_Expression_Window expressionWindow)
	{
		this.expressionWindow = expressionWindow;
	}

	public void Init( UIScenarioEditor_Event_Outcome_Expression_Window outcomeExpressionWindow )
	{
		this.outcomeExpressionWindow = outcomeExpressionWindow;
	}

	public void Refresh()
	{
	}

	public void ClickChange()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_ComparisonSelection_Window>(new UIScenarioEditor_Comp_Event_ComparisonSelection_WindowParams()
		{
			options = options,
			closeFunc = Refresh,
			expressionWindow = expressionWindow,
			outcomeExpressionWindow = outcomeExpressionWindow,
		});
	}
}
