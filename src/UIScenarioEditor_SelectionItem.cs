/*
 * Toggleable list entry that carries an index and a string value and shows a selected or
 * unselected look. A click flips its own selection first and then passes the index and value to
 * subscribers. Disable blocks interaction until Reset makes the button interactable again.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_SelectionItem : MonoBehaviour
{
    public GameObject selectedGrp;

    public GameObject unselectedGrp;

    public Button mainBtn;

    public TextMeshProUGUI mainLbl;

    public string val { get; private set; }

    private bool isSelected;

    private int index;

    public event Action<int, string>    onClick;

    public void Init(int index, string val, string label, bool isSelected)
    {
        this.index = index;
        this.val = val;
        mainLbl.text = label;
        this.isSelected = isSelected;

        Refresh();
    }

    private void Refresh()
    {
        selectedGrp.SetActive(isSelected);
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
        // Refresh also activates the object, so Init and SetSelected both make the entry visible.
        gameObject.SetActive(true);
    }

    public void SetSelected(bool isSelected)
    {
        // Sets the selection without raising onClick, so owners can sync the entries without
        // feedback loops.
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
        // The state is flipped before notifying, so handlers that inspect this entry already see
        // the new selection.
        isSelected = !isSelected;
        Refresh();

        if (onClick != null)
        {
            onClick.Invoke(index, val);
        }
    }
}
