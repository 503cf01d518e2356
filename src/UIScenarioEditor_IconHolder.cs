/*
 * Clickable icon cell whose selection is shown by tint: white when selected and gray otherwise.
 * Select and Deselect change the tint; Click only notifies subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_IconHolder : MonoBehaviour
{
    public Image mainImg;

    public Sprite icon { get; private set; }

    private bool isSelected;

    public event Action<UIScenarioEditor_IconHolder> onClick;

    public void Init(Sprite icon, bool isSelected)
    {
        this.icon = icon;
        this.isSelected = isSelected;

        Refresh();
    }

    private void Refresh()
    {
        // The sprite is reassigned and the object reactivated on every refresh, so Select and
        // Deselect also make the holder visible.
        mainImg.sprite = icon;
        mainImg.color = isSelected ? Color.white : Color.gray;
        gameObject.SetActive(true);
    }

    public void Select()
    {
        isSelected = true;
        Refresh();
    }

    public void Deselect()
    {
        isSelected = false;
        Refresh();
    }

    public void Reset()
    {
        // Removes all subscribers, so the next owner of the holder starts with an empty handler
        // list.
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
