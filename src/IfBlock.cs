/*
 * Edits and converts a full if / else-if / else chain. As a tree, the if node holds a condition,
 * the effects and an "elses" subtree. As records, it becomes a flat list with the IF record first,
 * followed by each ELSEIF and ELSE record in order. The Else property tracks the single else
 * block, so adding another replaces the existing one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An if / else if / else structure.
/// </summary>
public class IfBlock : OutcomeBlock
{
	#region UI Elements
	[Header("UI Elements")]
	[SerializeField] protected Transform table;
	[SerializeField] protected ConditionHandle condition;
	[SerializeField] protected ElseBlockContainer elses;
	#endregion

	#region Public Fields
	/// <summary>
	/// Else is set by AddElseBlock and when the blocks are rebuilt from a syntax tree.
	/// </summary>
	public ElseBlockContainer Elses => elses;
	public ElseBlock Else { get; private set; }
	#endregion

	#region Syntax Tree
	// Static methods.
	public static List<EventOutcome> XMLFromTree(EventNode tree)
	{
		var outcomes = new List<EventOutcome>();

		var outcome = ConditionEditorOverlay.XMLFromTree(tree.Find("condition"));
		outcome.logicalOp = EventOutcome.ELogicalOp.IF;

		outcome.localEffect = new LocalEffect();
		outcome.localEffect.parameterEffects = EffectBlockContainer.XMLFromTree(tree.Find("effects"), outcome).ToArray();

		outcomes.Add(outcome);

		// Example: a tree with two else-if branches and an else yields four records, in the order
		// IF, ELSEIF, ELSEIF, ELSE.
		outcomes.AddRange(ElseBlockContainer.XMLFromTree(tree.Find("elses")));

		return outcomes;
	}

	public static EventNode TreeFromXML(List<EventOutcome> outcomes)
	{
		// Requires at least one record, and the first must be the IF. With three records the
		// remaining two go to the elses node through GetRange(1, 2); with one record the elses
		// node is empty.
		var condition = ConditionEditorOverlay.TreeFromXML(outcomes[0]);
		condition.Label = "condition";

		var effects = new List<ParameterEffect>(outcomes[0].localEffect.parameterEffects);
		var effectsNode = EffectBlockContainer.TreeFromXML(effects, outcomes[0]);

		var elses = ElseBlockContainer.TreeFromXML(outcomes.GetRange(1, outcomes.Count - 1));

		var children = new List<EventNode>()
		{
			condition,
			effectsNode,
			elses
		};

		return new EventNode("conditional", "if", children);
	}

	// Public accessors.
	public override EventNode SyntaxTree
	{
		get
		{
			var baseTree = base.SyntaxTree;

			baseTree.Data = "if";
			baseTree.Children.Add(condition.SyntaxTree);
			baseTree.Children.Add(elses.SyntaxTree);

			return baseTree;
		}
		set
		{
			effects.SyntaxTree = value.Find("effects");
			condition.SyntaxTree = value.Find("condition");
			elses.SyntaxTree = value.Find("elses");
			// Searching with includeInactive true also finds an else block whose object is
			// inactive; the result is null when the chain has no else.
			Else = elses.GetComponentInChildren<ElseBlock>(true);
		}
	}
	#endregion

	#region UI
	public virtual void Update()
	{
		Refresh();
	}

	public override void Initialise()
	{
		base.Initialise();

		condition.Panel = Panel;
		condition.Initialise();

		// The else container gets the same panel as the condition before it initialises.
		elses.Panel = Panel;
		elses.Initialise();
	}

	public override void Refresh()
	{
		base.Refresh();
	}
	#endregion

	public ElseIfBlock AddElseIfBlock()
	{
		return elses.InstantiateBlock<ElseIfBlock>(false);
	}

	/// <summary>
	/// Instantiate an else block, deleting any existing one first.
	/// </summary>
	public ElseBlock AddElseBlock()
	{
		// Deleting the existing block first keeps at most one else block in the chain.
		if (Else != null) Else.ClickedDelete();
		Else = elses.InstantiateBlock<ElseBlock>(false);
		return Else;
	}
}
