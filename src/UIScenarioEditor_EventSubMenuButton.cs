/*
 * Sub-menu button for an event sub-section with a selected or unselected look. Init localises the
 * label from the sub-section id, activates the object and refreshes. Clicks only notify
 * subscribers; the owner changes the selection through ToggleSelected.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_EventSubMenuButton : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public CustomEventData.LabSubSection subSection { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_EventSubMenuButton> onClick;

    public void Init(CustomEventData.LabSubSection subSection, bool isSelected)
    {
        this.subSection = subSection;
        this.isSelected = isSelected;
        mainLbl.text = CLocalisationManager.GetText(subSection.id);
        gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh()
    {
        selectedGrp.SetActive(isSelected);
        // unselectedGrp may be left unassigned; then only selectedGrp is toggled.
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
    }

    public void ToggleSelected(bool isOn)
    {
        isSelected = isOn;
        Refresh();
    }

    public void Reset()
    {
        // Removes all handlers, so a button that is initialised again does not call listeners from
        // its previous use.
        onClick = null;
    }

    public void Click()
    {
        if (onClick != null)
        {
            onClick.Invoke(this);
        }
    }

}
