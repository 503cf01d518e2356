using System.Collections.Generic;
using UnityEngine;

public class ExpressionBlockContainer : BlockContainer {
	[Tooltip ("Inline handle that mirrors the handle of the first expression block for when this container contains only one element.")]
	[SerializeField] protected ExpressionHandle inlineCondition;

	/// Localisation tags
	[Header ("Localisation Tags")]
	[SerializeField] protected string firstElementTag = "UI_Either";
	[SerializeField] protected string otherElementTag = "UI_Or";

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	/// Get/Set state from SyntaxTree
	public override EventNode SyntaxTree {
		get {
			// Combine the trees of the child blocks
			List<EventNode> children = new List<EventNode> ();
			// With one child the inline handle holds the live tree, since the table row is hidden
			// while collapsed.
			if (this.children.Count == 1) {
				children.Add (inlineCondition.SyntaxTree);
			} else {
				foreach (Block block in this.children) {
					children.Add (block.SyntaxTree);
				}
			}
			return new EventNode ("operator", "or", children);
		}
		set {
			// Rebuilds the blocks from the tree; the first child is then copied to the inline
			// handle and the first block so both views agree.
			Clear ();
			// Create children for each child of the tree
			foreach (EventNode child in value.Children) {
				AddChildFromSyntaxTree<ExpressionBlock> (child);
			}

			// Pass the tree to the inline editor as well
			if (this.children.Count > 0) {
				inlineCondition.SyntaxTree = value.Children [0];
				this.children [0].SyntaxTree = value.Children [0];
			}
		}
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	/// Serialise ui to a ParameterConditions to write into an expression/condition node
	public static ParameterCondition XMLFromTree (EventNode tree) {
		// If there is no 'or' operator use the inner tree as a single expression block
		if (tree.Children.Count == 1) {
			return ExpressionBlock.XMLFromTree (tree.Children [0]);
		}

		ParameterCondition block = new ParameterCondition () {
			combinationOperation = ParameterCondition.ECombinationOp.OR
		};
		List<ParameterCondition> innerBlocks = new List<ParameterCondition> ();
		// Else every child is combined by 'or' so generate a child block for each one
		foreach (EventNode child in tree.Children) {
			innerBlocks.Add (ExpressionBlock.XMLFromTree (child));
		}
		block.parameterConditions = innerBlocks.ToArray ();
		return block;
	}

	// Serialise a ParameterCondition to an 'or' tree block
	public static EventNode TreeFromXML (ParameterCondition condition) {
		EventNode tree = new EventNode ("operator", "or");
		// Check for no 'or'
		if (condition.combinationOperation != ParameterCondition.ECombinationOp.OR) {
			tree.Children.Add (ExpressionBlock.TreeFromXML (condition));
			return tree;
		}

		// Create a block for each child
		foreach (ParameterCondition child in condition.parameterConditions) {
			tree.Children.Add (ExpressionBlock.TreeFromXML (child));
		}
		return tree;
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public override void Initialise () {
		base.Initialise ();
		inlineCondition.Panel = Panel;
		inlineCondition.Initialise ();
		// Starts hidden; Refresh shows it when the count drops to one.
		inlineCondition.gameObject.SetActive (false);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Display logic
	//
	//-----------------------------------------------------------------------------------------

	public override void Refresh () {
		if (children.Count > 0) {
			// Are we showing the table or the inline element?
			bool single = children.Count == 1;
			// If there is only one element and the inline element is hidden, collapse
			if (single && !inlineCondition.gameObject.activeSelf) Collapse ();
			// If there are more elements and the inline element is shown, expand
			else if (!single && inlineCondition.gameObject.activeSelf) Expand ();
		}
		base.Refresh ();
	}

	private void Expand () {
		inlineCondition.gameObject.SetActive (false);
		table.gameObject.SetActive (true);
		// Copy inline SyntaxTree to the table
		children [0].SyntaxTree = inlineCondition.SyntaxTree;
	}

	private void Collapse () {
		inlineCondition.gameObject.SetActive (true);
		table.gameObject.SetActive (false);
		// Copy the table SyntaxTree to inline
		inlineCondition.SyntaxTree = children [0].SyntaxTree;
	}

	/// <summary>
	/// Keeps the first block in step with edits made in the inline view.
	/// </summary>
	private void InlineUpdated (SyntaxHandle handle) {
		children [0].SyntaxTree = handle.SyntaxTree;
	}

	protected override void RelabelChild (Block child, int index) {
		base.RelabelChild (child, index);
		child.Description = index == 0 ? firstElementTag : otherElementTag;
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Move down/up
	//
	//-----------------------------------------------------------------------------------------

	public override bool MoveChildUp (Block child) {
		// Move within this container if not the first element
		if (child != First) return base.MoveChildUp (child);
		// Else transfer this child to the parent conditions or block above, if there is one
		OrBlock parent = transform.parent.parent.GetComponent<OrBlock> ();
		OrBlock aboveParent = parent.Container.ChildAbove (parent) as OrBlock;
		if (aboveParent == null) return false;
		// The false/true flag differs between moving up and moving down, and presumably chooses
		// which end of the target container receives the block.
		aboveParent.Expressions.ParentBlock (child, false);
		aboveParent.Expressions.Refresh ();
		return true;
	}

	public override bool MoveChildDown (Block child) {
		// Move within this container if not the last element
		if (child != Last) return base.MoveChildDown (child);
		// Else transfer this child to the parent conditions or block below, if there is one
		OrBlock parent = transform.parent.parent.GetComponent<OrBlock> ();
		OrBlock belowParent = parent.Container.ChildBelow (parent) as OrBlock;
		if (belowParent == null) return false;
		belowParent.Expressions.ParentBlock (child, true);
		belowParent.Expressions.Refresh ();
		return true;
	}
}
