/*
 * Menu button for one Tech sub-section that shows a selected or unselected look and notifies
 * subscribers on click. Init localises the label from the sub-section id and activates the object.
 * Click leaves selection alone; the owner calls ToggleSelected.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_TechMenuButton : MonoBehaviour
{
    public GameObject selectedGrp;

    public GameObject unselectedGrp;

    public TextMeshProUGUI mainLbl;

    public Tech.LabSubSection subSection { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_TechMenuButton> onClick;

    public void Init(Tech.LabSubSection subSection, bool isSelected)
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
        // unselectedGrp is optional; when it is absent, only selectedGrp changes.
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
        // Clears all subscribers, so an entry that is initialised again starts with no handlers.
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
