/*
 * Top-level list of a condition panel, in which each child is an OrBlock and the children are
 * joined by "and". SyntaxTree builds an "and" node from every child's tree; setting it clears the
 * container and adds one OrBlock for each child node. The static pair maps that "and" node to and
 * from a list of ParameterConditions, one for each OrBlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrBlockContainer : BlockContainer {
	/// Localisation tags
	[Header ("Localisation Tags")]
	[SerializeField] protected string firstElementTag = "UI_If";
	[SerializeField] protected string otherElementTag = "UI_And";
	/// <summary>
	/// This is true as soon as any child is an OrBlock; an empty container gives false.
	/// </summary>
	public bool ElsesValid {
		get {
			foreach (Block block in children) {
				if ((block as OrBlock) != null) return true;
			}
			return false;
		}
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static List<ParameterCondition> XMLFromTree (EventNode tree) {
		List<ParameterCondition> conditionItems = new List<ParameterCondition> ();
		// This makes one ParameterCondition per child node. A childless tree gives an empty list,
		// which ConditionPanel then turns into null.
		foreach (EventNode child in tree.Children) {
			conditionItems.Add (OrBlock.XMLFromTree (child));
		}
		return conditionItems;
	}

	public static EventNode TreeFromXML (IEnumerable<ParameterCondition> parameterConditions) {
		// Empty input gives an "and" node with no children.
		EventNode tree = new EventNode ("operator", "and");
		foreach (var parameterCondition in parameterConditions) {
			tree.Children.Add (OrBlock.TreeFromXML (parameterCondition));
		}
		return tree;
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	/// Get/Set state from SyntaxTree
	public override EventNode SyntaxTree {
		get { 
			// Combine the trees of the child blocks
			EventNode tree = new EventNode ("operator", "and");
			foreach (Block block in children) {
				tree.Children.Add (block.SyntaxTree);
			}
			return tree;
		}
		set {
			// Clear runs first so that the old blocks are not kept beside the ones rebuilt from
			// the new tree.
			Clear ();
			// Create children for each child of the tree
			foreach (EventNode child in value.Children) {
				AddChildFromSyntaxTree<OrBlock> (child);
			}
		}
	}

	protected override void RelabelChild (Block child, int index) {
		base.RelabelChild (child, index);
		// The first row gets firstElementTag and each later row gets otherElementTag, so three
		// rows read "UI_If", "UI_And", "UI_And" with the defaults.
		if (index == 0) {
			child.Description = firstElementTag;
		} else {
			child.Description = otherElementTag;
		}
	}
}
