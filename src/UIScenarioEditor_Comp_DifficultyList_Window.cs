/*
 * Shows every Difficulty value as a toggle in a multi-select list, pre-marking those already in
 * the caller's selected list. Items carry the enum name as their value, and a click parses it back
 * and adds or removes it in place. The window stays open until Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Game;

public class UIScenarioEditor_Comp_DifficultyList_WindowParams : WindowParams
{
	/// <summary>
	/// Changed in place by clicks, so the caller sees the changes without any return value.
	/// </summary>
	public List<Difficulty> selected;
}

public class UIScenarioEditor_Comp_DifficultyList_Window : ScenarioCreatorWindow
{

	public Transform itemHolder;

	// private
	private UIScenarioEditor_Comp_DifficultyList_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem> ();

	private void DrawItems () {
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();

		int count = 0;
		// One pooled item is used per enum value, in the order EnumUtil returns them.
		IEnumerable<Difficulty> enumDiffs = EnumUtil.GetValues<Difficulty> ();
		foreach (Difficulty val in enumDiffs) {
			UIScenarioEditor_SelectionItem component = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			component.transform.SetParent (itemHolder);
			component.transform.localScale = Vector3.one;
			component.Init (count, val.ToString (), CLocalisationManager.GetText (Game.GetDifficultyText (val)), param.selected.Contains (val));
			component.gameObject.SetActive (true);
			items.Add (component);
			component.onClick += Item_onClick;
			count ++;
		}
	}

	private void Item_onClick (int index, string val) {
		Difficulty difficulty = EnumUtil.ParseEnum<Difficulty> (val);
		// The scenario is marked dirty on every toggle, whether the value is added or removed.
		ScenarioCreator.instance.currentScenario.SetDirty ();
		if (param.selected.Contains (difficulty)) {
			param.selected.Remove (difficulty);
		} else {
			param.selected.Add (difficulty);
		}
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		param = (UIScenarioEditor_Comp_DifficultyList_WindowParams)parameters;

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
