/*
 * Handle for a single expression inside a condition. The static pair picks a converter by content:
 * tree nodes of type "function" with data "triggers.event" or "triggers.tech" go to the matching
 * trigger window, a null tree becomes an empty ParameterCondition, and the rest go to the
 * expression editor. On the XML side, the first inner condition that carries an event or tech
 * trigger decides the converter. Each click handler first calls Save to push the current tree onto
 * the history stack, then keeps or replaces the tree and opens the matching editor overlay.
 */
using TMPro;
using UnityEngine;

public class ExpressionHandle : BlockHandle {
	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static ParameterCondition XMLFromTree (EventNode tree) {
		// The trigger checks come before the null check and the general case, so trigger functions
		// never reach ExpressionEditorOverlay.
		if (tree.Type == "function" && tree.Data == "triggers.event")
			return UIScenarioEditor_Event_Condition_EventTriggers_Window.XMLFromTree (tree);
		if (tree.Type == "function" && tree.Data == "triggers.tech")
			return UIScenarioEditor_Event_Condition_TechTriggers_Window.XMLFromTree (tree);
		// An empty handle serialises as a default ParameterCondition instead of going to the
		// expression editor.
		if (tree.IsNull) return new ParameterCondition ();
		return ExpressionEditorOverlay.XMLFromTree (tree);
	}

	public static EventNode TreeFromXML (ParameterCondition condition) {
		// Check For inner triggers
		bool event_trigger = false;
		bool tech_trigger = false;
		// A plain expression can have no inner conditions, so the scan only runs when the array is
		// present.
		if (condition.parameterConditions != null) {
			// The scan stops at the first inner condition holding either trigger, and the event
			// trigger is checked before the tech trigger. For example, if inner[0] has only a
			// techTrigger and inner[1] has an eventTrigger, the result is tech.
			foreach (ParameterCondition inner in condition.parameterConditions) {
				if (inner.eventTrigger != null) {
					event_trigger = true;
					break;
				}
				if (inner.techTrigger != null) {
					tech_trigger = true;
					break;
				}
			}
		}
		// Only the inner conditions are scanned; a trigger set on the condition itself does not
		// steer this choice.
		if (event_trigger)
			return UIScenarioEditor_Event_Condition_EventTriggers_Window.TreeFromXML (condition);
		if (tech_trigger)
			return UIScenarioEditor_Event_Condition_TechTriggers_Window.TreeFromXML (condition);
		return UIScenarioEditor_Event_Condition_Expression_Window.TreeFromXML (condition);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public override void Initialise () {
		base.Initialise ();
		
	}

	// Open the appropriate overlay depending on the tree
	private void OpenExpressionEditor () {
		// The scope comes from the outcome-condition window while it has an instance, and from the
		// event core window otherwise.
		OpenEditor (EditorOverlayType.Expression, UIScenarioEditor_Event_Outcome_Condition_Window.instance != null ? UIScenarioEditor_Event_Outcome_Condition_Window.instance.Scope : UIScenarioEditor_EventCore_Window.instance.Scope);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Ui Events
	//
	//-----------------------------------------------------------------------------------------

	public void ClickedDropdown () {
	}

	// Edit the current tree if it is set, or create a preset and edit it
	public void ClickedEditCurrent () {
		// Save pushes the current tree first, so Undo can bring it back after one of the branches
		// below replaces it.
		Save ();
		if (SyntaxTree.IsNull) { 
			ClickedExpressionPreset ();
		} else if (SyntaxTree.Data == "triggers.tech") {
			OpenEditor (EditorOverlayType.Tech, UIScenarioEditor_EventCore_Window.instance.Scope);
		} else if (SyntaxTree.Data == "triggers.event") {
			OpenEditor (EditorOverlayType.Event, UIScenarioEditor_EventCore_Window.instance.Scope);
		} else {
			OpenExpressionEditor ();
		}
	}

	// Replace the current tree with a preset expression and open the editor
	public void ClickedExpressionPreset () {
		Save ();
		SyntaxTree = ExpressionEditorOverlay.BlankTree;
		OpenExpressionEditor ();
	}

	public void ClickedRandomChancePreset () {
		Save ();
		SyntaxTree = ExpressionEditorOverlay.RandomTree;
		OpenExpressionEditor ();
	}

	public void ClickedEventTrigger () {
		Save ();
		//Check for at least 2 events. 1 would be the event we will assign this SyntaxTree to so there needs to be one more to pick from
		if (ScenarioCreator.instance.currentScenario.eventsLab.events == null || ScenarioCreator.instance.currentScenario.eventsLab.events.Count < 2) {
			WindowManager.instance.OpenWindowOverlay<SimpleAlertWindow> (new SimpleAlertWindowParams {
				message = CLocalisationManager.GetText ("UI_Add_Event_Trigger_Warning_Text")
			});
		} else {
			SyntaxTree = UIScenarioEditor_Event_Condition_EventTriggers_Window.BlankTree;
			OpenEditor (EditorOverlayType.Event, UIScenarioEditor_EventCore_Window.instance.Scope);
		}
	}

	public void ClickedTechTrigger () {
		Save ();
		// The alert appears only when a diseaseLab exists and has no techs. When diseaseLab is
		// null the test fails, so the tech editor opens.
		if (ScenarioCreator.instance.currentScenario.diseaseLab != null && DiseaseLab.GetAllTechs (ScenarioCreator.instance.currentScenario.diseaseLab).Count == 0) {
			WindowManager.instance.OpenWindowOverlay<SimpleAlertWindow> (new SimpleAlertWindowParams {
				message = CLocalisationManager.GetText ("UI_Add_Tech_Trigger_Warning_Text")
			});
		} else {
			SyntaxTree = UIScenarioEditor_Event_Condition_TechTriggers_Window.BlankTree;
			OpenEditor (EditorOverlayType.Tech, UIScenarioEditor_EventCore_Window.instance.Scope);
		}
	}
}
