/*
 * Toggleable entry for one Tech that refreshes its label from the tech title and shows a selected
 * or unselected look. Click flips the selection itself, then passes the item to subscribers.
 * SetSelected changes the state silently.
 */
using System;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_TechItem : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;

    public Tech tech { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_TechItem> onClick;

    public void Init(Tech tech, bool isSelected)
    {
        this.tech = tech;
        this.isSelected = isSelected;

        Refresh();
    }

    private void Refresh()
    {
        // The title is localised again on each refresh, so Init, SetSelected and Click all rebuild
        // the label.
        mainLbl.text = CLocalisationManager.GetText(tech.title.value, true);
        selectedGrp.SetActive(isSelected);
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isOn)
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
        // Toggled before onClick, so a handler reading the item sees the post-click state.
        isSelected = !isSelected;
        Refresh();

        if (onClick != null)
        {
            onClick(this);
        }
    }
}
