/*
 * Single-choice picker for small enum-backed properties, chosen by the property's type field.
 * Allowed, border and ignored status and news priority list every enum value with a localised
 * label, and DateTime lists the months. Clicking a status or priority row writes the enum name
 * through SetValue, while clicking a month calls SetMonth on the property as a DateProperty. The
 * window closes after one pick, and any other property type leaves the list empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_SmallSelection_Window : ScenarioCreatorWindow
{
    #region Vars

    public Transform itemHolder;

    private UIScenarioEditor_Comp_SmallSelection_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    #endregion

    private void Refresh()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        int itemIndex = 0;
        // itemIndex counts rows across each enum enumeration and indexes the pool, so the pool
        // needs one entry per enum value.
        switch (param.property.type)
        {
            case Property.Type.AllowedStatus:
                {
                    IEnumerable<Game.AllowedStatus> itemTypes = EnumUtil.GetValues<Game.AllowedStatus>();
                    foreach (Game.AllowedStatus itemType in itemTypes)
                    {
                        UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                        item.transform.SetParent(this.itemHolder);
                        item.transform.localScale = Vector3.one;
                        // Rows store the enum name, which is compared with the property's current
                        // string value to choose the highlight.
                        item.Init(itemIndex, itemType.ToString(), CLocalisationManager.GetText(Game.GetAllowedText(itemType)), param.property.GetValue() == itemType.ToString());
                        item.gameObject.SetActive(true);
                        items.Add(item);

                        item.onClick += Item_onClick;

                        itemIndex++;
                    }
                    break;
                }
            case Property.Type.BorderStatus:
                {
                    IEnumerable<Game.BorderStatus> itemTypes = EnumUtil.GetValues<Game.BorderStatus>();
                    foreach (Game.BorderStatus itemType in itemTypes)
                    {
                        UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                        item.transform.SetParent(this.itemHolder);
                        item.transform.localScale = Vector3.one;
                        item.Init(itemIndex, itemType.ToString(), CLocalisationManager.GetText(Game.GetBorderStatusText(itemType)), param.property.GetValue() == itemType.ToString());
                        item.gameObject.SetActive(true);
                        items.Add(item);

                        item.onClick += Item_onClick;

                        itemIndex++;
                    }
                    break;
                }
            case Property.Type.IgnoredStatus:
                {
                    IEnumerable<Game.IgnoredStatus> itemTypes = EnumUtil.GetValues<Game.IgnoredStatus>();
                    foreach (Game.IgnoredStatus itemType in itemTypes)
                    {
                        UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                        item.transform.SetParent(this.itemHolder);
                        item.transform.localScale = Vector3.one;
                        item.Init(itemIndex, itemType.ToString(), CLocalisationManager.GetText(Game.GetIgnoredText(itemType)), param.property.GetValue() == itemType.ToString());
                        item.gameObject.SetActive(true);
                        items.Add(item);

                        item.onClick += Item_onClick;

                        itemIndex++;
                    }
                    break;
                }
            case Property.Type.NewsPriority:
                {
                    IEnumerable<Game.NewsPriority> itemTypes = EnumUtil.GetValues<Game.NewsPriority>();
                    foreach (Game.NewsPriority itemType in itemTypes)
                    {
                        UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                        item.transform.SetParent(this.itemHolder);
                        item.transform.localScale = Vector3.one;
                        item.Init(itemIndex, itemType.ToString(), CLocalisationManager.GetText(Game.GetNewsPriorityText(itemType)), param.property.GetValue() == itemType.ToString());
                        item.gameObject.SetActive(true);
                        items.Add(item);

                        item.onClick += Item_onClick;

                        itemIndex++;
                    }
                    break;
                }
            case Property.Type.DateTime:
                {
                    // Months are shown by their enum names without localisation, and the highlight
                    // compares that name with GetValue.
                    IEnumerable<Game.Month> itemTypes = EnumUtil.GetValues<Game.Month>();
                    foreach (Game.Month itemType in itemTypes)
                    {
                        UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                        item.transform.SetParent(this.itemHolder);
                        item.transform.localScale = Vector3.one;
                        item.Init(itemIndex, itemType.ToString(), itemType.ToString(), param.property.GetValue() == itemType.ToString());
                        item.gameObject.SetActive(true);
                        items.Add(item);

                        // Month rows use their own handler because only the month part of the date
                        // changes.
                        item.onClick += Item_onClickMonth;

                        itemIndex++;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Writes the enum name to the property and closes.
    /// </summary>
    private void Item_onClick(int index, string val)
    {
        param.property.SetValue(val);

        CloseSelf();
    }

    /// <summary>
    /// Parses the stored month name back into Game.Month and sets just the month; the property must
    /// be a DateProperty.
    /// </summary>
    private void Item_onClickMonth(int index, string val)
    {
        (param.property as DateProperty).SetMonth(EnumUtil.ParseEnum<Game.Month>(val));

        CloseSelf();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The direct cast throws if another params type is passed.
        param = (UIScenarioEditor_Comp_SmallSelection_WindowParams)parameters;
        Refresh();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        int imax = items.Count;
        for (int i = 0; i < imax; i++)
        {
            UIScenarioEditor_SelectionItem item = items[i];
            item.onClick -= Item_onClick;
        }

        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        base.FinaliseDestroy();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}

public class UIScenarioEditor_Comp_SmallSelection_WindowParams : WindowParams
{
    #region Vars

    /// <summary>
    /// Property to edit; its type field selects which enum Refresh lists.
    /// </summary>
    public Property property;
    #endregion
}
