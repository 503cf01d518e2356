/*
 * Lists five fixed hex type names as pooled selection rows and highlights the one equal to the
 * property's current value; clicking a row writes that name to the property and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_HexType_Window : ScenarioCreatorWindow
{
    #region Vars
    public UnityEngine.Transform itemHolder;

    private UIScenarioEditor_Comp_HexType_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
    #endregion

    private void Refresh()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        // Each name is both the stored value and the shown label, and its array position picks the
        // pooled row.
        string[] hexTypes = { "GENERAL", "NEURAX", "NECROA", "YELLOW", "GREEN" };
        int imax = hexTypes.Length;
        for (int i = 0; i < imax; i++)
        {
            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
            item.transform.SetParent(this.itemHolder);
            item.transform.localScale = Vector3.one;
            item.Init(i, hexTypes[i], hexTypes[i], param.property.GetValue() == hexTypes[i]);
            item.gameObject.SetActive(true);
            items.Add(item);

            item.onClick += Item_onClick;
        }
    }

    private void Item_onClick(int index, string val)
    {
        param.property.SetValue(val);

        CloseSelf();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The as cast yields null for other params types, which Refresh would then dereference.
        param = parameters as UIScenarioEditor_Comp_HexType_WindowParams;
        Refresh();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        // Unsubscribes before the rows go back to the pool, so reused rows do not call this
        // window.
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

/// <summary>
/// Carries the property that the chosen hex type is written to.
/// </summary>
public class UIScenarioEditor_Comp_HexType_WindowParams : WindowParams
{
    #region Vars

    public HexTypeProperty property;

    #endregion
}
