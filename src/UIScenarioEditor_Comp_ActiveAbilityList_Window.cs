/*
 * Shows a single-choice list of the current scenario's active abilities, sorted by title and
 * preceded by a "None" entry. Pooled selection items are laid out in itemHolder and subscribed to
 * Item_onClick. A click replaces the caller's selected list with at most one id, marks the
 * scenario dirty and closes. FinaliseDestroy unsubscribes the items and returns them to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_ActiveAbilityList_WindowParams : WindowParams
{
	/// <summary>
	/// Shared with the caller and changed in place; after a pick it holds zero or one ability id.
	/// </summary>
	public List<string> selected;
}

public class UIScenarioEditor_Comp_ActiveAbilityList_Window : ScenarioCreatorWindow
{

	public ScrollRect scrollRect;
	public Transform itemHolder;

	// private
	private UIScenarioEditor_Comp_ActiveAbilityList_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem> ();

	private void Refresh () {
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();

		int aaCount = 0;
		// Abilities are looked up for the scenario's first disease type only.
		List<ActiveAbilityData> aaList = ActiveAbilitiesLab.GetActiveAbilities (ScenarioCreator.instance.currentScenario.activeAbilitiesLab, ScenarioCreator.instance.currentScenario.scenarioData.diseaseType.values [0]);
		// Sorting uses the raw title keys, not the localised text shown on screen.
		aaList.Sort ((ActiveAbilityData t1, ActiveAbilityData t2) => {
			return t1.title.value.CompareTo (t2.title.value);
		});
		// The null entry becomes the "None" row at index 0. It is shown as selected when nothing
		// is selected, and it carries an empty id.
		aaList.Insert (0, null);
		foreach (ActiveAbilityData item in aaList) {
			UIScenarioEditor_SelectionItem component = UIScenarioEditor_CacheManager.instance.selectionItems [aaCount];
			component.transform.SetParent (itemHolder);
			component.transform.localScale = Vector3.one;
			if (item != null) {
				component.Init (aaCount, item.id.value, CLocalisationManager.GetText (item.title.value), param.selected.Contains (item.id.value));
			} else {
				component.Init (aaCount, string.Empty, CLocalisationManager.GetText ("None"), param.selected.Count == 0);
			}
			component.gameObject.SetActive (true);
			items.Add (component);
			component.onClick += Item_onClick;
			aaCount++;
		}
		ScrollToIndex (items.Count, 0);
	}

	/// <summary>
	/// Waits one frame before setting the scroll position, so the freshly parented items are in
	/// place first.
	/// </summary>
	protected override IEnumerator ScrollToPositionCo (float pos) {
		yield return null;
		scrollRect.verticalNormalizedPosition = pos;
	}

	private void Item_onClick (int index, string val) {
		param.selected.Clear ();
		ScenarioCreator.instance.currentScenario.SetDirty ();
		// An empty value comes from the "None" row and leaves the selection empty.
		if (val.Length > 0) {
			param.selected.Add (val);
		}
		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		param = (UIScenarioEditor_Comp_ActiveAbilityList_WindowParams)parameters;
		Refresh ();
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
