using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/*
 * Handles are objects that show the current Syntax tree state.
 * Clicking a handle opens an editor overlay,
 * which displays a copy of the Syntax tree that can be edited.
 * The editor returns an updated Syntax tree to the handle on close.
 */

public class SyntaxHandle : MonoBehaviour {
	[Header ("SyntaxHandle UI Elements")]
	[SerializeField] protected TextMeshProUGUI summary;
	public BlockPanel Panel { get; set; }

	public enum EditorOverlayType {
		Expression,
		Tech,
		Event,
		Assignment,
		News,
		Variable,
		Condition
	}
	/// <summary>
	/// Null until Initialise runs, so Refresh and HasCurrent must not be reached before then.
	/// </summary>
	private EventNode _syntaxTree;
	/// Stack containing replaced SyntaxTree's in order of creation, index 0 being most recent
	protected Stack<EventNode> history = new Stack<EventNode> ();

	public virtual string Label {
		get { return "no label"; }
	}

	protected virtual bool HasCurrent {
		get { return !SyntaxTree.IsNull; }
	}

	/// <summary>
	/// Every assignment refreshes the summary text, including restores from Undo.
	/// </summary>
	public virtual EventNode SyntaxTree {
		get { return _syntaxTree; }
		set {
			_syntaxTree = value;
			Refresh ();
		}
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public virtual void Initialise () {
		SyntaxTree = new EventNode ("null");
	}

	/// Updates graphics in accordance with the current SyntaxTree
	public virtual void Refresh() {
		
		/// Display syntax tree info
		string summaryString = _syntaxTree.Summary ();
		// Only the "Empty" summary is treated as a localisation key; any other summary is shown
		// verbatim.
		if (summaryString == "Empty") {
			summary.text = CLocalisationManager.GetText (summaryString);
		} else {
			summary.text = summaryString;
		}
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Transaction Stack
	//
	//-----------------------------------------------------------------------------------------

	/// Adds the current SyntaxTree to the stack to allow it to be retained
	public void Save () {
		// Pushes the current tree before it is replaced, so Undo can bring it back; a null tree is
		// never pushed.
		if (_syntaxTree != null) history.Push (SyntaxTree);
	}

	/// Restores the previous SyntaxTree, removing it from the stack
	public void Undo () {
		// With an empty history this does nothing and the current tree stays.
		if (history.Count > 0) SyntaxTree = history.Pop ();
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Open Editors
	//
	//-----------------------------------------------------------------------------------------
	public virtual void OpenEditor (EditorOverlayType type, ExpressionMenu.Scope Scope) { 
		switch (type) {
		case EditorOverlayType.Expression:
			
			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Condition_Expression_Window> (new UIScenarioEditor_Event_Condition_Expression_WindowParams {
				handle = this,
				Scope = Scope
			});


			break;
		case EditorOverlayType.Variable:
			
			// The cast yields null when this handle is not a VariableHandle, and the window then
			// receives no variable handle.
			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Select_Variable_Window> (new UIScenarioEditor_Comp_Event_Select_Variable_WindowParams {
				variableHandle = this as VariableHandle
			});
			break;
		case EditorOverlayType.Tech:

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Condition_TechTriggers_Window> (new UIScenarioEditor_Event_Condition_TechTriggers_WindowParams {
				handle = this
			});
			break;
		case EditorOverlayType.Event:

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Condition_EventTriggers_Window> (new UIScenarioEditor_Event_Condition_EventTriggers_WindowParams {
				handle = this
			});
			break;
		case EditorOverlayType.Assignment:

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Outcome_Expression_Window>(new UIScenarioEditor_Event_Outcome_Expression_WindowParams {
				handle = this
			});
			break;
		case EditorOverlayType.News: 

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Outcome_NewsTrigger_Window> (new UIScenarioEditor_Event_Outcome_NewsTrigger_WindowParams {
				handle = this
			});
			break;
		case EditorOverlayType.Condition:

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Event_Outcome_Condition_Window> (new UIScenarioEditor_Event_Outcome_Condition_WindowParams {
				handle = this
			});
			break;
		}
	}

	/// <summary>
	/// Only the Variable type opens anything here; other types are ignored.
	/// </summary>
	public virtual void OpenVariableEditor (EditorOverlayType type, ExpressionMenu.Scope Scope, bool AllowNonNumeric) {
		switch (type) {
		case EditorOverlayType.Variable:

			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Select_Variable_Window> (new UIScenarioEditor_Comp_Event_Select_Variable_WindowParams {
				variableHandle = this as VariableHandle,
				Scope = Scope,
				AllowNonNumeric = AllowNonNumeric
			});

			break;
		}
	}

	/// <summary>
	/// The type argument is ignored; this always opens the variable window for a fixed variable
	/// handle.
	/// </summary>
	public virtual void OpenVariableFixedEditor (EditorOverlayType type, ExpressionMenu.Scope Scope, bool AllowNonNumeric) {
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Select_Variable_Window> (new UIScenarioEditor_Comp_Event_Select_Variable_WindowParams {
			variableHandleFixed = this as VariableHandleFixed,
			Scope = Scope,
			AllowNonNumeric = AllowNonNumeric
		});
	}
}
