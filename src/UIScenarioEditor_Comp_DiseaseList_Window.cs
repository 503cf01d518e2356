/*
 * Lists every disease type as a toggle and keeps the caller's selected list in step as items are
 * clicked. Labels and values are both the raw enum names; clicks parse the name back and add or
 * remove it. The window stays open until Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScenarioEditor_Comp_DiseaseList_WindowParams : WindowParams
{
	/// <summary>
	/// Edited in place; this window does not mark the scenario dirty when it changes.
	/// </summary>
	public List<Disease.EDiseaseType> selected;
}

public class UIScenarioEditor_Comp_DiseaseList_Window : ScenarioCreatorWindow
{

	public Transform itemHolder;

	// private
	private UIScenarioEditor_Comp_DiseaseList_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem> ();

	private void Refresh () {
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();

		int count = 0;
		// Items are filled from pool slot 0 upward, one per enum value.
		IEnumerable<Disease.EDiseaseType> enumDiseaseTypes = EnumUtil.GetValues<Disease.EDiseaseType> ();
		foreach (Disease.EDiseaseType diseaseType in enumDiseaseTypes) {
			UIScenarioEditor_SelectionItem component = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			component.transform.SetParent (itemHolder);
			component.transform.localScale = Vector3.one;
			component.Init (count, diseaseType.ToString(), diseaseType.ToString(), param.selected.Contains (diseaseType));
			component.gameObject.SetActive (true);
			items.Add (component);
			component.onClick += Item_onClick;
			count ++;
		}
	}

	/// <summary>
	/// A click toggles membership, so clicking twice leaves the list as it was.
	/// </summary>
	private void Item_onClick (int index, string val) {
		Disease.EDiseaseType disease = EnumUtil.ParseEnum<Disease.EDiseaseType> (val);
		if (param.selected.Contains (disease)) {
			param.selected.Remove (disease);
		} else {
			param.selected.Add (disease);
		}
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		param = (UIScenarioEditor_Comp_DiseaseList_WindowParams)parameters;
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
