/*
 * Shows a caller-supplied list of government actions as pooled item views taken from the cache
 * manager and lets the user pick one. Clicking an item makes it the only highlighted one and
 * enables the import button. Import passes the chosen action to the caller's onSelect callback and
 * then closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_GovActionSelection_Window : ScenarioCreatorWindow {
	public Button importBtn;
	public Transform itemHolder;

	private UIScenarioEditor_GovActionSelection_WindowParams param;
	private UIScenarioEditor_GovActionItem selectedGovActionItem;

	private List<UIScenarioEditor_GovActionItem> items = new List <UIScenarioEditor_GovActionItem> ();

	/// <summary>
	/// Takes pooled items by list position, so the cache must hold at least as many gov action
	/// items as param.govActions has entries.
	/// </summary>
	private void Refresh() {
		var instance = UIScenarioEditor_CacheManager.instance;
		instance.ResetGovActionItems ();

		var govActions = param.govActions;
		var count = param.govActions.Count;
		for (var i = 0; i < count; i++) {
			var govAction = govActions [i];
			var item = instance.govActionItems [i];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			item.Init (i, govAction, false);
			item.gameObject.SetActive (true);
			items.Add (item);
            item.onClick += Item_onClick;
		}
	}

    /// <summary>
    /// Clears the previous highlight first, so at most one item shows as selected.
    /// </summary>
    private void Item_onClick (UIScenarioEditor_GovActionItem val)
    {
        if (selectedGovActionItem != null)
        {
            selectedGovActionItem.ToggleSelected(false);
        }
        selectedGovActionItem = val;
        selectedGovActionItem.ToggleSelected(true);

        // This is the only place import becomes clickable, so ClickImport can rely on a selection
        // existing.
        importBtn.interactable = true;
    }

    protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = parameters as UIScenarioEditor_GovActionSelection_WindowParams;

		// Import starts disabled on every open until an item is clicked.
		importBtn.interactable = false;
		Refresh ();

		return base.ProcessOpen (parameters, dir);
	}

    internal override void FinaliseDestroy ()
    {
        base.FinaliseDestroy ();
    }

    /// <summary>
    /// The callback is optional; the window closes whether or not one was given.
    /// </summary>
    public void ClickImport ()
    {
        if (param.onSelect != null)
        {
            param.onSelect (selectedGovActionItem.govAction);
        }
        CloseSelf ();
    }

    public void ClickClose ()
    {
        CloseSelf ();
    }
}
