/*
 * Runs an overlay that edits an event outcome's conditions, split into a global and a local
 * ConditionPanel that the user switches between with sub-menu buttons. Opening takes the current
 * event from the event editor window and offers its subsections 1 and 2. It draws a button for
 * each subsection whose requirements match, and shows the panel for the current subsection. The
 * window is also the block selector: panels report the selected block and handle through the
 * BlockSelected overloads, and RefreshButtons decides from that selection which bottom buttons
 * work. The combined tree is an "and" node with children labelled "global" and "local", which the
 * static methods convert to and from an EventOutcome.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Outcome_Condition_Window : HandleEditorOverlay, IBlockSelector
{

    /// <summary>
    /// Set when the window opens and cleared in FinaliseDestroy, so it points at the open window
    /// only between those two calls.
    /// </summary>
    public static UIScenarioEditor_Event_Outcome_Condition_Window instance;

    public ToggleGroup toggleGroup;
    public ScrollRect scrollRect;
    public Transform buttonHolder;
    public TMPro.TextMeshProUGUI emptyLbl;

    /// <summary>
    /// Subsection whose panel is shown; its id picks the panel, the scope and whether the bottom
    /// buttons appear in RedrawComponents.
    /// </summary>
    CustomEventData.LabSubSection currentLabSubSection;

    [Header("Condition Panels")]
    [SerializeField]
    protected ConditionPanel globalConditionsPanel;
    [SerializeField]
    protected ConditionPanel localConditionsPanel;

    [Header("Bottom buttons")]
    public GameObject bottomButtonsGrp;
    public Button moveUpBtn;
    public Button moveDownBtn;
    public Button addBtn;
    public Button duplicateBtn;
    public Button deleteBtn;
    public Button deleteAllBtn;
    public Button editBtn;

    UIScenarioEditor_Event_Outcome_Condition_WindowParams param;

    /// <summary>
    /// Buttons placed by DrawButtons, kept so FinaliseDestroy can remove their click handlers.
    /// </summary>
    List<UIScenarioEditor_EventSubMenuButton> labButtons = new List<UIScenarioEditor_EventSubMenuButton>();
    List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();
    /// <summary>
    /// Maps each subsection that passed its show requirements to its button; a hidden subsection
    /// has no entry.
    /// </summary>
    Dictionary<CustomEventData.LabSubSection, UIScenarioEditor_EventSubMenuButton> labMenuDict = new Dictionary<CustomEventData.LabSubSection, UIScenarioEditor_EventSubMenuButton>();

    CustomEventData currentCustomEvent;
    /// <summary>
    /// Subsections this window offers, filled in ProcessOpen.
    /// </summary>
    List<CustomEventData.LabSubSection> availableSubSections = new List<CustomEventData.LabSubSection>();
    int eventChange;

    #region Syntax Trees
    /// <summary>
    /// Finds the children labelled "local" and "global" and converts each with the matching
    /// ConditionPanel method; the "global" tree becomes diseaseCondition.
    /// </summary>
    public static EventOutcome XMLFromTree(EventNode tree)
    {
        return new EventOutcome()
        {
            localCondition = ConditionPanel.XMLFromTreeLocal(tree.Find("local", true)),
            diseaseCondition = ConditionPanel.XMLFromTreeGlobal(tree.Find("global", true))
        };
    }

    /// <summary>
    /// Inverse of XMLFromTree: converts both conditions, relabels the results so Find can locate
    /// them later, and puts them under an "and" root labelled "condition".
    /// </summary>
    public static EventNode TreeFromXML(EventOutcome outcome)
    {
        EventNode tree = new EventNode("operator", "and", null, "condition");
        EventNode globalTree = ConditionPanel.TreeFromXMLGlobal(outcome.diseaseCondition);
        EventNode localTree = ConditionPanel.TreeFromXMLLocal(outcome.localCondition);
        globalTree.Label = "global";
        localTree.Label = "local";
        tree.Children.Add(globalTree);
        tree.Children.Add(localTree);
        return tree;
    }

    /// <summary>
    /// Empty tree of the same shape TreeFromXML builds, with "null" nodes on both sides; each get
    /// returns a new instance.
    /// </summary>
    public static EventNode BlankTree
    {
        get
        {
            return new EventNode("operator", "and", new List<EventNode> { new EventNode("null", null, null, "global"), new EventNode("null", null, null, "local") }, "condition");
        }
    }

    /// <summary>
    /// Reads both panels into the same labelled "and" shape. The setter hands each panel the child
    /// found under its label, so an incoming tree must carry both labels.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            EventNode globalTree = globalConditionsPanel.SyntaxTree;
            EventNode localTree = localConditionsPanel.SyntaxTree;
            globalTree.Label = "global";
            localTree.Label = "local";

            return new EventNode("operator", "and", new List<EventNode> { globalTree, localTree }, "condition");
        }

        set
        {
            globalConditionsPanel.SyntaxTree = value.Find("global", true);
            localConditionsPanel.SyntaxTree = value.Find("local", true);
        }
    }
    #endregion

    /// <summary>
    /// Places one cached sub-menu button for each subsection whose show requirements match the
    /// event's scenario. The cached button is taken at the subsection's own index i, so a skipped
    /// subsection leaves its slot unused and later ones keep their index. The current subsection's
    /// button starts selected.
    /// </summary>
    void DrawButtons()
    {
        UIScenarioEditor_CacheManager.instance.ResetEventSubButtons();
        labMenuDict.Clear();
        for (int i = 0, n = availableSubSections.Count; i < n; i++)
        {
            var subSection = availableSubSections[i];
            if (!Requirement.DoesMatch(currentCustomEvent.scenario, subSection.properties, subSection.showRequirements))
            {
                continue;
            }
            UIScenarioEditor_EventSubMenuButton labButton = UIScenarioEditor_CacheManager.instance.eventSubButtons[i];
            labButton.transform.SetParent(buttonHolder);
            labButton.transform.localScale = Vector3.one;
            labButton.Init(subSection, currentLabSubSection.id == subSection.id);
            // Each placed button calls Go_onClick; FinaliseDestroy removes this handler again.
            labButton.onClick += Go_onClick;
            labButtons.Add(labButton);
            labMenuDict.Add(subSection, labButton);
        }
    }

    /// <summary>
    /// Moves the selection mark from the old button to the clicked one, then redraws the panels for
    /// the new subsection.
    /// </summary>
    void Go_onClick(UIScenarioEditor_EventSubMenuButton subSectionButton)
    {
        // The old subsection may be hidden by its requirements, so its button is optional.
        UIScenarioEditor_EventSubMenuButton currentButton;
        if (labMenuDict.TryGetValue(currentLabSubSection, out currentButton)) currentButton.ToggleSelected(false);
        currentLabSubSection = subSectionButton.subSection;
        labMenuDict[currentLabSubSection].ToggleSelected(true);
        RedrawComponents();
    }

    public ExpressionMenu.Scope Scope;

    /// <summary>
    /// Clears the toggles in the group as well as the stored selection.
    /// </summary>
    public void TurnOffSelectedBlock()
    {
        toggleGroup.SetAllTogglesOff();
        ResetSelectedBlock();
    }

    /// <summary>
    /// Nulls the block and all three handle kinds, then updates the bottom buttons to match.
    /// </summary>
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
    /// Selecting a plain block first clears any handle left from an earlier selection.
    /// </summary>
    public void BlockSelected(Block block)
    {
        ResetSelectedBlock();
        SelectedBlock = block;
        RefreshButtons();
    }

    /// <summary>
    /// Unlike the block-only overload, these overloads keep handles of the other kinds that earlier
    /// calls set.
    /// </summary>
    public void BlockSelected(Block block, ExpressionHandle blockHandle)
    {
        SelectedBlock = block;
        SelectedExpressionHandle = blockHandle;
        RefreshButtons();
    }
    public void BlockSelected(Block block, ConditionHandle blockHandle)
    {
        SelectedBlock = block;
        SelectedConditionHandle = blockHandle;
        RefreshButtons();
    }
    public void BlockSelected(Block block, EffectHandle effectHandle)
    {
        SelectedBlock = block;
        SelectedEffectHandle = effectHandle;
        RefreshButtons();
    }

    /// <summary>
    /// Redraws the sub-menu buttons, whose visibility is matched against the event's scenario.
    /// </summary>
    void ScenarioData_onDiseaseChanged()
    {
        DrawButtons();
    }

    /// <summary>
    /// True for the two condition subsections and the outcomes subsection; only these show the
    /// bottom buttons.
    /// </summary>
    bool IsConditionEditor()
    {
        return currentLabSubSection.id == "UI_Event_Global_Conditions" ||
            currentLabSubSection.id == "UI_Event_Local_Conditions" ||
            currentLabSubSection.id == "UI_Event_Outcomes";
    }

    /// <summary>
    /// Swaps the visible panel to match the current subsection. Change handlers are detached from
    /// the component list before the shared cache is reset. The outcomes id shows the bottom
    /// buttons but neither panel. The selection is cleared so a block from the hidden panel does
    /// not stay selected.
    /// </summary>
    void RedrawComponents(bool isAutoScroll = true)
    {
        // Count is taken before the reset so the scroll at the end can use it.
        int cachedCount = components.Count;

        for (int i = 0; i < cachedCount; i++)
        {
            UIScenarioEditor_CompCore comp = components[i];
            comp.onChange -= Comp_onChange;
        }
        UIScenarioEditor_CacheManager.instance.ResetItems();

        bottomButtonsGrp.SetActive(IsConditionEditor());


        globalConditionsPanel.gameObject.SetActive(false);
        localConditionsPanel.gameObject.SetActive(false);

        // Sets the scope the panel's expression menus use and the help text for that side.
        if (currentLabSubSection.id == "UI_Event_Global_Conditions")
        {
            Scope = ExpressionMenu.Scope.Global;
            emptyLbl.text = CLocalisationManager.GetText("Help_Event_Global_Conditions");
            globalConditionsPanel.gameObject.SetActive(true);
        }
        else if (currentLabSubSection.id == "UI_Event_Local_Conditions")
        {
            Scope = ExpressionMenu.Scope.Local;
            emptyLbl.text = CLocalisationManager.GetText("Help_Event_Local_Conditions");
            localConditionsPanel.gameObject.SetActive(true);
        }

        // The help label is hidden whichever panel is shown.
        emptyLbl.gameObject.SetActive(false);

        TurnOffSelectedBlock();
        RefreshButtons();

        if (isAutoScroll)
        {
            // Auto-scroll goes to index 0 of the earlier count; change callbacks pass false and
            // handle their own position.
            ScrollToIndex(cachedCount, 0);
        }
    }

    protected override IEnumerator ScrollToPositionCo(float pos)
    {
        // Waits one frame so the position is applied after this frame's layout changes.
        yield return null;
        scrollRect.verticalNormalizedPosition = pos;
    }

    void Comp_onChange(Property prop)
    {
        RedrawComponents(false);

        // Toggling this property redraws and then scrolls to the last item.
        if (prop.id == "scen_start_date_toggle")
        {
            ScrollToIndex(components.Count, components.Count - 1);
        }
    }

    void Comp_onSelect(OrBlock cond)
    {
        RedrawComponents(false);
    }

    /// <summary>
    /// Move, duplicate and delete need a selected block with no condition handle; edit needs any
    /// handle; add and delete-all stay enabled. Example: a block selected with a ConditionHandle
    /// leaves only add, delete-all and edit enabled.
    /// </summary>
    void RefreshButtons()
    {
        bool isHandle = SelectedExpressionHandle != null || SelectedEffectHandle != null || SelectedConditionHandle != null;

        moveUpBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
        moveDownBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null; ;
        addBtn.interactable = true;
        duplicateBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
        deleteBtn.interactable = SelectedBlock != null && SelectedConditionHandle == null;
        deleteAllBtn.interactable = true;
        editBtn.interactable = isHandle;
    }

    public override void Initialise()
    {
        base.Initialise();
        globalConditionsPanel.Initialise();
        localConditionsPanel.Initialise();
    }

    /// <summary>
    /// Detaches the click handlers before the shared cache takes the buttons and items back, then
    /// clears the static instance.
    /// </summary>
    internal override void FinaliseDestroy()
    {
        for (int i = 0; i < labButtons.Count; i++)
        {
            labButtons[i].onClick -= Go_onClick;
        }
        UIScenarioEditor_CacheManager.instance.ResetItems();
        UIScenarioEditor_CacheManager.instance.ResetEventSubButtons();

        instance = null;
        base.FinaliseDestroy();
    }

    #region Overlay

    /// <summary>
    /// Order matters: the event must be read before DrawButtons and RedrawComponents, which use its
    /// scenario and subsections. The parameters must be of this window's params type, since the as
    /// cast yields null for any other type and param is read straight away.
    /// </summary>
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_Event_Outcome_Condition_WindowParams;
        instance = this;
        Initialise();

        Handle = param.handle;

        Scope = param.Scope;

        // Edits the event open in the event editor and shows subsections 1 and 2, which start on
        // the first of these.
        currentCustomEvent = UIScenarioEditor_EventCore_Window.instance.currentCustomEvent;
        availableSubSections.Add(currentCustomEvent.subSections[1]);
        availableSubSections.Add(currentCustomEvent.subSections[2]);
        currentLabSubSection = availableSubSections[0];


        DrawButtons();

        RedrawComponents();

        globalConditionsPanel.Initialise();
        localConditionsPanel.Initialise();

        return base.ProcessOpen(parameters, dir);
    }

    /// <summary>
    /// In simple mode, or while the panel reports ElsesValid false, an AND clause is added
    /// directly; otherwise a picker overlay receives the panel and scope to choose the clause type.
    /// On the outcomes subsection nothing is added.
    /// </summary>
    public void ClickAdd()
    {
        if (currentLabSubSection.id == "UI_Event_Global_Conditions")
        {
            if (currentCustomEvent.isSimpleMode || !globalConditionsPanel.ElsesValid)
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

    }

    public void ClickMoveUp()
    {
        if (SelectedBlock != null)
        {
            SelectedBlock.ClickedMoveUp();
        }
    }

    public void ClickMoveDown()
    {
        if (SelectedBlock != null)
        {
            SelectedBlock.ClickedMoveDown();
        }
    }

    public void ClickDuplicate()
    {
        if (SelectedBlock != null)
        {
            SelectedBlock.ClickedDuplicate();
        }
    }

    /// <summary>
    /// Asks for confirmation first; ConfirmDelete runs only when the user answers yes.
    /// </summary>
    public void ClickDelete()
    {
        if (SelectedBlock != null)
        {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
            {
                message = CLocalisationManager.GetText("UI_Events_Delete_Warning"),
                yesFunc = ConfirmDelete
            });
        }
    }

    /// <summary>
    /// Acts on whichever block is selected when the user confirms.
    /// </summary>
    void ConfirmDelete()
    {
        SelectedBlock.ClickedDelete();
    }

    public void DeleteAll()
    {
    }

    /// <summary>
    /// An empty tree on the selected handle opens the type picker, and a filled one is edited in
    /// place. The effect branch also treats a null tree reference as empty.
    /// </summary>
    public void ClickEdit()
    {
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
            {
                SelectedExpressionHandle.ClickedEditCurrent();
            }
        }
        else if (SelectedConditionHandle != null)
        {

        }
        else if (SelectedEffectHandle != null)
        {
            if (SelectedEffectHandle.SyntaxTree == null || SelectedEffectHandle.SyntaxTree.IsNull)
            {
                WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_ConditionType_Window>(new UIScenarioEditor_Comp_Event_ConditionType_WindowParams()
                {
                    effectHandle = SelectedEffectHandle
                });
            }
            else
            {
                SelectedEffectHandle.ClickedEditCurrent();
            }
        }



    }

    /// <summary>
    /// Selection state written through the BlockSelected overloads and read by RefreshButtons and
    /// the click methods.
    /// </summary>
    public Block SelectedBlock { get; set; }
    public ExpressionHandle SelectedExpressionHandle { get; set; }
    public ConditionHandle SelectedConditionHandle { get; set; }
    public EffectHandle SelectedEffectHandle { get; set; }

    /// <summary>
    /// The click methods forward to the base overlay's apply, close and close-self methods.
    /// </summary>
    public void ClickApply()
    {
        ClickedApply();
    }

    public void ClickCancel()
    {
        ClickedClose();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
    #endregion

}
