/*
 * Multi-select list of every tech in the scenario's disease lab. Each row toggles its tech id in
 * the params' selected list, which is edited in place, so the caller reads the result from that
 * same list. A click never closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_TechList_Window : ScenarioCreatorWindow
{
    #region Vars
    public Transform itemHolder;

    private UIScenarioEditor_Comp_TechList_WindowParams param;
    private List<UIScenarioEditor_MultiSelectionItem> items = new List<UIScenarioEditor_MultiSelectionItem>();
    #endregion

    private void Refresh()
    {
        UIScenarioEditor_CacheManager.instance.ResetMultiSelectionItems();

        List<Tech> techs = DiseaseLab.GetAllTechs(ScenarioCreator.instance.currentScenario.diseaseLab);

        int imax = techs.Count;
        for (int i = 0; i < imax; i++)
        {
            Tech tech = techs[i];
            UIScenarioEditor_MultiSelectionItem item = UIScenarioEditor_CacheManager.instance.multiSelectionItems[i];
            item.transform.SetParent(this.itemHolder);
            item.transform.localScale = Vector3.one;
            // The stored value is the tech id, and a row starts checked when that id is already in
            // the selected list.
            item.Init(i, tech.id.value, CLocalisationManager.GetText(tech.title.value, true), param.selected.Contains(tech.id.value));
            item.gameObject.SetActive(true);
            items.Add(item);

            item.onClick += Item_onClick;
        }
    }

    /// <summary>
    /// Toggles membership and updates only the clicked row's check state, so this window never adds
    /// an id twice.
    /// </summary>
    private void Item_onClick(UIScenarioEditor_MultiSelectionItem item)
    {
        if (param.selected.Contains(item.val))
        {
            param.selected.Remove(item.val);
            item.SetSelected(false);
        } else
        {
            param.selected.Add(item.val);
            item.SetSelected(true);
        }
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_Comp_TechList_WindowParams;
        Refresh();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        int imax = items.Count;
        for (int i = 0; i < imax; i++)
        {
            UIScenarioEditor_MultiSelectionItem item = items[i];
            item.onClick -= Item_onClick;
        }

        UIScenarioEditor_CacheManager.instance.ResetMultiSelectionItems();

        base.FinaliseDestroy();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}

public class UIScenarioEditor_Comp_TechList_WindowParams : WindowParams
{
    #region Vars

    /// <summary>
    /// Chosen tech ids; must be non-null, since clicks read and modify it in place.
    /// </summary>
    public List<string> selected;
    #endregion
}
