/*
 * Offers a list of comparator strings and passes the one picked back to the expression window that
 * opened it. A condition expression window takes precedence over an outcome expression window; if
 * neither is set, the pick is dropped. Either way the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScenarioEditor_Comp_Event_ComparisonSelection_WindowParams : WindowParams
{
	/// <summary>
	/// Only one of the two expression windows is expected; the click handler uses the condition
	/// window first if both are set.
	/// </summary>
	public UIScenarioEditor_Event_Condition_Expression_Window expressionWindow;
	public UIScenarioEditor_Event_Outcome_Expression_Window outcomeExpressionWindow;
	public List<string> options;
	public string selected;
}

public class UIScenarioEditor_Comp_Event_ComparisonSelection_Window : ScenarioCreatorWindow
{

	public Transform itemHolder;

	// private
	private UIScenarioEditor_Comp_Event_ComparisonSelection_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem> ();

	private void DrawItems () {
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();

		int count = 0;
		foreach (string val in param.options) {
			UIScenarioEditor_SelectionItem component = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			component.transform.SetParent (itemHolder);
			component.transform.localScale = Vector3.one;
			// The option text is both the value and the label; the item matching the current
			// selection is shown as selected.
			component.Init (count, val, val, param.selected == val);
			component.gameObject.SetActive (true);
			items.Add (component);
			component.onClick += Item_onClick;
			count ++;
		}
	}

	private void Item_onClick (int index, string val) {
		if (param.expressionWindow != null) {
			param.expressionWindow.SelectedComparator (val);
		} else if (param.outcomeExpressionWindow != null) {
			param.outcomeExpressionWindow.SelectedComparator (val);
		}
		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		param = (UIScenarioEditor_Comp_Event_ComparisonSelection_WindowParams)parameters;

		DrawItems ();

		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy () {
		int count = items.Count;
		for (int i = 0; i < count; i ++) {
			UIScenarioEditor_SelectionItem item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	// button action
	public void ClickClose () {
		CloseSelf ();
	}
}
