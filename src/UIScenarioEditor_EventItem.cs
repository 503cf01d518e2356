/*
 * Pooled list row for a custom event, showing its title and selection state. Init fills and shows
 * the row, ToggleSelected changes only its look, and Click passes the row to the listener.
 * Deactivate runs the pool base class's own deactivation, then clears the selection and listeners,
 * so a reused row starts unselected.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UIScenarioEditor_EventItem : AssetPoolItem
{
    public event Action<UIScenarioEditor_EventItem> onSelect;

    //components
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public CustomEventData gameEvent { get; private set; }
    public int index { get; private set; }

    bool isSelected;

    public void Init(int index, CustomEventData gameEvent, bool isSelected)
    {
        this.index = index;
        this.gameEvent = gameEvent;
        this.isSelected = isSelected;

        gameObject.SetActive(true);
        Refresh();
    }

    public void ToggleSelected(bool isOn)
    {
        isSelected = isOn;
        Refresh();
    }

    void Refresh()
    {
        // The title is shown as stored, without going through localisation.
        mainLbl.text = gameEvent.title.value;

        selectedGrp.SetActive(isSelected);
        // There is no null check here, unlike the other rows, so both groups must be assigned.
        unselectedGrp.SetActive(!isSelected);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        isSelected = false;
        onSelect = null;
    }

    public void Click()
    {
        if (onSelect != null)
        {
            onSelect(this);
        }
    }
}
