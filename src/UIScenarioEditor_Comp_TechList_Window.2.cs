/*
 * Lists every tech of the current scenario's disease lab as pooled selection items and toggles
 * their ids in the caller's selected list. ProcessOpen stores the params, then Refresh ticks each
 * item whose id is already selected and subscribes to its clicks. Because param.selected is the
 * list held by the params object, edits reach whoever opened the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_Comp_TechList_WindowParams : WindowParams
{
	public List<string> selected;
}

public class UIScenarioEditor_Comp_TechList_Window : ScenarioCreatorWindow
{
	public ScrollRect scrollRect;
	public Transform itemHolder;

	private UIScenarioEditor_Comp_TechList_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

	void Refresh()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

		int count = 0;
		List<Tech> allTechs = DiseaseLab.GetAllTechs(ScenarioCreator.instance.currentScenario.diseaseLab);
		// Sorts by the raw title value, not by the localised text passed to Init, so the order on
		// screen may not be alphabetical.
		allTechs.Sort(delegate (Tech t1, Tech t2) { return t1.title.value.CompareTo(t2.title.value); });

		foreach(Tech t in allTechs)
		{
			// Items come from the cache pool by position, so the pool must hold at least as many
			// items as there are techs.
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[count];
			item.transform.SetParent(itemHolder);
			item.transform.localScale = Vector3.one;
			item.Init(count, t.id.value, CLocalisationManager.GetText(t.title.value), param.selected.Contains(t.id.value));
			item.gameObject.SetActive(true);
			items.Add(item);

			item.onClick += Item_onClick;

			count++;
		}

		ScrollToIndex(items.Count, 0);
	}

	protected override IEnumerator ScrollToPositionCo(float pos)
	{
		yield return null;

		scrollRect.verticalNormalizedPosition = pos;
	}

	void Item_onClick(int index, string val)
	{
		if(param.selected.Contains(val))
		{ 
			param.selected.Remove(val);
		}
		else
		{ 
			param.selected.Add(val);
		}
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_TechList_WindowParams)parameters;
		
		Refresh();
		
		return base.ProcessOpen(parameters, dir);
	}

	internal override void FinaliseDestroy()
	{
		for (int i = 0, count = items.Count; i < count; i++)
		{
			UIScenarioEditor_SelectionItem item = items[i];
			item.onClick -= Item_onClick ;
		}
		
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

		base.FinaliseDestroy();
	}

	public void ClickClose()
	{
		CloseSelf();
	}
}
