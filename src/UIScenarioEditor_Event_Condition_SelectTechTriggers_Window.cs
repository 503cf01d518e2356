/*
 * Lists every tech in the current scenario's disease lab as a selectable item and toggles tech ids
 * in the list passed in by the opener, editing that list in place. Items are taken from the cache
 * manager's pooled selection items, one per tech by index. The pool is reset when drawing starts,
 * and again on destroy after the click handlers are detached.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Condition_SelectTechTriggers_WindowParams : WindowParams
{
    public List<string> techIdList;
    public bool isTriggered;
}

public class UIScenarioEditor_Event_Condition_SelectTechTriggers_Window : ScenarioCreatorWindow
{


    public Transform itemHolder;


    private UIScenarioEditor_Event_Condition_SelectTechTriggers_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    private void DrawItems()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        List<Tech> techs = DiseaseLab.GetAllTechs(ScenarioCreator.instance.currentScenario.diseaseLab);

        for (int i = 0; i < techs.Count; i++)
        {
            Tech tech = techs[i];

            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;
            // Each item gets the tech id and title, and starts selected when the id is already in
            // the list.
            item.Init(i, tech.id.value.ToString(), tech.title.value.ToString(), param.techIdList.Contains(tech.id.value));
            item.gameObject.SetActive(true);
            items.Add(item);
            item.onClick += Item_onClick;
        }
    }

    /// <summary>
    /// Removes a value already in the list or appends it otherwise; TechTriggers_Window applies the
    /// resulting list through its close callback.
    /// </summary>
    private void Item_onClick(int index, string val)
    {
        if(param.techIdList.Contains(val))
        {
            param.techIdList.Remove(val);
        }
        else
        {
            param.techIdList.Add(val);
        }
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_Event_Condition_SelectTechTriggers_WindowParams)parameters;

        DrawItems();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {

        for(int i = 0, l = items.Count; i < l; i++)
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
