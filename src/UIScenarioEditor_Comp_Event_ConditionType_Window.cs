/*
 * Builds the scenario editor's small pop-up pick lists, one window class per kind of choice, each
 * paired with a WindowParams class that carries the editor object the choice is applied to. Every
 * window follows the same cycle. ProcessOpen stores the cast params and calls DrawItems before the
 * base open runs. DrawItems resets the shared cache manager's selection items and borrows them by
 * index, parents them under itemHolder and subscribes to onClick. The click handler writes the
 * choice back through the params object and usually closes. FinaliseDestroy unsubscribes every
 * borrowed item and resets the shared pool again so the next window starts clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EditorOverlayType = SyntaxHandle.EditorOverlayType;
/// <summary>
/// Lets the user pick what kind of condition or effect to edit, offering different options
/// depending on which handle the params object carries.
/// </summary>
public class UIScenarioEditor_Comp_Event_ConditionType_Window : ScenarioCreatorWindow
{
	/// <summary>
	/// Parent transform that the borrowed pool items are moved under so they appear inside this
	/// window.
	/// </summary>
	public Transform itemHolder;
	/// <summary>
	/// Items borrowed from the shared pool, kept so FinaliseDestroy can remove exactly the handlers
	/// this window added.
	/// </summary>
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_ConditionType_WindowParams param;

    /// <summary>
    /// Localisation keys for each option label; every type put into the options list must have an
    /// entry here, or the indexer throws KeyNotFoundException while drawing.
    /// </summary>
    Dictionary<EditorOverlayType, string> varModeText = new Dictionary<EditorOverlayType, string>{
        {EditorOverlayType.Variable, "UI_Event_Set_Variable"},
		{EditorOverlayType.Tech, "UI_Event_Set_Tech_Trigger"},
		{EditorOverlayType.Event, "UI_Event_Set_Event_Trigger"},
        {EditorOverlayType.News, "UI_Set_News_Popup"},
		};

	void DrawItems()
	{
		// Resets the shared pool before borrowing from it; the items are then taken from index 0
		// upward, so the pool must hold at least as many items as there are options.
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		int count = 0;

        List<EditorOverlayType> options = new List<EditorOverlayType>();

        // The expression handle is checked first, so if both handles are set only the condition
        // options appear; if neither is set the list stays empty and the window opens with no
        // items.
        if (param.expressionHandle != null)
        {
            options.Add(EditorOverlayType.Variable);
			options.Add(EditorOverlayType.Tech);
			options.Add(EditorOverlayType.Event);
            
        }
        else if (param.effectHandle != null)
        {
            options.Add(EditorOverlayType.Variable);
			options.Add(EditorOverlayType.News);
        }

		foreach (EditorOverlayType v in options)
		{
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			// The enum name is passed as the item value and compared back against enum names in
			// Item_onClick, while the localised text is only what the user sees.
			item.Init (count, v.ToString(), CLocalisationManager.GetText(varModeText[v]), false);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
			count++;
		}
	}

	/// <summary>
	/// Each expression or effect action is wrapped in a delegate and handed to SetCloseFunc instead
	/// of being called here; a value that matches no branch registers nothing, but the window still
	/// closes.
	/// </summary>
	void Item_onClick(int index, string val)
	{
        if (param.expressionHandle != null)
        {
            if (val == EditorOverlayType.Variable.ToString())
            {
                SetCloseFunc(delegate ()
                {
                    param.expressionHandle.ClickedEditCurrent();
                });
            }
            else if (val == EditorOverlayType.Event.ToString())
            {
				SetCloseFunc(delegate ()
				{
					param.expressionHandle.ClickedEventTrigger();
				});
			}
			else if (val == EditorOverlayType.Tech.ToString())
			{
				SetCloseFunc(delegate ()
				{
					param.expressionHandle.ClickedTechTrigger();
				});
			}
		}
        else if (param.effectHandle != null)
        {
            if (val == EditorOverlayType.Variable.ToString())
            {
                SetCloseFunc(delegate ()
                {
                    param.effectHandle.ClickedAssignment();
                });
            }
            else if (val == EditorOverlayType.News.ToString())
            {
				SetCloseFunc(delegate ()
				{
					param.effectHandle.ClickedSetNews();
				});
			}
		}

        // Runs after every branch, so any click closes the window whether or not a close action
        // was registered.
        CloseSelf();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		// The cast assumes the caller opened this window with its matching params type; another
		// WindowParams subclass throws InvalidCastException here.
		param = (UIScenarioEditor_Comp_Event_ConditionType_WindowParams)parameters;
		// Items are drawn before the base open coroutine is returned, so the list is filled by the
		// time the open transition starts.
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	/// <summary>
	/// Handlers must be removed before the pool is reset, because the same pooled items are reused
	/// by the next window and would otherwise still call into this one.
	/// </summary>
	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	/// <summary>
	/// Closes without applying a choice.
	/// </summary>
	public void ClickClose()
	{
		CloseSelf();
	}
}
/// <summary>
/// Lists the bracket dropdown's own items and writes the picked one back to that dropdown.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_BracketSelection_Window : ScenarioCreatorWindow
{
	public Transform itemHolder;
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_Expression_BracketSelection_WindowParams param;

	void DrawItems()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		int count = 0;

		foreach (string v in param.bracketSelection.dropdown.items)
		{
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			// Marks as selected the item whose text equals the dropdown's current value; the
			// string serves as both value and label.
			item.Init (count, v, v, param.bracketSelection.dropdown.currentValue == v);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
			count++;
		}
	}

	/// <summary>
	/// Sets both currentValue and value to the pick, then calls SelectedCount on the owning bracket
	/// dropdown before closing.
	/// </summary>
	void Item_onClick(int index, string val)
	{
		param.bracketSelection.dropdown.currentValue =  val;
		param.bracketSelection.dropdown.value = val;
		param.bracketSelection.SelectedCount ();
		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_Event_Expression_BracketSelection_WindowParams)parameters;
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	public void ClickClose()
	{
		CloseSelf();
	}
}
/// <summary>
/// Carries the bracket dropdown whose item list is shown and whose value is updated.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_BracketSelection_WindowParams : WindowParams
{
	public BracketDropdown bracketSelection;
}
/// <summary>
/// Lets the user choose how a numeric value is given: as a literal, a random value or a variable.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_Numeric_Window : ScenarioCreatorWindow
{
	public Transform itemHolder;
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_Expression_Numeric_WindowParams param;

	/// <summary>
	/// Labels for each VariableMode; DrawItems walks every value of that enum, so each one needs an
	/// entry here.
	/// </summary>
	Dictionary<VariableHandle.VariableMode, string> varModeText = new Dictionary<VariableHandle.VariableMode, string>{
		{VariableHandle.VariableMode.Literal, "UI_Event_Literal_Value"},
		{VariableHandle.VariableMode.Random, "UI_Event_Random_Value"},
		{VariableHandle.VariableMode.Variable, "UI_Variable"},
	};

	void DrawItems()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		int count = 0;
		
		// The list comes from the enum itself, so the number of options equals the number of
		// VariableMode values and the pool must cover that count.
		var values = EnumUtil.GetValues<VariableHandle.VariableMode>();
		foreach (var v in values)
		{
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			item.Init (count, v.ToString(), CLocalisationManager.GetText(varModeText[v]), false);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
			count++;
		}
	}

	/// <summary>
	/// Literal and Random are applied right away, while the variable choice is deferred through
	/// SetCloseFunc; every click then closes the window.
	/// </summary>
	void Item_onClick(int index, string val)
	{
		if (val == VariableHandle.VariableMode.Literal.ToString()) {
			param.variableHandle.ClickedLiteral ();
		} else if (val == VariableHandle.VariableMode.Random.ToString()) {
			param.variableHandle.ClickedRandom ();
		} else if (val == VariableHandle.VariableMode.Variable.ToString()) {
            SetCloseFunc(delegate () 
            {
                param.variableHandle.ClickedVariable ();
            });
		}

		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_Event_Expression_Numeric_WindowParams)parameters;
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	public void ClickClose()
	{
		CloseSelf();
	}
}
/// <summary>
/// Carries the variable handle that receives the chosen mode.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_Numeric_WindowParams : WindowParams
{
	public VariableHandle variableHandle;
}
/// <summary>
/// Lets the user pick one of the four arithmetic operators for an operator dropdown.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_OperatorSelection_Window : ScenarioCreatorWindow
{
	public Transform itemHolder;
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_Expression_OperatorSelection_WindowParams param;

	/// <summary>
	/// Fixed operator choices shown in this order; each string serves as both the value and the
	/// label.
	/// </summary>
	List<string> operatorList = new List<string> {
		"+",
		"-",
		"*",
		"/",
	};

	void DrawItems()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		int count = 0;

		foreach (string v in operatorList)
		{
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			// Highlights the operator that equals the dropdown's current value.
			item.Init (count, v, v, param.operatorSelection.dropdown.currentValue == v);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
			count++;
		}
	}

	/// <summary>
	/// Only currentValue is updated here, unlike the bracket window, which also sets value and
	/// calls SelectedCount.
	/// </summary>
	void Item_onClick(int index, string val)
	{
		param.operatorSelection.dropdown.currentValue =  val;
		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_Event_Expression_OperatorSelection_WindowParams)parameters;
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	public void ClickClose()
	{
		CloseSelf();
	}
}
/// <summary>
/// Carries the operator dropdown that is read for the current value and updated on click.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_OperatorSelection_WindowParams : WindowParams
{
	public OperatorDropdown operatorSelection;
}
/// <summary>
/// Shows a list of countries, taken from the ids in the params, sorted by localised name; a pick
/// sets the selection component to a country.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_Selection_Window : ScenarioCreatorWindow
{
	public Transform itemHolder;
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_Expression_Selection_WindowParams param;

	void DrawItems()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		
		// Copies the incoming ids so the lookup loop reads a private list rather than the
		// caller's.
		List<string> countries = new List<string>(param.values);

		List<CountryData> cDatas = new List<CountryData>();
		int iFilteredCount = countries.Count;
		for (int i = 0; i < iFilteredCount; i++)
		{
			CountryData cid;
			// Looks up each id in the current scenario's world lab when there is one, and
			// otherwise through WorldLab.FindCountry.
			if (ScenarioCreator.instance.currentScenario.worldLab != null)
			{
				cid = ScenarioCreator.instance.currentScenario.worldLab.FindCountryById (countries [i]);
			}
			else
			{
				cid = WorldLab.FindCountry (countries[i]);
			}

			// Ids with no matching country are dropped; for example, ids A, B and C where B is not
			// found give two items, indexed 0 and 1.
			if (cid != null)
			{
				cDatas.Add (cid);
			}
		}
		//alphabetic sort
		cDatas.Sort ((c1, c2) => CLocalisationManager.GetText(c1.title.value, true).CompareTo (CLocalisationManager.GetText(c2.title.value, true)));

		// The count is taken again after filtering, so the pool indices and item indices follow
		// the sorted country order with no gaps.
		iFilteredCount = cDatas.Count;

		for (int i = 0; i < iFilteredCount; i++)
		{
			CountryData cd = cDatas [i];

			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [i];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			// The country id is the value sent on click, and the localised title is the label the
			// list was sorted by.
			item.Init (i, cd.id.value, CLocalisationManager.GetText(cd.title.value, true), false);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
		}
	}

	void Item_onClick(int index, string val)
	{
        // Sets the type before the value, so the component stores the id as a country selection.
        param.comp.currentType = UIScenarioEditor_Comp_Event_Selection.Type.Country;
        param.comp.currentValue = val;

        CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_Event_Expression_Selection_WindowParams)parameters;
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	public void ClickClose()
	{
		CloseSelf();
	}
}
/// <summary>
/// Carries the selection component to update and the country ids to offer.
/// </summary>
public class UIScenarioEditor_Comp_Event_Expression_Selection_WindowParams : WindowParams
{
	public UIScenarioEditor_Comp_Event_Selection comp;
	public List<string> values;
}
/// <summary>
/// Shows the variable complexity categories as toggles that filter the variable selection window;
/// clicking does not close it.
/// </summary>
public class UIScenarioEditor_Comp_Event_FilterComplexity_Window : ScenarioCreatorWindow
{
    public Transform itemHolder;
    List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
    UIScenarioEditor_Comp_Event_FilterComplexity_WindowParams param;

    Dictionary<string, string> languageTagDict = new Dictionary<string, string>{
        {"basic", "UI_Event_Variable_Category_Basic"},
        {"advanced", "UI_Event_Variable_Category_Advanced"},
        {"super advanced", "UI_Event_Variable_Category_Super_Advanced"},
    };
    List<string> currentComplexities;

    void DrawItems()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
        int count = 0;

        HashSet<string> allOptions = param.allOptions;

        // Each entry in allOptions must be one of the three keys in languageTagDict, or the label
        // lookup throws.
        foreach (string v in allOptions)
        {
            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[count];
            item.transform.SetParent (itemHolder);
            item.transform.localScale = Vector3.one;
            // An item starts selected when its category is already in the active options set.
            item.Init (count, v, CLocalisationManager.GetText(languageTagDict[v]), param.options.Contains(v));
            item.gameObject.SetActive (true);
            items.Add (item);
            item.onClick += Item_onClick;
            count++;
        }
    }

    /// <summary>
    /// Toggles the clicked category in the shared options set, adding it if absent and removing it
    /// if present.
    /// </summary>
    void Item_onClick(int index, string val)
    {
        if (param.options.Contains(val))
        {
            param.options.Remove(val);
        }
        else 
        {
            param.options.Add(val);
        }

        // Sends the updated set to the variable selection window after every toggle, so the filter
        // changes while this window stays open.
        param.selectVariableWindow.UpdateComplexity(param.options);
    }

    protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_Comp_Event_FilterComplexity_WindowParams)parameters;
        DrawItems ();
        return base.ProcessOpen (parameters, dir);
    }

    internal override void FinaliseDestroy ()
    {
        for(int i=0; i< items.Count; ++i)
        {
            var item = items [i];
            item.onClick -= Item_onClick;
        }
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
        base.FinaliseDestroy ();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
/// <summary>
/// allOptions lists every category shown; options is the active subset, which this window changes
/// in place.
/// </summary>
public class UIScenarioEditor_Comp_Event_FilterComplexity_WindowParams : WindowParams
{
    public UIScenarioEditor_Comp_Event_Select_Variable_Window selectVariableWindow;
    public HashSet<string> allOptions;
    public HashSet<string> options;
}
/// <summary>
/// Offers the ways to add a condition or an outcome, depending on the scope, and forwards the pick
/// to the matching panel.
/// </summary>
public class UIScenarioEditor_Comp_Event_SelectConditionType_Window : ScenarioCreatorWindow
{
	public Transform itemHolder;
	List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
	UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams param;

    Dictionary<Type, string> varModeText = new Dictionary<Type, string>{
		{Type.AddAndCondition, "UI_Event_Add_And_Condition"},
		{Type.AddOrCondition, "UI_Event_Add_Or_Condition"},
		{Type.AddOutcome, "UI_Event_Add_Always_Outcome"},
		{Type.AddIfCondition, "UI_Event_Add_If_Outcome"},
		{Type.AddElseIfCondition, "UI_Event_Add_Else_If_Outcome"},
		{Type.AddElseCondition, "UI_Event_Add_Else_Outcome"},
	};

	void DrawItems()
	{
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		int count = 0;

        List<Type> options = new List<Type>();

        // Global and Local scopes give the same choices: And always, and Or only when the
        // condition panel's ElsesValid is true. Outcome gives Always and If, plus Else If and Else
        // when the outcome panel's ElsesValid is true.
        switch (param.Scope)
        {
            case ExpressionMenu.Scope.Global:
                options.Add(Type.AddAndCondition);
                if(param.conditionPanel.ElsesValid)
                {
                    options.Add(Type.AddOrCondition);
                }
                break;
            case ExpressionMenu.Scope.Local:
                options.Add(Type.AddAndCondition);
                if(param.conditionPanel.ElsesValid)
                {
                    options.Add(Type.AddOrCondition);
                }
                break;
            case ExpressionMenu.Scope.Outcome:
                options.Add(Type.AddOutcome);
                options.Add(Type.AddIfCondition);
                if (param.outcomePanel.ElsesValid)
				{
                    options.Add(Type.AddElseIfCondition);
                }
                if (param.outcomePanel.ElsesValid)
				{
                    options.Add(Type.AddElseCondition);
                }  
                break;

        }

        foreach (Type v in options)
		{
			UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems [count];
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			item.Init (count, v.ToString(), CLocalisationManager.GetText(varModeText[v]), false);
			item.gameObject.SetActive (true);
			items.Add (item);
			item.onClick += Item_onClick;
			count++;
		}
	}

	/// <summary>
	/// Condition choices call the condition panel and outcome choices call the outcome panel, so
	/// the params must hold the panel that matches the scope the window was opened with.
	/// </summary>
	void Item_onClick(int index, string val)
	{
        if (val == Type.AddAndCondition.ToString())
        {
            param.conditionPanel.ClickedAddAnd();
        }
        else if (val == Type.AddOrCondition.ToString())
        {
            param.conditionPanel.ClickedAddOr();
        }
        else if (val == Type.AddOutcome.ToString())
        {
            param.outcomePanel.ClickedAddAlways();
        }
        else if (val == Type.AddIfCondition.ToString())
        {
            param.outcomePanel.ClickedAddIf();
        }
        else if (val == Type.AddElseIfCondition.ToString())
        {
            param.outcomePanel.ClickedAddElseIf();
        }
        else if (val == Type.AddElseCondition.ToString())
        {
            param.outcomePanel.ClickedAddElse();
        }

        // Each click closes the window after its panel action has run.
        CloseSelf();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		param = (UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams)parameters;
		DrawItems ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy ()
	{
		for(int i=0; i< items.Count; ++i)
		{
			var item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	public void ClickClose()
	{
		CloseSelf();
	}

    /// <summary>
    /// Option kinds for this window; their names are used as item values and matched again on
    /// click.
    /// </summary>
    public enum Type
    {
        AddAndCondition,
        AddOrCondition,
        AddOutcome,
        AddIfCondition,
        AddElseIfCondition,
        AddElseCondition
    }

}
/// <summary>
/// Scope decides which options appear; conditionPanel serves the Global and Local scopes and
/// outcomePanel serves the Outcome scope.
/// </summary>
public class UIScenarioEditor_Comp_Event_SelectConditionType_WindowParams : WindowParams
{
	public ExpressionMenu.Scope Scope;
	public ConditionPanel conditionPanel;
	public OutcomePanel outcomePanel;
}
/// <summary>
/// Carries the parameters passed when opening the variable selection window: a variable handle, a
/// fixed variable handle, the scope and whether non-numeric variables may be offered.
/// </summary>
public class UIScenarioEditor_Comp_Event_Select_Variable_WindowParams : WindowParams
{
	public VariableHandle variableHandle;
	public VariableHandleFixed variableHandleFixed;
	public ExpressionMenu.Scope Scope;
	public bool AllowNonNumeric;
}
