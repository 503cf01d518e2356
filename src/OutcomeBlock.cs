/*
 * Base for the always, if, else-if and else blocks, owning the effects container they all share.
 * It also holds the static dispatch between node tags and outcome records. Subclasses take the
 * base tree, rename its "unspecified" tag and append their own children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base block type for always, if, else if and else outcomes.
/// </summary>
public class OutcomeBlock : Block
{
	#region UI Elements
	[Header("OutcomeBlock UI Elements")]
	[SerializeField] protected EffectBlockContainer effects;
	#endregion

	public EffectBlockContainer Effects => effects;

	#region Syntax Tree
	public static List<EventOutcome> XMLFromTree(EventNode tree)
	{
		// An unrecognised tag yields null rather than an empty list.
		if (tree.Data == "always")
		{
			var outcome = new List<EventOutcome>();
			outcome.Add(AlwaysBlock.XMLFromTree(tree));
			return outcome;
		}
		else if (tree.Data == "if")
		{
			return IfBlock.XMLFromTree(tree);
		}
		else if (tree.Data == "elseif")
		{
			var outcome = new List<EventOutcome>();
			outcome.Add(ElseIfBlock.XMLFromTree(tree));
			return outcome;
		}
		else if (tree.Data == "else")
		{
			var outcome = new List<EventOutcome>();
			outcome.Add(ElseBlock.XMLFromTree(tree));
			return outcome;
		}
		return null;
	}

	public static EventNode TreeFromXML(List<EventOutcome> outcomes)
	{
		// Only the first record decides the result. ALWAYS converts that record alone, IF hands
		// the whole group to IfBlock, and any other first record yields null.
		if(outcomes[0].logicalOp == EventOutcome.ELogicalOp.ALWAYS)
		{
			return AlwaysBlock.TreeFromXML(outcomes[0]);
		}
		else if(outcomes[0].logicalOp == EventOutcome.ELogicalOp.IF)
		{
			return IfBlock.TreeFromXML(outcomes);
		}
		return null;
	}

	public override EventNode SyntaxTree
	{
		get
		{
			var tree = new EventNode("conditional", "unspecified");
			tree.Children.Add(effects.SyntaxTree);
			return tree;
		}
		set
		{
			effects.SyntaxTree = value.Find("effects");
		}
	}
	#endregion

	public override void Initialise()
	{
		base.Initialise();

		// The effects container is linked to this block and to its panel before it initialises.
		effects.Parent = this;
		effects.Panel = Panel;
		effects.Initialise();
	}
}
