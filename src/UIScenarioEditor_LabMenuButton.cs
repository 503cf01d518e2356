/*
 * Lab menu button for one LabSubSection that shows a selected or unselected look and reports
 * clicks. Init localises the label from the sub-section id and activates the object. Selection
 * changes only through ToggleSelected, because Click only raises onClick.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_LabMenuButton : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public LabSubSection subSection { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_LabMenuButton> onClick;

    public void Init(LabSubSection subSection, bool isSelected)
    {
        this.subSection = subSection;
        this.isSelected = isSelected;
        mainLbl.text = CLocalisationManager.GetText(subSection.id);
        gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh()
    {
        // unselectedGrp is optional; when it is unassigned, only selectedGrp reflects the state.
        selectedGrp.SetActive(isSelected);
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
        // Clears every handler, so an entry that is initialised again does not notify earlier
        // listeners.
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
