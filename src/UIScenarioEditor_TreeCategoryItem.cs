/*
 * Expandable tree category entry that marks its open state with a text prefix instead of the
 * selection groups. A click flips the open flag and then passes the index and value to
 * subscribers. Disable locks the button until Reset.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_TreeCategoryItem : MonoBehaviour
{
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public Button mainBtn;
    public TextMeshProUGUI mainLbl;

    public string val { get; private set; }

    private string label;

    private bool isOpen;

    private int index;

    public event Action<int, string> onClick;

    public void Init(int index, string val, string label, bool isOpen)
    {
        this.index = index;
        this.val = val;
        this.label = label;
        this.isOpen = isOpen;

        Refresh();
    }

    private void Refresh()
    {
        // Open entries get a "--- " prefix; for example, label "Economy" shows "--- Economy" when
        // open and "Economy" when closed.
        mainLbl.text = (isOpen ? "--- " : string.Empty) + label;
        gameObject.SetActive(true);
    }

    public void SetOpen(bool isOpen)
    {
        this.isOpen = isOpen;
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
        // Flipped before notifying, so handlers see the new open state.
        isOpen = !isOpen;
        Refresh();

        if (onClick != null)
        {
            onClick.Invoke(index, val);
        }
    }
}
