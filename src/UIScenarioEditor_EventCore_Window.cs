/*
 * Edits one custom event of the current scenario. A row of subsection buttons picks which section
 * is shown. The section id then shows either the global-condition, local-condition or outcome
 * panel, or a list of property components taken from the cache manager. The event's conditions and
 * outcomes become one EventNode tree whose children are labelled "global", "local" and "outcomes".
 * That tree is pushed into the three panels when an event loads, and SaveCurrentEvent reads it
 * back into the GameEvent when focus is lost or the window is destroyed. Block selections made
 * inside the panels arrive through the IBlockSelector methods, which decide which bottom buttons
 * are interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_EventCore_Window : ScenarioCreatorWindow, IBlockSelector
{
	/// <summary>
	/// Set in ProcessOpen and cleared in FinaliseDestroy.
	/// </summary>
	public static UIScenarioEditor_EventCore_Window instance;

	public ToggleGroup toggleGroup;
	public ScrollRect scrollRect;
	public Transform buttonHolder;
	public Transform itemHolder;
	public TextMeshProUGUI titleLbl;
	public TextMeshProUGUI emptyLbl;



	/// <summary>
	/// Its id picks the panel in RedrawComponents and the add behaviour in ClickAdd. When the event
	/// changes, it is looked up again by id in the new event.
	/// </summary>
	CustomEventData.LabSubSection currentLabSubSection;

	[Header("Event Details")]
	[SerializeField] protected ConditionPanel globalConditionsPanel;
	[SerializeField] protected ConditionPanel localConditionsPanel;
	[SerializeField] protected OutcomePanel outcomesPanel;

	[Header("Bottom buttons")]
	public GameObject bottomButtonsGrp;
	public Button moveUpBtn;
	public Button moveDownBtn;
	public Button addBtn;
	public Button duplicateBtn;
	public Button deleteBtn;
	public Button deleteAllBtn;
	public Button editBtn;

	UIScenarioEditor_EventCore_WindowParams param;

	/// <summary>
	/// Keeps every button that DrawButtons wired to Go_onClick, so FinaliseDestroy can remove those
	/// handlers.
	/// </summary>
	List<UIScenarioEditor_EventMenuButton> labButtons = new List<UIScenarioEditor_EventMenuButton>();
	/// <summary>
	/// Components currently subscribed to Comp_onChange. Their handlers are removed at the start of
	/// each redraw before the cache reclaims them.
	/// </summary>
	List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();
	/// <summary>
	/// Holds entries only for subsections whose show requirements matched when the buttons were
	/// last drawn.
	/// </summary>
	Dictionary<CustomEventData.LabSubSection, UIScenarioEditor_EventMenuButton> labMenuDict = new Dictionary<CustomEventData.LabSubSection, UIScenarioEditor_EventMenuButton>();

	public CustomEventData currentCustomEvent;
	/// <summary>
	/// Kept in a field because, for a nonzero change, DoChangeEvent runs later from
	/// QuickFadeOutComplete rather than straight away.
	/// </summary>
	int eventChange;

	/// <summary>
	/// Set by RedrawComponents from the shown section and passed to the condition-type overlay in
	/// ClickAdd.
	/// </summary>
	public ExpressionMenu.Scope Scope;

	#region IBlockSelector

	public Block SelectedBlock{ get; set;}
	public ExpressionHandle SelectedExpressionHandle { get; set;}
	public ConditionHandle SelectedConditionHandle { get; set;}
	public EffectHandle SelectedEffectHandle { get; set;}
	#endregion

	#region GameEvent Helpers

	/// <summary>
	/// Writes the three labelled subtrees back into the event. countryCondition is cleared, so
	/// after a save CurrentEventIsLocal can only report true through localCondition.
	/// </summary>
	public static void XMLFromTree(GameEvent event_, EventNode tree)
	{
		event_.countryCondition = null;

		event_.localCondition = ConditionPanel.XMLFromTreeLocal(tree.Find("local", true));
		event_.diseaseCondition = ConditionPanel.XMLFromTreeGlobal(tree.Find("global", true));
		event_.eventOutcomes = OutcomePanel.XMLFromTree(tree.Find("outcomes", true)).ToArray();
	}

	/// <summary>
	/// Builds the same labelled shape that the SyntaxTree getter produces, so the result can be
	/// assigned straight to SyntaxTree.
	/// </summary>
	public static EventNode TreeFromXML(GameEvent event_)
	{
		EventNode tree = new EventNode("class", "event");

		// Global Conditions
		EventNode diseaseConditions = ConditionPanel.TreeFromXMLGlobal(event_.diseaseCondition);

		// Local Conditions
		EventNode localConditions = ConditionPanel.TreeFromXMLLocal(event_.localCondition);

		// Outcomes
		EventNode outcomes = OutcomePanel.TreeFromXML(event_.eventOutcomes);

		// The labels are what the SyntaxTree setter and XMLFromTree search for with Find.
		diseaseConditions.Label = "global";
		localConditions.Label = "local";
		outcomes.Label = "outcomes";

		tree.Children.Add(diseaseConditions);
		tree.Children.Add(localConditions);
		tree.Children.Add(outcomes);

		return tree;
	}
	#endregion



	/// <summary>
	/// The getter builds a fresh tree from the live panel contents on each call. The setter hands
	/// each labelled child to its panel.
	/// </summary>
	public EventNode SyntaxTree
	{
		get
		{
			EventNode tree = new EventNode("class", "event");

			// Global Conditions
			EventNode diseaseConditions = globalConditionsPanel.SyntaxTree;
			// Local Conditions
			EventNode localConditions = localConditionsPanel.SyntaxTree;
			// Outcomes
			EventNode outcomes = outcomesPanel.SyntaxTree;

			diseaseConditions.Label = "global";
			localConditions.Label = "local";
			outcomes.Label = "outcomes";

			tree.Children.Add(diseaseConditions);
			tree.Children.Add(localConditions);
			tree.Children.Add(outcomes);

			return tree;
		}
		set
		{
			globalConditionsPanel.SyntaxTree = value.Find("global", true);
			localConditionsPanel.SyntaxTree = value.Find("local", true);
			outcomesPanel.SyntaxTree = value.Find("outcomes", true);
		}
	}

    /// <summary>
    /// Returns true when either the local or the country condition holds at least one parameter
    /// condition. A null condition, a null array or an empty array counts as not local. For
    /// example, a local condition with an empty array plus a country condition with two entries
    /// gives true.
    /// </summary>
    public bool CurrentEventIsLocal()
    {
        if (currentCustomEvent.customEvent.localCondition != null)
        {
            if(currentCustomEvent.customEvent.localCondition.parameterConditions != null && currentCustomEvent.customEvent.localCondition.parameterConditions.Length > 0)
            {
                return true;
            }
        }
        if (currentCustomEvent.customEvent.countryCondition != null)
        {
            if (currentCustomEvent.customEvent.countryCondition.parameterConditions != null && currentCustomEvent.customEvent.countryCondition.parameterConditions.Length > 0)
            {
                return true;
            }
        }
        return false;
    }

    void DrawButtons()
	{
		// Returns the cached buttons and empties the dictionary before rebuilding, so no stale
		// subsection keeps an entry.
		UIScenarioEditor_CacheManager.instance.ResetEventButtons();
		labMenuDict.Clear();
		int subSectionCount = currentCustomEvent.subSections.Count;

		for (int i = 0; i < subSectionCount; i++)
		{
			// Subsections whose show requirements fail get no button and no dictionary entry.
			if (Requirement.DoesMatch(currentCustomEvent.scenario, currentCustomEvent.subSections[i].properties, currentCustomEvent.subSections[i].showRequirements) == false)
			{
				continue;
			}

			CustomEventData.LabSubSection subSection = currentCustomEvent.subSections[i];

			// The cached button is picked by the subsection's index i, not by how many buttons are
			// shown. Subsection 3 uses button 3 even when subsections 1 and 2 were skipped.
			UIScenarioEditor_EventMenuButton c = UIScenarioEditor_CacheManager.instance.eventButtons[i];
			c.transform.SetParent(buttonHolder);
			c.transform.localScale = Vector3.one;
			// The second argument starts the button selected when it belongs to the current
			// subsection.
			c.Init(subSection, currentLabSubSection == subSection);
			c.onClick += Go_onClick;
			labButtons.Add(c);
			labMenuDict.Add(subSection, c);
		}
	}

	/// <summary>
	/// The previous subsection may have no button because its requirements failed, so TryGetValue
	/// is used. The new button is read with the indexer, since it was just clicked.
	/// </summary>
	void Go_onClick(UIScenarioEditor_EventMenuButton subSectionButton)
	{
		UIScenarioEditor_EventMenuButton currentButton;
		if (labMenuDict.TryGetValue(currentLabSubSection, out currentButton)) currentButton.ToggleSelected(false);
		currentLabSubSection = subSectionButton.subSection;

		labMenuDict[currentLabSubSection].ToggleSelected(true);

		RedrawComponents(true);
	}

	#region IBlockSelector

	/// <summary>
	/// Clears the toggles in the group, then all selection fields, which also refreshes the bottom
	/// buttons.
	/// </summary>
	public void TurnOffSelectedBlock()
	{
		toggleGroup.SetAllTogglesOff();
		ResetSelectedBlock();
	}

	public void ResetSelectedBlock()
	{
		SelectedBlock = null;
		SelectedExpressionHandle = null;
		SelectedConditionHandle = null;
		SelectedEffectHandle = null;
		RefreshButtons();
	}

	public Block GetSelectedBlock()
	{
		return SelectedBlock;
	}

	/// <summary>
	/// Each overload resets first, so at most one of the three handles is non-null after a
	/// selection.
	/// </summary>
	public void BlockSelected(Block block)
	{
		ResetSelectedBlock();
		SelectedBlock = block;

		RefreshButtons();
	}

	public void BlockSelected(Block block, ExpressionHandle blockHandle)
	{
		ResetSelectedBlock();
		SelectedBlock = block;
		SelectedExpressionHandle = blockHandle;

		RefreshButtons();
	}

	public void BlockSelected(Block block, ConditionHandle blockHandle)
	{
		ResetSelectedBlock();
		SelectedBlock = block;
		SelectedConditionHandle = blockHandle;

		RefreshButtons();
	}

	public void BlockSelected(Block block, EffectHandle effectHandle)
	{
		ResetSelectedBlock();
		SelectedBlock = block;
		SelectedEffectHandle = effectHandle;

		RefreshButtons();
	}
	#endregion
	void ScenarioData_onDiseaseChanged()
	{
		DrawButtons();
	}

	bool IsConditionEditor()
	{
		// These are the three section ids that have their own panel. Only these show the bottom
		// buttons.
		return currentLabSubSection.id == "UI_Event_Global_Conditions" || currentLabSubSection.id == "UI_Event_Local_Conditions" || currentLabSubSection.id == "UI_Event_Outcomes";
	}


	void RedrawComponents(bool isAutoScroll= true)
	{
		// Unsubscribing before the cache reclaims components stops a reused component from calling
		// back into this window.
		int componentCount = components.Count;
		for (int i = 0; i < componentCount; i++)
		{
			UIScenarioEditor_CompCore c = components[i];
			c.onChange -= Comp_onChange;
		}
		components.Clear();
		UIScenarioEditor_CacheManager.instance.ResetItems();

		bottomButtonsGrp.SetActive(IsConditionEditor());

		// Hides every content area, then the branch below shows the single one the section needs.
		itemHolder.gameObject.SetActive(false);
		globalConditionsPanel.gameObject.SetActive(false);
		localConditionsPanel.gameObject.SetActive(false);
		outcomesPanel.gameObject.SetActive(false);

		if(currentLabSubSection.id == "UI_Event_Global_Conditions")
		{
			Scope = ExpressionMenu.Scope.Global;
			emptyLbl.text = CLocalisationManager.GetText ("Help_Event_Global_Conditions", false, string.Empty);
			globalConditionsPanel.gameObject.SetActive(true);

			globalConditionsPanel.Refresh();
		}
		else if (currentLabSubSection.id == "UI_Event_Local_Conditions")
		{
			Scope = ExpressionMenu.Scope.Local;
			emptyLbl.text = CLocalisationManager.GetText ("Help_Event_Local_Conditions", false, string.Empty);
			localConditionsPanel.gameObject.SetActive(true);

			localConditionsPanel.Refresh();
		}
		else if (currentLabSubSection.id == "UI_Event_Outcomes")
		{
			Scope = ExpressionMenu.Scope.Outcome;
			emptyLbl.text = CLocalisationManager.GetText ("Help_Event_Outcomes", false, string.Empty);
			outcomesPanel.gameObject.SetActive(true);

			outcomesPanel.Refresh();
		}
		else
		{
			itemHolder.gameObject.SetActive(true);
		}

		// Global conditions build no property components. Local conditions and outcomes still
		// build them, under the itemHolder hidden above.
		if(currentLabSubSection.id == "UI_Event_Global_Conditions")
		{
			// Do Nothing
		}
		else
		{
			componentCount = currentLabSubSection.properties.Count;
			for (int i = 0; i < componentCount; i++)
			{
				Property aProperty = currentLabSubSection.properties[i];

				if (aProperty.isShow == false)
				{
					continue;
				}
				// Show requirements are checked against the subsection's own property list, so one
				// property's value can hide another.
				if (Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, aProperty.showRequirements) == false)
				{
					continue;
				}
				UIScenarioEditor_CompCore c = UIScenarioEditor_CacheManager.instance.GetComponentItem(aProperty.type);
				c.transform.SetParent(itemHolder);
				c.transform.localScale = Vector3.one;

				c.Init(aProperty);
				c.gameObject.SetActive(true);

				c.onChange += Comp_onChange;
				components.Add(c);
			}
		}
		emptyLbl.gameObject.SetActive(false);

		// Each redraw drops any block selection and resets the bottom buttons.
		TurnOffSelectedBlock();
		RefreshButtons();

		if (isAutoScroll)
		{
			// componentCount here is the subsection's property count. For global conditions it is
			// still the number of components removed at the start.
			ScrollToIndex(componentCount, 0);
		}
    }

	protected override IEnumerator ScrollToPositionCo(float pos)
	{
		// Waits one frame so the position is applied after the rebuilt content's frame.
		yield return null;
		scrollRect.verticalNormalizedPosition = pos;
	}

	/// <summary>
	/// Any property change redraws without auto-scroll, because show requirements may depend on the
	/// changed value. The start-date toggle then scrolls to the last component.
	/// </summary>
	void Comp_onChange(Property prop)
	{
		RedrawComponents(false);
        if(prop.id == "scen_start_date_toggle")
        {
            ScrollToIndex(components.Count, components.Count - 1);
        }
    }

	void Comp_onSelect(OrBlock cond)
	{
		RedrawComponents(false);
	}

	void RefreshTitle()
	{
		titleLbl.text = CLocalisationManager.GetText ("UI_Event_Editor", false, string.Empty) + " - " + currentCustomEvent.title.value;
		ScenarioCreator.instance.CheckCJKTextField(titleLbl);
	}

	void RefreshButtons()
	{
		// Edit needs any handle. Move, duplicate and delete need a block that was not selected
		// through a condition handle.
		bool editInteractable = SelectedExpressionHandle != null || SelectedEffectHandle != null || SelectedConditionHandle != null;

		moveUpBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
		moveDownBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;

		addBtn.interactable = true;
		duplicateBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
		deleteBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
		deleteAllBtn.interactable = true;

		editBtn.interactable = editInteractable;
	}

	/// <summary>
	/// A zero change reloads at once. Any other change fades out first, and QuickFadeOutComplete
	/// then applies it.
	/// </summary>
	void ChangeEventIndex(int change)
	{
		eventChange = change;
		if (eventChange == 0)
		{
			DoChangeEvent();
		}
		else
		{
			QuickFadeOut();
		}
	}

	protected override void QuickFadeOutComplete()
	{
		DoChangeEvent();
		base.QuickFadeOutComplete();
	}

	void DoChangeEvent()
	{
		// The index wraps around both ends. With 5 events, index 0 with change -1 becomes 4, and
		// index 4 with change +1 becomes 0.
		param.eventIndex += eventChange;
		if (param.eventIndex < 0)
		{
			param.eventIndex = ScenarioCreator.instance.currentScenario.eventsLab.events.Count - 1;
		}
		if (param.eventIndex >= ScenarioCreator.instance.currentScenario.eventsLab.events.Count)
		{
			param.eventIndex = 0;
		}

		// Detaches the title handler from the old event so only the shown event's title refreshes
		// the header.
		if (currentCustomEvent != null)
		{
			currentCustomEvent.title.onChanged -= Title_onChanged;
		}

		currentCustomEvent = ScenarioCreator.instance.currentScenario.eventsLab.events[param.eventIndex];

		currentCustomEvent.title.onChanged += Title_onChanged;

		// On first load the first subsection is used. After that, the subsection with the same id
		// in the new event is used, and Find returns null if there is none.
		currentLabSubSection = currentLabSubSection == null ? currentCustomEvent.subSections[0] : currentCustomEvent.subSections.Find(_s => _s.id == currentLabSubSection.id);

		// Loads the three panels from the newly chosen event's data.
		SyntaxTree = TreeFromXML(currentCustomEvent.customEvent);

		RefreshTitle();
		RedrawComponents();

		DrawButtons();

		titleLbl.text = currentCustomEvent.title.value;
	}

	void Title_onChanged(Property obj)
	{
		RefreshTitle();
	}

	public void DisableAdvancedModeToggle()
	{
		
	}

	public void EnableAdvancedModeToggle()
	{
		
	}

	/// <summary>
	/// Reads the tree from the panels, writes it into the GameEvent and marks the scenario dirty.
	/// </summary>
	public void SaveCurrentEvent()
    {
		XMLFromTree(currentCustomEvent.customEvent, SyntaxTree);
		ScenarioCreator.instance.currentScenario.SetDirty();
	}

    public override void LoseFocus1()
    {
        base.LoseFocus1();
        SaveCurrentEvent();
    }

    /// <summary>
    /// Saves before teardown, then unhooks button and title handlers and returns the cached items
    /// before clearing the static instance.
    /// </summary>
    internal override void FinaliseDestroy()
	{
		SaveCurrentEvent();

		for (int i = 0; i < labButtons.Count; i++)
		{
			labButtons[i].onClick -= Go_onClick;
		}

		UIScenarioEditor_CacheManager.instance.ResetItems();
		UIScenarioEditor_CacheManager.instance.ResetEventButtons();

		if (currentCustomEvent != null)
		{
			currentCustomEvent.title.onChanged -= Title_onChanged;
		}

		instance = null;
		base.FinaliseDestroy();
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		// The as cast yields null if a different parameter type is passed.
		param = parameters as UIScenarioEditor_EventCore_WindowParams;
		instance = this;
		ScenarioCreator.instance.CheckCJKTextField(titleLbl);
		globalConditionsPanel.Initialise();
		localConditionsPanel.Initialise();
		outcomesPanel.Initialise();
		// A zero change loads the event synchronously, so currentCustomEvent is set before the
		// next line indexes its subsections. The start subsection then replaces the one that load
		// picked, and the view is redrawn.
		ChangeEventIndex(0);
		currentLabSubSection = currentCustomEvent.subSections[param.startLabSubSectionIndex];
		RedrawComponents();
		DrawButtons();

		return base.ProcessOpen(parameters, dir);
	}

    public void ClickAdd()
    {
        // In simple mode, or when the panel's ElsesValid is false, an AND condition is added
        // directly. Otherwise an overlay lets the user pick the condition type.
        if (currentLabSubSection.id == "UI_Event_Global_Conditions")
        {
			if(currentCustomEvent.isSimpleMode || !globalConditionsPanel.ElsesValid)
			{
            	globalConditionsPanel.ClickedAddAnd();
			}
			else
			{
				WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_SelectConditionType_Window>(new UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams()
				{
					conditionPanel = globalConditionsPanel,
					Scope = Scope
				});
			}
        }
        else if (currentLabSubSection.id == "UI_Event_Local_Conditions")
        {
            if (currentCustomEvent.isSimpleMode || !localConditionsPanel.ElsesValid)
            {
            	localConditionsPanel.ClickedAddAnd();
			}
			else
			{
				WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_SelectConditionType_Window>(new UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams()
				{
					conditionPanel = localConditionsPanel,
					Scope = Scope
				});
			}
        }
        else if (currentLabSubSection.id == "UI_Event_Outcomes")
        {
            // Simple mode adds an always outcome. Otherwise the same type-picker overlay opens
            // with the outcome panel.
            if (currentCustomEvent.isSimpleMode == true)
            {
                outcomesPanel.ClickedAddAlways();
            }
            else
            {
				WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_SelectConditionType_Window>(new UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams()
				{
					outcomePanel = outcomesPanel,
					Scope = Scope
				});
			}
		}
        // The scenario is marked dirty even when only the overlay was opened.
        ScenarioCreator.instance.currentScenario.SetDirty();
    }

    public void ClickMoveUp()
    {
        // Marks the scenario dirty even when no block is selected.
        if (SelectedBlock != null)
            SelectedBlock.ClickedMoveUp();
        ScenarioCreator.instance.currentScenario.SetDirty();
    }

    public void ClickMoveDown()
    {
        if (SelectedBlock != null)
            SelectedBlock.ClickedMoveDown();
        ScenarioCreator.instance.currentScenario.SetDirty();
    }

    public void ClickDuplicate()
    {
        if (SelectedBlock != null)
            SelectedBlock.ClickedDuplicate();
        ScenarioCreator.instance.currentScenario.SetDirty();
    }

    public void ClickDelete()
    {
        if (SelectedBlock != null)
        {
			// Deletion waits for confirmation in an alert. ConfirmDelete runs from its yes button.
			WindowManager.instance.OpenWindowOverlay<AlertWindow> (new AlertWindowParams ()
	        {
	            message = CLocalisationManager.GetText("UI_Events_Delete_Warning", false, string.Empty),
	            yesFunc = ConfirmDelete
	        });
    	}
    }

    private void ConfirmDelete()
    {
    	// Uses whatever block is selected at the moment of confirmation.
    	SelectedBlock.ClickedDelete();
    	ScenarioCreator.instance.currentScenario.SetDirty();
    }

    public void DeleteAll()
    {

    }

    public void ClickEdit()
    {
        // Handles are checked in order: expression, then condition, then effect. An empty tree
        // opens the type picker, while a filled one edits the current content.
        if (SelectedExpressionHandle != null)
        {
            if (SelectedExpressionHandle.SyntaxTree.IsNull)
            {
				WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_ConditionType_Window>(new UIScenarioEditor_Comp_Event_ConditionType_WindowParams()
				{
					expressionHandle = SelectedExpressionHandle
				});
			}
            else
                SelectedExpressionHandle.ClickedEditCurrent();
        }
        else if (SelectedConditionHandle != null)
        {
            SelectedConditionHandle.ClickedEdit();
        }
        else if (SelectedEffectHandle != null)
        {
            // Only the effect branch also treats a null tree as empty.
            if (SelectedEffectHandle.SyntaxTree == null || SelectedEffectHandle.SyntaxTree.IsNull)
            {
				WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_ConditionType_Window>(new UIScenarioEditor_Comp_Event_ConditionType_WindowParams()
				{
					effectHandle = SelectedEffectHandle
				});
			}
            else
                SelectedEffectHandle.ClickedEditCurrent();
        }
    }

	public void ClickBack()
	{
		// Returns to the events list with this event preselected. The -1 is the direction passed
		// to OpenWindow.
		WindowManager.instance.OpenWindow<UIScenarioEditor_EventsList_Window>(new UIScenarioEditor_EventsList_WindowParams()
		{
			preselectedEvent = currentCustomEvent
		}, -1);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
	}
}
