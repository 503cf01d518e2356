/*
 * Lists the government actions of one sub-group of the current scenario's lab, sorted by title and
 * drawn with pooled item views. Add, import, duplicate and delete change the lab core's list and
 * then redraw the whole list. After an add, import or duplicate, the new action becomes
 * presetGovAction, so the redraw selects it and the view scrolls to its sorted position. The
 * selected row's position is sent to the edit window as govActionIndex. Duplicate, delete and edit
 * are enabled only while a row is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// subGroupType picks the lab core to list; preselectedGovAction, if set, starts selected and is
/// scrolled to on open.
/// </summary>
public class UIScenarioEditor_GovActionsList_WindowParams : WindowParams {
	public GovAction.SubGroupType subGroupType;
	public GovAction preselectedGovAction;
}

public class UIScenarioEditor_GovActionsList_Window : ScenarioCreatorWindow {
	public TextMeshProUGUI titleLbl;
	public Button duplicateBtn;
	public Button deleteBtn;
	public Button editBtn;
	public Transform itemHolder;
	public ScrollRect scrollRect;

	private UIScenarioEditor_GovActionsList_WindowParams param;
	private List<UIScenarioEditor_GovActionItem> govActionItems = new List<UIScenarioEditor_GovActionItem> ();
	private UIScenarioEditor_GovActionItem selectedGovActionItem;

	/// <summary>
	/// Position in the sorted list, not in any earlier order, because the list is sorted in place
	/// before it is drawn.
	/// </summary>
	private int selectedItemIndex;

	private GovAction presetGovAction;

	/// <summary>
	/// Sorts the scenario's own list in place, so positions from this window match the data the
	/// edit window indexes into. The pooled item at position i is reused for action i, so the cache
	/// must hold at least as many items as there are actions. If presetGovAction matches no action
	/// (matched with ==), nothing is selected and the buttons stay disabled.
	/// </summary>
	private void DrawGovActions() {
		UIScenarioEditor_CacheManager.instance.ResetGovActionItems ();
		selectedGovActionItem = null;
		var govActions = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore (param.subGroupType).govActions;
		govActions.Sort ((GovAction g1, GovAction g2) => {
			return g1.title.value.CompareTo(g2.title.value);
		});

		var count = govActions.Count;
		govActionItems.Clear ();
		for (var i = 0; i < count; i++) {
            var item = UIScenarioEditor_CacheManager.instance.govActionItems [i];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;

			var isPreselected = presetGovAction == govActions [i];
			if (isPreselected) {
				selectedGovActionItem = item;
				selectedItemIndex = i;
			}

			item.Init (i, govActions [i], isPreselected);
			item.onClick += GovActionItem_onClick;
			govActionItems.Add (item);
		}

		RefreshButtons ();
	}

	/// <summary>
	/// Reuses the pooled item just after those already drawn and appends it to govActionItems.
	/// </summary>
	private UIScenarioEditor_GovActionItem DrawNewGovAction(GovAction newGovAction) {
        var item = UIScenarioEditor_CacheManager.instance.govActionItems [govActionItems.Count];
		item.transform.SetParent (itemHolder);
		item.transform.localScale = Vector3.one;
		item.Init (govActionItems.Count - 1, newGovAction, false);
		item.onClick += GovActionItem_onClick;
		govActionItems.Add (item);
		return item;
	}

	private void GovActionItem_onClick (UIScenarioEditor_GovActionItem govActionItem)
	{
		if (selectedGovActionItem != null) {
			selectedGovActionItem.ToggleSelected (false);
		}
		selectedGovActionItem = govActionItem;
		// Stored so ClickEdit can send the row's position rather than the item itself.
		selectedItemIndex = govActionItem.index;
		selectedGovActionItem.ToggleSelected (true);
		RefreshButtons ();
	}

	private void RefreshButtons() {
		duplicateBtn.interactable = selectedGovActionItem != null;
		deleteBtn.interactable = selectedGovActionItem != null;
		editBtn.interactable = selectedGovActionItem != null;
	}

    /// <summary>
    /// Waits one frame before applying the normalized position, so it lands after this frame's
    /// changes to the list.
    /// </summary>
    protected override IEnumerator ScrollToPositionCo (float pos)
    {
        yield return null;
        scrollRect.verticalNormalizedPosition = pos;
    }

	internal override void FinaliseDestroy ()
	{
        // Returns the pooled items before the base teardown.
        UIScenarioEditor_CacheManager.instance.ResetGovActionItems ();
    	base.FinaliseDestroy ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		// A direct cast, so any other params type throws here.
		param = (UIScenarioEditor_GovActionsList_WindowParams)parameters;
		presetGovAction = param.preselectedGovAction;

		DrawGovActions ();
		// Scrolls only when an action was preselected; DrawGovActions has just set
		// selectedItemIndex to that action's sorted position.
		if (presetGovAction != null) {
			ScrollToIndex (ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore (param.subGroupType).govActions.Count, selectedItemIndex);
		}
		titleLbl.text = ScenarioCreator.instance.currentScenario.GetLabName (Lab.Type.GovActionsLab) + " - " + GovActionsLab.GetSubTypeName (param.subGroupType);
		ScenarioCreator.instance.CheckCJKTextField (titleLbl);


		// Records the open sub-group on the lab itself.
		ScenarioCreator.instance.currentScenario.govActionsLab.currentSubGroupType = param.subGroupType;

		return base.ProcessOpen (parameters, dir);
	}

	public void ClickImportGovActions() {
		// The choices always come from the STANDARD master list, whatever this window's sub-group
		// is, and the picked action is copied into this sub-group. closeFunc redraws the list
		// again once the overlay closes.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_GovActionSelection_Window> (new UIScenarioEditor_GovActionSelection_WindowParams () { govActions = GovActionsLab.masterGovActions [GovAction.SubGroupType.STANDARD], onSelect = (govAction) => {
			DuplicateGovAction (govAction);
		}, closeFunc = () => {
			DrawGovActions ();
		} });
	}

	public void ClickAddNewGovAction() {
		// The new action is preselected, but its row depends on its title after sorting, so the
		// scroll uses the position found during the redraw.
		var newGovAction = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).AddNewGovAction ();
		presetGovAction = newGovAction;
		DrawGovActions ();
		var newGovActionCount = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).govActions.Count;
		ScrollToIndex (newGovActionCount, selectedItemIndex);
	}

	public void ClickDuplicateGovAction() {
		// Relies on a selection; the duplicate button is enabled only when one exists.
		DuplicateGovAction (selectedGovActionItem.govAction);
	}

	private void DuplicateGovAction(GovAction govAction) {
		var newGovAction = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).DuplicateGovAction (govAction);
		presetGovAction = newGovAction;
		DrawGovActions ();
		ScrollToIndex (ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).govActions.Count, selectedItemIndex);
	}

	public void ClickDeleteGovAction() {
		// The %s placeholder in the localised text is replaced with the action's title. Deletion
		// runs only on yes, and acts on whatever is selected at that moment.
		WindowManager.instance.OpenWindowOverlay<AlertWindow> (new AlertWindowParams () { message = CLocalisationManager.GetText ("UI_Gov_Action_Delete").Replace ("%s",selectedGovActionItem.govAction.title.value), yesFunc = () => {
			DeleteGovAction(selectedGovActionItem.govAction);
		} });
	}

	private void DeleteGovAction(GovAction govAction) {
		ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(param.subGroupType).DeleteGovAction (govAction);
		DrawGovActions ();
		// Cleared after the redraw, so nothing stays selected and duplicate, delete and edit are
		// disabled even if the redraw picked an item.
		selectedGovActionItem = null;
		RefreshButtons ();
	}

	public void ClickEdit() {
		// Sends the sorted position, so the edit window must index the same in-place sorted list.
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionCore_Window> (new UIScenarioEditor_GovActionCore_WindowParams () { subGroupType = param.subGroupType, govActionIndex = selectedItemIndex}, 1);
	}

	public void ClickBack ()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsLab_Window> (-1);
	}

	public void ClickMenu ()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window> ();
	}

	public void ClickTooltip ()
	{
		WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_GovActionsList") });
	}
}
