/*
 * Holds the else-if and else branches that follow an if, and converts them either to an ordered
 * list of outcome records or to a "do" node labelled "elses". Rebuilding from a tree creates one
 * child block for each recognised branch node. Refresh then moves any else block behind every
 * else-if.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A container for all the else blocks in an if / else if / else structure.
/// </summary>
public class ElseBlockContainer : BlockContainer
{
	#region Syntax Tree
	public static List<EventOutcome> XMLFromTree(EventNode tree)
	{
		var outcomes = new List<EventOutcome>();

		// Each child goes through OutcomeBlock's dispatcher, which returns one record per else-if
		// or else node, so branch order is kept.
		foreach (var child in tree.Children)
		{
			outcomes.AddRange(OutcomeBlock.XMLFromTree(child));
		}

		return outcomes;
	}

	public static EventNode TreeFromXML(List<EventOutcome> outcomes)
	{
		var root = new EventNode("do", "elses", null, "elses");

		foreach (var outcome in outcomes)
		{
			// Records that are neither ELSEIF nor ELSE are skipped without a node.
			if (outcome.logicalOp == EventOutcome.ELogicalOp.ELSEIF)
			{
				root.Children.Add(ElseIfBlock.TreeFromXML(outcome));
			}
			else if (outcome.logicalOp == EventOutcome.ELogicalOp.ELSE)
			{
				root.Children.Add(ElseBlock.TreeFromXML(outcome));
			}
		}

		return root;
	}

	public override EventNode SyntaxTree
	{
		get
		{
			var baseTree = base.SyntaxTree;

			baseTree.Data = "elses";
			baseTree.Label = "elses";

			return baseTree;
		}
		set
		{
			foreach (var child in value.Children)
			{
				// Children whose Data is anything other than "elseif" or "else" create no block.
				if (child.Data == "elseif")
				{
					AddChildFromSyntaxTree<ElseIfBlock>(child);
				}
				else if (child.Data == "else")
				{
					AddChildFromSyntaxTree<ElseBlock>(child);
				}
			}
		}
	}
	#endregion

	public override void Refresh()
	{
		// The else block should always be rendered last
		var elses = new List<ElseBlock>();
		// Example: children [else-if A, else E, else-if B] end up as [A, B, E] once the second
		// loop has re-added E at the end.
		foreach (var child in children)
		{
			var elseBlock = child as ElseBlock;
			if (elseBlock != null) elses.Add(elseBlock);
			child.Parent = null;
		}

		foreach (var elseBlock in elses)
		{
			children.Remove(elseBlock);
			children.Add(elseBlock);
		}

		base.Refresh();
	}

	/// <summary>
	/// The else block is unique and cannot be duplicated.
	/// </summary>
	public override Block DuplicateChild(Block child)
	{
		// No copy is made of an else block; every other child goes through the base duplication.
		if (child is ElseBlock) return null;
		return base.DuplicateChild(child);
	}
}
