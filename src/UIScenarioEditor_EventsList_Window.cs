/*
 * Lists the current scenario's custom events sorted by title, with one selectable item at a time.
 * DrawEvents rebuilds the list from pooled items and selects the item whose event is presetEvent,
 * which the open parameters, add and duplicate set. RefreshButtons enables duplicate, delete and
 * edit only while an item is selected, and delete-all only while events exist. Edit opens the
 * event editor with the selected position in the sorted list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_EventsList_WindowParams : WindowParams
{
	/// <summary>
	/// Event to select when the list is first drawn; null leaves nothing selected.
	/// </summary>
	public CustomEventData preselectedEvent;
}

public class UIScenarioEditor_EventsList_Window : ScenarioCreatorWindow
{
	public Button duplicateBtn;
	public Button deleteBtn;
	public Button deleteAllBtn;
	public Button editBtn;
	public Transform itemHolder;
	public ScrollRect scrollRect;
	public GameObject emptyGrp;

	List<UIScenarioEditor_EventItem> eventItems = new List<UIScenarioEditor_EventItem>();
	UIScenarioEditor_EventItem selectedEventItem;
	/// <summary>
	/// Position of the selected event in the title-sorted list; ClickEdit passes it to the editor
	/// as eventIndex.
	/// </summary>
	int selectedItemIndex;
	CustomEventData presetEvent;

	UIScenarioEditor_EventsList_WindowParams param;


	void ClearEvents()
	{
		AssetPoolManager.instance.ResetItems<UIScenarioEditor_EventItem>();
	}

	void DrawEvents()
	{
		ClearEvents();

		selectedEventItem = null;
		List<CustomEventData> events = ScenarioCreator.instance.currentScenario.eventsLab.events;

		// Sorts the scenario's event list in place, so every index in this window, including the
		// one ClickEdit passes on, refers to title order.
		events.Sort((CustomEventData e1, CustomEventData e2) => { return e1.title.value.CompareTo(e2.title.value); });

		int limit = events.Count;
		emptyGrp.SetActive(limit == 0);
		UIScenarioEditor_EventItem item;
		for (int n = 0; n < limit; n++)
		{
			item = AssetPoolManager.instance.Get<UIScenarioEditor_EventItem>();
			// Matched by reference, so only that exact event object is selected.
			bool isSelected = presetEvent == events[n];
			if (isSelected)
			{
				selectedEventItem = item;
				selectedItemIndex = n;
			}
			item.Init(n, events[n], isSelected);
			item.onSelect += EventItem_onClick;
			item.Activate(itemHolder);
			eventItems.Add(item);
		}

		RefreshButtons();
	}

	void EventItem_onClick(UIScenarioEditor_EventItem eventItem)
	{
		if (selectedEventItem != null) { selectedEventItem.ToggleSelected(false); }
		selectedEventItem = eventItem;
		selectedEventItem.ToggleSelected(true);
		selectedItemIndex = selectedEventItem.index;
		RefreshButtons();
	}

	void RefreshButtons()
	{
		duplicateBtn.interactable = selectedEventItem != null;
		deleteBtn.interactable = selectedEventItem != null;
		deleteAllBtn.interactable = ScenarioCreator.instance.currentScenario.eventsLab.events.Count > 0;
		editBtn.interactable = selectedEventItem != null;
	}

	// ----- -----

	internal override void FinaliseDestroy()
	{
		ClearEvents();

		base.FinaliseDestroy();
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_EventsList_WindowParams)parameters;
		presetEvent = param.preselectedEvent;
		DrawEvents();
		return base.ProcessOpen(parameters, dir);
	}

	// ----- BUTTONS -----

	public void ClickAddNewEvent()
	{
		// Setting presetEvent makes the redraw select the new event, and selectedItemIndex then
		// holds its sorted position for the scroll; for example, a new event sorted to position 2
		// of 5 calls ScrollToIndex(5, 2).
		CustomEventData newEvent = ScenarioCreator.instance.currentScenario.eventsLab.AddNewEvent();
		presetEvent = newEvent;
		DrawEvents();
		int limit = ScenarioCreator.instance.currentScenario.eventsLab.events.Count;
		ScrollToIndex(limit, selectedItemIndex);
	}

	public void ClickDuplicateEvent()
	{
		DuplicateEvent(selectedEventItem.gameEvent);
	}

	void DuplicateEvent(CustomEventData targetEvent)
	{
		CustomEventData duplicatedEvent = ScenarioCreator.instance.currentScenario.eventsLab.DuplicateEvent(targetEvent);
		presetEvent = duplicatedEvent;
		DrawEvents();
		int limit = ScenarioCreator.instance.currentScenario.eventsLab.events.Count;
		ScrollToIndex(limit, selectedItemIndex);
	}

	public void ClickDeleteEvent()
	{
		DeleteEvent(selectedEventItem.gameEvent);
	}

	void DeleteEvent(CustomEventData doomedEvent)
	{
		// The event is deleted only if the alert's yes callback runs; the scenario is then marked
		// dirty and the list redrawn with no selection.
		WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
		{
			message = CLocalisationManager.GetText("UI_Delete_Event_Trigger_Warning_Text"),
			yesFunc = () =>
			{
				ScenarioCreator.instance.currentScenario.eventsLab.DeleteEvent(doomedEvent);
				ScenarioCreator.instance.currentScenario.SetDirty();
				DrawEvents();
				selectedEventItem = null;
				RefreshButtons();
			},
		});
	}

	public void ClickDeleteAllEvents()
	{
		WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
		{
			message = CLocalisationManager.GetText("UI_Delete_Event_Trigger_Warning_Text"),
			yesFunc = () =>
			{
				ScenarioCreator.instance.currentScenario.eventsLab.DeleteAllEvents();
				ScenarioCreator.instance.currentScenario.SetDirty();
				DrawEvents();
				selectedEventItem = null;
				RefreshButtons();
			},
		});
	}

	public void ClickEdit()
	{
		Debug.Log("----selectedItemIndex:" + selectedItemIndex);
		WindowManager.instance.OpenWindow<UIScenarioEditor_EventCore_Window>(new UIScenarioEditor_EventCore_WindowParams() { eventIndex = selectedItemIndex });
	}

	public void ClickBack()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_EventsLab_Window>(WindowAnimation.CoverLeft);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams());
	}

	// ----- -----

}
