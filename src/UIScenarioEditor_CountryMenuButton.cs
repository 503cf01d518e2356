/*
 * Menu button for one country lab subsection, showing its localised id with a selected or
 * unselected look. A click only passes the button to the listener; the look changes when a caller
 * sets it through ToggleSelected. Reset clears listeners so the button can be reused from the
 * cache pool.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_CountryMenuButton : MonoBehaviour
{
    public event Action<UIScenarioEditor_CountryMenuButton> onClick;

    //components
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;
    public CountryData.LabSubSection subSection { get; private set; }

    bool isSelected;

    public void Init(CountryData.LabSubSection subSection, bool isSelected)
    {
        this.subSection = subSection;
        this.isSelected = isSelected;

        // The label text is set once here, while Refresh changes only the selection groups.
        mainLbl.text = CLocalisationManager.GetText(subSection.id);
        gameObject.SetActive(true);

        Refresh();
    }

    public void Refresh()
    {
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
