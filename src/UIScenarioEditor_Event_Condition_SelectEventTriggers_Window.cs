/*
 * Lists every custom event of the current scenario as a selectable item and toggles event names in
 * the id list supplied by the caller. Items come from the cache manager's shared pool, matched to
 * the events by index. The pool is reset both when drawing and on destroy, and on destroy the
 * click handlers are detached first.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The eventIdList is edited in place, so the window that opened this one sees the selection
/// without any return value.
/// </summary>
public class UIScenarioEditor_Event_Condition_SelectEventTriggers_WindowParams : WindowParams
{
    public List<string> eventIdList;
    public bool isTriggered;
}

public class UIScenarioEditor_Event_Condition_SelectEventTriggers_Window : ScenarioCreatorWindow
{


    public Transform itemHolder;


    private UIScenarioEditor_Event_Condition_SelectEventTriggers_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    private void DrawItems()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        List<CustomEventData> events = ScenarioCreator.instance.currentScenario.eventsLab.events;

        for (int i = 0; i < events.Count; i++)
        {
            CustomEventData eventData = events[i];

            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;
            // The event name serves as both value and label, and an item starts selected when its
            // name is already in the list.
            item.Init(i, eventData.customEvent.name, eventData.customEvent.name, param.eventIdList.Contains(eventData.customEvent.name));
            item.gameObject.SetActive(true);
            items.Add(item);
            item.onClick += Item_onClick;
        }
    }

    /// <summary>
    /// Toggles membership: a name already present is removed, otherwise it is appended, so clicks
    /// never add duplicates.
    /// </summary>
    private void Item_onClick(int index, string val)
    {
        if (param.eventIdList.Contains(val))
        {
            param.eventIdList.Remove(val);
        }
        else
        {
            param.eventIdList.Add(val);
        }
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_Event_Condition_SelectEventTriggers_WindowParams)parameters;

        DrawItems();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {

        for (int i = 0, l = items.Count; i < l; i++)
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
