/*
 * Shows a picker overlay that lists scenario event variables under category headers and lets the
 * user choose one, exposing the choice as an EventNode through SyntaxTree. ProcessOpen copies the
 * handle, scope and numeric flag from its params and calls DrawItems. DrawItems counts the
 * variables that pass the filters in each category, draws a header for each category with matches,
 * and draws rows only under the expanded category. Header clicks, search edits and complexity
 * changes all redraw from scratch, while a row click only moves the highlight and sets
 * currentVariable. Headers and rows are borrowed from the cache manager's pools, which are reset
 * before each draw and on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using TMPro;

public class UIScenarioEditor_Comp_Event_Select_Variable_Window : HandleEditorOverlay
{
    #region Vars

    public Transform itemHolder;

    public TMPro.TMP_InputField searchIpt;
    public TextMeshProUGUI complexityLbl;

    private List<UIScenarioEditor_TreeCategoryItem> categoryItems = new List<UIScenarioEditor_TreeCategoryItem>();
    private List<UIScenarioEditor_TreeItem> items = new List<UIScenarioEditor_TreeItem>();

    private UIScenarioEditor_Comp_Event_Select_Variable_WindowParams param;

    //select info
    private string selectedCategory;
    /// <summary>
    /// Row currently drawn highlighted, kept so the next row click can clear it; the expanded
    /// category sits in selectedCategory, where null means only headers are drawn.
    /// </summary>
    private UIScenarioEditor_TreeItem selectedTreeItem;

    //search
    HashSet<string> allComplexities = new HashSet<string>()
    {
        "basic",
        "advanced",
        "super advanced",
    };

    /// <summary>
    /// Complexity levels a variable may have and still be listed. It starts as just basic, so a
    /// freshly opened window hides advanced variables. Entries are matched against the lowercased
    /// variable complexity, so they must stay lower case; allComplexities holds every level the
    /// filter window offers.
    /// </summary>
    HashSet<string> currentComplexities = new HashSet<string>()
    {
        "basic",
    };

    /// <summary>
    /// Localisation ids for the complexity label. RefreshComplexity indexes this directly, so every
    /// value placed in currentComplexities must be a key here or a KeyNotFoundException is thrown.
    /// </summary>
    Dictionary<string, string> languageTagDict = new Dictionary<string, string>()
    {
        { "basic","UI_Event_Variable_Category_Basic" },
        { "advanced","UI_Event_Variable_Category_Advanced" },
        { "super advanced","UI_Event_Variable_Category_Super_Advanced" },
    };

    /// <summary>
    /// Rebuilt by every DrawItems call. A key exists only for a category with at least one variable
    /// passing the filters, and its value is the count shown in that header.
    /// </summary>
    private Dictionary<string, int> categoryVariableCount = new Dictionary<string, int>();

    /// <summary>
    /// Localisation ids for category headers. CreateCategory indexes this directly, so any category
    /// that ends up with a matching variable needs an entry here.
    /// </summary>
    private Dictionary<string, string> categoryTextIds = new Dictionary<string, string>()
	{
        {"Time", "UI_Event_Variable_Category_Time"},
        {"General", "UI_Event_Variable_Category_General"},
        {"Human Response", "UI_Event_Variable_Category_Human_Response"},
        {"Population", "UI_Event_Variable_Category_Population"},
        {"Plague Specific", "UI_Event_Variable_Category_Plague_Specific"},
        {"Zombie", "UI_Event_Variable_Category_Zombie"},
        {"Movement", "UI_Event_Variable_Category_Movement"},
        {"Disease Stats", "UI_Event_Variable_Category_Disease_Stats"},
        {"Ape", "UI_Event_Variable_Category_Ape"},
        {"Disease Effects", "UI_Event_Variable_Category_Disease_Effects"},
        {"Country Data", "UI_Event_Variable_Category_Country_Data"},
        {"Custom", "UI_Event_Variable_Category_Custom"},
        {"Vampire", "UI_Event_Variable_Category_Vampire"}
    };

    #endregion

    #region Open/Close
	protected override void Enable()
	{
		base.Enable();

        // Search applies when editing ends rather than on each keystroke; Disable removes the same
        // listener so re-enabling does not stack subscriptions.
        searchIpt.onEndEdit.AddListener(OnEndEditSearch);
	}
    protected override void Disable()
	{
		base.Disable();

        searchIpt.onEndEdit.RemoveListener(OnEndEditSearch);
    }

    #endregion

    #region Search

    /// <summary>
    /// Empty means no text filter; otherwise the text is used for a case-insensitive substring test
    /// against each variable's localised name.
    /// </summary>
    string currentSearch = string.Empty;

    private void OnEndEditSearch(string val)
    {
        currentSearch = val;

        DrawItems();
    }

    #endregion

    #region Syntaxable
    public ExpressionMenu.Scope Scope { get; set; }
    public bool AllowNonNumeric { get; set; }

    /// <summary>
    /// The getter builds a node of type variable whose data is the CamelCaseID and whose label is
    /// the ReflectionTarget text, or returns EventNode.Null when nothing is chosen. The setter
    /// looks the variable back up from that same data and label pair, so a node from the getter
    /// restores the same selection; null clears it.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            if (currentVariable != null)
            {
                string typeString = "variable";
                string data = currentVariable.CamelCaseID;
                string label = currentVariable.ReflectionTarget.ToString();

                return new EventNode(typeString, data, null, label);
            }
            else
            {
                return EventNode.Null;
            }
        }
        set
        {
            if (value == null)
            {
                currentVariable = null;
            }
            else
            {
                currentVariable = CustomScenario.GetEventVariable(value.Data, value.Label);
            }
        }
    }
    #endregion;

    /// <summary>
    /// Chosen variable; rows compare against it by reference to decide which one is drawn
    /// highlighted.
    /// </summary>
    EventVariable currentVariable;

    /// <summary>
    /// Next free indexes into the header and row pools, also passed to Init as item indexes. Both
    /// restart at zero on each draw, so each pool must hold at least as many entries as the headers
    /// or rows drawn.
    /// </summary>
    private int categoryCount;
    private int itemCount;

    #region Variables
    private void DrawItems()
    {
        // Return every pooled header and row first, so this draw can reuse them from index zero.
        UIScenarioEditor_CacheManager.instance.ResetTreeCategoryItems();
        UIScenarioEditor_CacheManager.instance.ResetTreeItems();

        categoryCount = 0;
        itemCount = 0;
        categoryVariableCount.Clear();

        //First count variables per category
        foreach (EventVariable variable in CustomScenario.sortedEventVariables)
        {
            // The first pass only counts. TryGetValue leaves count at zero for an unseen category,
            // so three matching Time variables end as Time mapped to 3.
            if (!MatchVariableToCurrentFilters(variable)) continue;
            int count = 0;
            categoryVariableCount.TryGetValue(variable.category, out count);
            count++;
            categoryVariableCount[variable.category] = count;
        }

        string category = null;
        //OrderBy name
        List<EventVariable> variables = new List<EventVariable>(CustomScenario.sortedEventVariables);
        variables.Sort((a, b) => {

            return CLocalisationManager.GetText(a.variableString, true).CompareTo(CLocalisationManager.GetText(b.variableString, true));

        });

        // The second pass emits a header whenever the category differs from the previous
        // variable's, so each category's variables need to sit together in sortedEventVariables. A
        // category with no matching variables gets no header.
        foreach (EventVariable variable in CustomScenario.sortedEventVariables)
        {
            if (category == null || category != variable.category)
            {
                //This is a new category to the last
                if (categoryVariableCount.ContainsKey(variable.category))
                {
                    CreateCategory(variable.category);
                }

                category = variable.category;
            }

            // Rows follow their header in the holder because children are appended in creation
            // order. The filter is rechecked because a header only proves that some variable in
            // the category passes.
            if (variable.category != this.selectedCategory) continue;
            if (!MatchVariableToCurrentFilters(variable)) continue;

            CreateVariableRow(variable);
        }
    }
    /// <summary>
    /// Applies the filters in order and returns false at the first miss: numeric type, disease
    /// type, complexity, search text, then scope. An empty diseaseType or complexity leaves the
    /// variable unrestricted by that filter.
    /// </summary>
    private bool MatchVariableToCurrentFilters(EventVariable variable)
    {
        if (!AllowNonNumeric && !variable.NumberType)
        {
            return false;
        }

        if (variable.diseaseType.Length > 0)
        {
            // diseaseType is parsed as an EDiseaseType name and must be a disease of the current
            // scenario.
            if (!ScenarioCreator.instance.currentScenario.IsDisease(EnumUtil.ParseEnum<Disease.EDiseaseType>(variable.diseaseType)))
            {
                return false;
            }
        }

        if (variable.complexity.Length > 0)
        {
            if (!currentComplexities.Contains(variable.complexity.ToLower()))
            {
                return false; //Check complexity
            }
        }

        if (currentSearch.Length > 0)
        {
            if (!CLocalisationManager.GetText(variable.variableString).ToLower().Contains(currentSearch.ToLower()))
            {
                return false;
            }
        }

        // Outcome and Expression need their usage count above zero. They also drop Country-file
        // variables when an event window is open and its event is not local; with no event window,
        // those variables stay. Global needs a condition count and always drops Country variables.
        // Condition needs only the count, and any other scope passes.
        switch (Scope)
        {
            case ExpressionMenu.Scope.Outcome:
                {
                    bool match = variable.outcome > 0;
                    if (match && UIScenarioEditor_EventCore_Window.instance && !UIScenarioEditor_EventCore_Window.instance.CurrentEventIsLocal())
                    {
                        match = variable.file != "Country" && variable.file != "country";
                    }
                    return match;
                }
            case ExpressionMenu.Scope.Expression:
                {
                    bool match = variable.expression > 0;
                    if (match && UIScenarioEditor_EventCore_Window.instance && !UIScenarioEditor_EventCore_Window.instance.CurrentEventIsLocal())
                    {
                        match = variable.file != "Country" && variable.file != "country";
                    }
                    return match;
                }
            case ExpressionMenu.Scope.Global:
                return variable.condition > 0 && variable.file != "Country" && variable.file != "country";
            case ExpressionMenu.Scope.Condition:
                return variable.condition > 0;
            default:
                return true;
        }
    }
    #endregion

    private void CreateCategory(string category)
    {
        UIScenarioEditor_TreeCategoryItem item = UIScenarioEditor_CacheManager.instance.treeCategoryItems[categoryCount];
        item.transform.SetParent(itemHolder);
        item.transform.localScale = Vector3.one;
        // The label is the localised category name followed by its match count in parentheses,
        // such as a name then (3). The scale is reset after reparenting.
        item.Init(categoryCount, category, CLocalisationManager.GetText(categoryTextIds[category]) + " (" + categoryVariableCount[category] + ")", false);
        item.gameObject.SetActive(true);
        categoryItems.Add(item);

        item.onClick += CategoryItem_onClick;

        categoryCount++;
    }

    private void CreateVariableRow(EventVariable variable)
    {
        UIScenarioEditor_TreeItem item = UIScenarioEditor_CacheManager.instance.treeItems[itemCount];
        item.transform.SetParent(itemHolder);
        item.transform.localScale = Vector3.one;
        // Starts highlighted when its variable is the current selection, so redraws keep the
        // chosen row marked.
        item.Init(itemCount, variable, CLocalisationManager.GetText(variable.variableString), variable.tooltip, currentVariable == variable);
        item.gameObject.SetActive(true);
        items.Add(item);

        item.onClick += Item_onClick;

        itemCount++;
    }

    /// <summary>
    /// Clicking the expanded category collapses it, and clicking any other category expands that
    /// one instead; either way the list is redrawn.
    /// </summary>
    private void CategoryItem_onClick(int index, string category)
    {
        if (selectedCategory == category)
        {
            //Deselect
            selectedCategory = null;
        }
        else
        {
            selectedCategory = category;
        }

        DrawItems();
    }

    /// <summary>
    /// Moves the highlight to the clicked row and records its variable without a redraw, since only
    /// two rows change state.
    /// </summary>
    private void Item_onClick(UIScenarioEditor_TreeItem item)
    {
        if (selectedTreeItem != null)
        {
            selectedTreeItem.SetSelected(false);
        }

        selectedTreeItem = item;
        selectedTreeItem.SetSelected(true);

        if (currentVariable == item.val) return;

        currentVariable = item.val;
    }

    public void UpdateComplexity(HashSet<string> selectedComplexities)
    {
        // Copies the set so later edits by the caller do not alter the filter, then redraws and
        // rewrites the label.
        this.currentComplexities = new HashSet<string>(selectedComplexities);
        DrawItems();
        RefreshComplexity();
    }

    /// <summary>
    /// Joins the localised names with a comma and a space, so two selected levels give two names
    /// separated by ", ". The order follows HashSet enumeration.
    /// </summary>
    private void RefreshComplexity()
    {
        string complexity = string.Empty;
        foreach (string c in currentComplexities)
        {
            if (complexity.Length > 0)
            {
                complexity += ", ";
            }
            complexity += CLocalisationManager.GetText(languageTagDict[c]);
        }
        complexityLbl.text = complexity;
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The direct cast throws for any other params type. When both handles are set, the fixed
        // handle wins because it is assigned second. Scope and AllowNonNumeric must be set before
        // DrawItems, which filters on them.
        this.param = (UIScenarioEditor_Comp_Event_Select_Variable_WindowParams)parameters;
        if (this.param.variableHandle != null)
        {
            Handle = this.param.variableHandle;
        }
        if (this.param.variableHandleFixed != null)
        {
            Handle = this.param.variableHandleFixed;
        }
        Scope = this.param.Scope;
        AllowNonNumeric = this.param.AllowNonNumeric;
        DrawItems();
        Initialise();

        RefreshComplexity();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        // Unsubscribes row clicks before the pooled rows are reset, so a reused row does not call
        // back into this closed window.
        int imax = items.Count;
        for (int i = 0; i < imax; i++)
        {
            UIScenarioEditor_TreeItem item = items[i];
            item.onClick -= Item_onClick;
        }

        //Reset cache
        UIScenarioEditor_CacheManager.instance.ResetTreeCategoryItems();
        UIScenarioEditor_CacheManager.instance.ResetTreeItems();

        base.FinaliseDestroy();
    }

    public override void ClickedApply()
    {
        // After the base apply, forwards to OnApply on whichever handle type ProcessOpen assigned.
        base.ClickedApply();

        if (Handle is VariableHandle)
        {
            (Handle as VariableHandle).OnApply();
        }
        if (Handle is VariableHandleFixed)
        {
            (Handle as VariableHandleFixed).OnApply();
        }
    }

    public void ClickClose()
    {
        CloseSelf();
    }

    public void ClickChangeComplexity()
    {
        // Passes this window so the filter window can call UpdateComplexity, along with the live
        // current set and the full set of levels.
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_FilterComplexity_Window>(new UIScenarioEditor_Comp_Event_FilterComplexity_WindowParams()
        {
            selectVariableWindow = this,
            options = currentComplexities,
            allOptions = allComplexities
        });
    }
}
