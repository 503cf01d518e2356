/*
 * Tree leaf entry holding an EventVariable, with a selected or unselected look and a help button.
 * Clicking passes the item to subscribers without changing its selection; the owner sets it
 * through SetSelected. Disable locks the button until Reset. ClickHelp opens a tooltip overlay
 * with the localised text for helpId.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_TreeItem : MonoBehaviour
{
    public GameObject selectedGrp;

    public GameObject unselectedGrp;

    public Button mainBtn;

    public TextMeshProUGUI mainLbl;

    public EventVariable val { get; private set; }

    private bool isSelected;

    private int index;

    private string helpId;

    public event Action<UIScenarioEditor_TreeItem> onClick;

    public void Init(int index, EventVariable val, string label, string helpId, bool isSelected)
    {
        this.index = index;
        this.val = val;
        mainLbl.text = label;
        this.helpId = helpId;
        this.isSelected = isSelected;

        Refresh();
    }

    private void Refresh()
    {
        // unselectedGrp may be unassigned; then only selectedGrp shows the state.
        selectedGrp.SetActive(isSelected);
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        Refresh();
    }

    public void Disable()
    {
        mainBtn.interactable = false;
    }

    public void Reset()
    {
        onClick = null;
        mainBtn.interactable = true;
    }

    public void Click()
    {
        // Selection is not toggled here; subscribers decide and call SetSelected.
        if (onClick != null)
        {
            onClick.Invoke(this);
        }
    }

    public void ClickHelp()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams { message = CLocalisationManager.GetText(helpId) });
    }
}
