/*
 * Converts an else branch between its editor block, a syntax-tree node and an ELSE outcome record.
 * The node holds one child labelled "effects", and the record holds only the effect list, with no
 * condition.
 */
using System.Collections.Generic;

/// <summary>
/// The else section of an if / else if / else structure.
/// </summary>
public class ElseBlock : OutcomeBlock
{
	#region Syntax Tree
	public static EventOutcome XMLFromTree(EventNode tree)
	{
		var outcome = new EventOutcome();

		outcome.logicalOp = EventOutcome.ELogicalOp.ELSE;
		outcome.localEffect = new LocalEffect();
		// The effects are converted with this outcome passed along, so each effect is built
		// against the record that owns it.
		outcome.localEffect.parameterEffects = EffectBlockContainer.XMLFromTree(tree.Find("effects"), outcome).ToArray();

		return outcome;
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		var effects = new List<ParameterEffect>(outcome.localEffect.parameterEffects);
		var effectsNode = EffectBlockContainer.TreeFromXML(effects, outcome);
		effectsNode.Label = "effects";

		var children = new List<EventNode>()
		{
			effectsNode
		};

		return new EventNode("conditional", "else", children);
	}

	public override EventNode SyntaxTree
	{
		get
		{
			var baseTree = base.SyntaxTree;

			// The base tree arrives tagged "unspecified", and renaming it is what lets
			// ElseBlockContainer's setter recognise the node as an else.
			baseTree.Data = "else";

			return baseTree;
		}
		set
		{
			base.SyntaxTree = value;
		}
	}
	#endregion
}
