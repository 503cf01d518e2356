/*
 * Edits a condition as two sub-trees, global and local, each held by its own ConditionPanel, and
 * joins them under one "and" operator node labelled "condition". The getter reads both panels'
 * trees and labels them, while the setter looks the children up by label and hands each back to
 * its panel. The static pair converts between that tree and an EventOutcome, mapping global to
 * diseaseCondition and local to localCondition through ConditionPanel. BlankTree gives the
 * starting shape, with two "null" children already labelled.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConditionEditorOverlay : HandleEditorOverlay {
	[Header ("Condition Panels")]
	[SerializeField] protected ConditionPanel globalConditionsPanel;
	[SerializeField] protected ConditionPanel localConditionsPanel;
	// Edit buttons
	[SerializeField] protected Button buttonMoveUp;
	[SerializeField] protected Button buttonMoveDown;
	[SerializeField] protected Button buttonDuplicate;
	[SerializeField] protected Button buttonDelete;

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	public override EventNode SyntaxTree {
		get { 
			// Get the sub-trees from the panels
			EventNode tree_global = globalConditionsPanel.SyntaxTree;
			EventNode tree_local = localConditionsPanel.SyntaxTree;
			// Label the sub-trees
			tree_global.Label = "global";
			tree_local.Label = "local";
			// Combine them into a condition node and return the tree
			return new EventNode ("operator", "and", new List<EventNode> { tree_global, tree_local }, "condition");
		}
		set {
			// Pass the tree for each panel through to the panels
			globalConditionsPanel.SyntaxTree = value.Find ("global");
			localConditionsPanel.SyntaxTree = value.Find ("local");
		}
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static EventOutcome XMLFromTree (EventNode tree) {
		return new EventOutcome {
			localCondition = ConditionPanel.XMLFromTreeLocal (tree.Find("local")),
			diseaseCondition = ConditionPanel.XMLFromTreeGlobal (tree.Find("global"))
		};
	}

	public static EventNode TreeFromXML (EventOutcome outcome) {
		EventNode tree = new EventNode ("operator", "and", null, "condition");
		// ConditionPanel turns a null diseaseCondition or localCondition into an empty "and" tree,
		// so both children exist even when the outcome has no conditions.
		EventNode diseaseCondition = ConditionPanel.TreeFromXMLGlobal (outcome.diseaseCondition);
		EventNode localCondition = ConditionPanel.TreeFromXMLLocal (outcome.localCondition);
		diseaseCondition.Label = "global";
		localCondition.Label = "local";
		// Global is added before local, the same order that the getter and BlankTree use.
		tree.Children.Add (diseaseCondition);
		tree.Children.Add (localCondition);
		return tree;
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Data
	//
	//-----------------------------------------------------------------------------------------

	public static EventNode BlankTree {
		// Each read builds new nodes, so a caller can edit the result without changing the tree
		// another caller got.
		get { return new EventNode (
			"operator", "and", 
			new List<EventNode> {
				new EventNode ("null", null, null, "global"),
				new EventNode ("null", null, null, "local")},
			"condition"); 
		}
	}
}
