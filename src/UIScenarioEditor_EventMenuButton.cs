/*
 * Menu button for one event sub-section that shows a selected or unselected look and reports
 * clicks to its owner. Init localises the label from the sub-section id and activates the object.
 * Click does not change the selection itself; the owner must call ToggleSelected.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_EventMenuButton : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public CustomEventData.LabSubSection subSection { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_EventMenuButton> onClick;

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
        // unselectedGrp is optional; without it, the unselected state is shown only by hiding
        // selectedGrp.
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
        // Clears every subscriber at once, so the next Init and subscription start with no earlier
        // handlers attached.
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
