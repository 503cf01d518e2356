/*
 * Menu button for one GovAction sub-section that shows a selected or unselected look and reports
 * clicks. Init localises the label from the sub-section id and activates the object. The owner
 * decides selection through ToggleSelected, because Click only notifies.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_GovActionMenuButton : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public GovAction.LabSubSection subSection { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_GovActionMenuButton> onClick;

    public void Init(GovAction.LabSubSection subSection, bool isSelected)
    {
        this.subSection = subSection;
        this.isSelected = isSelected;
        mainLbl.text = CLocalisationManager.GetText(subSection.id);
        gameObject.SetActive(true);
        Refresh();
    }

    public void Refresh()
    {
        // A missing unselectedGrp is allowed; only selectedGrp is switched in that case.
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
        // Clears every onClick handler, so listeners from earlier use are not called again.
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
