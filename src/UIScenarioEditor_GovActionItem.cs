/*
 * List entry for one GovAction with a selected or unselected look. It passes itself, including its
 * index and action, to click subscribers. Selection changes only through ToggleSelected, and Click
 * leaves it untouched.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_GovActionItem : MonoBehaviour
{
    public GameObject selectedGrp;

    public GameObject unselectedGrp;

    public TextMeshProUGUI mainLbl;

    private bool isSelected;

    public GovAction govAction { get; private set; }

    public int index { get; private set; }

    public event Action<UIScenarioEditor_GovActionItem> onClick;

    public void Init(int index, GovAction govAction, bool isSelected)
    {
        this.index = index;
        this.govAction = govAction;
        this.isSelected = isSelected;
        gameObject.SetActive(true);
        Refresh();
    }

    public void ToggleSelected(bool isOn)
    {
        isSelected = isOn;
        Refresh();
    }

    private void Refresh()
    {
        // The label is recomputed from govAction on every refresh, so a changed title shows after
        // the next toggle. Unlike the menu buttons, unselectedGrp is required here and has no null
        // check.
        mainLbl.text = CLocalisationManager.GetText(govAction.title.value, true);
        selectedGrp.SetActive(isSelected);
        unselectedGrp.SetActive(!isSelected);
    }

    public void Reset()
    {
        // Drops all click subscribers, so an entry that is initialised again carries no earlier
        // handlers.
        onClick = null;
    }

    public void Click()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

}
