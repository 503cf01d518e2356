/*
 * Converts an else-if branch between its editor block, a "conditional" node tagged "elseif" and an
 * ELSEIF outcome record. Unlike the else branch it also carries a condition, which is edited
 * through a ConditionHandle and stored in the same record as the effects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The else if section of an if / else if / else structure.
/// </summary>
public class ElseIfBlock : OutcomeBlock
{
	#region UI Elements
	[Header("UI Elements")]
	[SerializeField] protected ConditionHandle condition;
	#endregion

	#region Syntax Tree
	public static EventOutcome XMLFromTree(EventNode tree)
	{
		// The condition overlay creates the record itself, so this call comes first and the
		// operator and effects are filled in on the record it returns.
		var outcome = ConditionEditorOverlay.XMLFromTree(tree.Find("condition"));
		outcome.logicalOp = EventOutcome.ELogicalOp.ELSEIF;

		outcome.localEffect = new LocalEffect();
		outcome.localEffect.parameterEffects = EffectBlockContainer.XMLFromTree(tree.Find("effects"), outcome).ToArray();

		return outcome;
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		var condition = ConditionEditorOverlay.TreeFromXML(outcome);
		condition.Label = "condition";

		var effects = new List<ParameterEffect>(outcome.localEffect.parameterEffects);
		var effectsNode = EffectBlockContainer.TreeFromXML(effects, outcome);

		var children = new List<EventNode>()
		{
			condition,
			effectsNode
		};

		return new EventNode("conditional", "elseif", children);
	}

	public override EventNode SyntaxTree
	{
		get
		{
			var baseTree = base.SyntaxTree;

			baseTree.Data = "elseif";
			// The condition node is appended after the effects node that the base getter already
			// supplied.
			baseTree.Children.Add(condition.SyntaxTree);

			return baseTree;
		}
		set
		{
			effects.SyntaxTree = value.Find("effects");
			condition.SyntaxTree = value.Find("condition");
		}
	}
	#endregion

	public override void Initialise()
	{
		base.Initialise();

		// The condition handle receives this block's panel before its own Initialise runs.
		condition.Panel = Panel;
		condition.Initialise();
	}
}
