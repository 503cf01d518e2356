/*
 * Edits one government action at a time from the list of one sub-group, chosen by govActionIndex
 * in the window parameters. Next and previous step that index with wrap-around. A nonzero step
 * fades the window out first and swaps the action when the fade completes, while a zero step, used
 * on open and refresh, swaps at once. Swapping keeps the same subsection by id, redraws the
 * property components and menu buttons from the shared cache, and rebinds the title label to the
 * new action's title property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_GovActionCore_WindowParams : WindowParams
{
	public GovAction.SubGroupType subGroupType;
	public int govActionIndex;
}

public class UIScenarioEditor_GovActionCore_Window : ScenarioCreatorWindow
{
	public ScrollRect scrollRect;
	public Transform buttonHolder;
	public Transform itemHolder;
	public TextMeshProUGUI titleLbl;

	GovAction currentGovAction;
	GovAction.LabSubSection currentLabSubSection;
	/// <summary>
	/// Pending step carried from ChangeGovActionIndex to DoChangeGovAction across the fade-out.
	/// </summary>
	int govActionChange;
	List<UIScenarioEditor_GovActionMenuButton> menuButtons = new List<UIScenarioEditor_GovActionMenuButton>();
	List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();
	Dictionary<GovAction.LabSubSection, UIScenarioEditor_GovActionMenuButton> menuDict = new Dictionary<GovAction.LabSubSection, UIScenarioEditor_GovActionMenuButton>();

	UIScenarioEditor_GovActionCore_WindowParams param;

	void DrawButtons()
	{
		UIScenarioEditor_CacheManager.instance.ResetGovActionButtons();
		menuButtons.Clear();
		menuDict.Clear();
		int limit = currentGovAction.subSections.Count;
		GovAction.LabSubSection labSubSection;
		UIScenarioEditor_GovActionMenuButton labSubSectionButton;
		for (int n = 0; n < limit; n++)
		{
			labSubSection = currentGovAction.subSections[n];
			// Every subsection gets a button, taken from the cache at the same index, so the cache
			// needs at least one button per subsection.
			labSubSectionButton = UIScenarioEditor_CacheManager.instance.govActionButtons[n];
			labSubSectionButton.transform.SetParent(buttonHolder);
			labSubSectionButton.transform.localScale = Vector3.one;
			labSubSectionButton.gameObject.SetActive(true);
			labSubSectionButton.Init(labSubSection, currentLabSubSection == labSubSection);
			labSubSectionButton.onClick += Go_onClick;
			menuButtons.Add(labSubSectionButton);
			menuDict.Add(labSubSection, labSubSectionButton);
		}
	}

	void Go_onClick(UIScenarioEditor_GovActionMenuButton subSectionButton)
	{
		menuDict[currentLabSubSection].ToggleSelected(false);
		currentLabSubSection = subSectionButton.subSection;
		menuDict[currentLabSubSection].ToggleSelected(true);

		RedrawComponents(true);
	}

	void RedrawComponents(bool isAutoScrollToTop = true)
	{
		// Detaches from the previous components before ResetItems hands them back to the cache.
		int limit = components.Count;
		for (int n = 0; n < limit; n++)
		{
			UIScenarioEditor_CompCore component = components[n];
			component.onChange -= Comp_onChange;
		}

		UIScenarioEditor_CacheManager.instance.ResetItems();
		limit = currentLabSubSection.properties.Count;
		Property property;
		for (int n = 0; n < limit; n++)
		{
			property = currentLabSubSection.properties[n];
			if (!property.isShow)
				continue;
			// A property is drawn only if it is flagged to show and its requirements match against
			// its subsection's properties, which is why each change triggers a redraw.
			if (!Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, property.showRequirements))
				continue;

			UIScenarioEditor_CompCore component = UIScenarioEditor_CacheManager.instance.GetComponentItem(property.type);
			component.transform.SetParent(itemHolder);
			component.transform.localScale = Vector3.one;
			component.Init(property);
			component.gameObject.SetActive(true);
			component.onChange += Comp_onChange;
			components.Add(component);
		}

		if (isAutoScrollToTop)
		{
			ScrollToIndex(limit, 0);
		}
	}

	protected override IEnumerator ScrollToPositionCo(float pos)
	{
		yield return null;
		scrollRect.verticalNormalizedPosition = pos;
	}

	void ChangeGovActionIndex(int change)
	{
		govActionChange = change;
		if (govActionChange == 0)
		{
			DoChangeGovAction();
		}
		else
		{
			QuickFadeOut();
		}
	}

	protected override void QuickFadeOutComplete()
	{
		DoChangeGovAction();

		base.QuickFadeOutComplete();
	}

	void DoChangeGovAction()
	{
		// Applies the step and wraps in both directions; with 5 actions, index 4 plus 1 becomes 0
		// and index 0 minus 1 becomes 4. The index lives in param, so later steps start from the
		// current position.
		param.govActionIndex += govActionChange;

		if (param.govActionIndex < 0)
		{
			param.govActionIndex = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).govActions.Count - 1;
		}
		if (param.govActionIndex >= ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).govActions.Count)
		{
			param.govActionIndex = 0;
		}

		// Detaches from the old title so its edits stop updating the label.
		if (currentGovAction != null)
		{
			currentGovAction.title.onChanged -= Title_onChanged;
		}

		currentGovAction = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).govActions[param.govActionIndex];

		currentGovAction.title.onChanged += Title_onChanged;

		// Keeps the open subsection by matching its id in the new action; only the first load
		// falls back to the first subsection.
		currentLabSubSection = currentLabSubSection == null ? currentGovAction.subSections[0] : currentGovAction.subSections.Find(_s => _s.id == currentLabSubSection.id);
		RedrawComponents();
		DrawButtons();

		// Fills the label for the new action; the handler ignores its argument, so null is fine.
		Title_onChanged(null);
	}

	void Title_onChanged(Property obj)
	{
		titleLbl.text = CLocalisationManager.GetText(currentGovAction.title.value, true);
		ScenarioCreator.instance.CheckCJKTextField(titleLbl);
	}

	void Comp_onChange(Property prop)
	{
		RedrawComponents(false);
	}

	// ----- -----


	internal override void FinaliseDestroy()
	{
		int limit = menuButtons.Count;
		for (int n = 0; n < limit; n++)
		{
			menuButtons[n].onClick -= Go_onClick;
		}

		if (currentGovAction != null)
		{
			currentGovAction.title.onChanged -= Title_onChanged;
		}

		UIScenarioEditor_CacheManager.instance.ResetItems();
		UIScenarioEditor_CacheManager.instance.ResetGovActionButtons();

		base.FinaliseDestroy();
	}

	/// <summary>
	/// A zero step reloads the current action immediately, without a fade.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		ChangeGovActionIndex(0);
	}

	/// <summary>
	/// param must be set first, since DoChangeGovAction reads and updates it.
	/// </summary>
	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = parameters as UIScenarioEditor_GovActionCore_WindowParams;
		ChangeGovActionIndex(0);
		return base.ProcessOpen(parameters, dir);
	}

	// ----- BUTTONS -----

	public void ClickBack()
	{
		// Passes the current action so the list can preselect it.
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window>(new UIScenarioEditor_GovActionsList_WindowParams() { subGroupType = param.subGroupType, preselectedGovAction = currentGovAction }, WindowAnimation.CoverLeft);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_GovActionCore") });
	}


	public void ClickNextGovAction()
	{
		ChangeGovActionIndex(1);
	}

	public void ClickPrevGovAction()
	{
		ChangeGovActionIndex(-1);
	}

	// ----- -----
}
