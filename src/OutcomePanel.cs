/*
 * Hosts an event's outcome blocks and converts between their records and a "do" node labelled
 * "outcomes". Going from records to a tree, the flat list is split into groups that each begin at
 * an ALWAYS or IF record, and each group becomes one block node. The Clicked methods add blocks to
 * the selected block when it belongs to this panel, and otherwise to the last block in the
 * container.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The outcomes selection panel.
/// </summary>
public class OutcomePanel : BlockPanel
{
	/// <summary>
	/// Validate the placement of if, else if, else blocks.
	/// </summary>
	public bool ElsesValid => (container as ConditionalBlockContainer).ElsesValid;

	#region Syntax Tree
	public static List<EventOutcome> XMLFromTree(EventNode tree)
	{
		var outcomes = new List<EventOutcome>();

		foreach (var child in tree.Children)
		{
			outcomes.AddRange(OutcomeBlock.XMLFromTree(child));
		}

		return outcomes;
	}

	public static EventNode TreeFromXML(IEnumerable<EventOutcome> outcomes)
	{
		var root = new EventNode("do", null, null, "outcomes");
		var current = new List<EventOutcome>();

		// Example: records [IF, ELSEIF, ELSE, ALWAYS, IF] form the groups [IF, ELSEIF, ELSE],
		// [ALWAYS] and [IF]. A list that begins with ELSEIF would form a group that
		// OutcomeBlock.TreeFromXML maps to null.
		foreach (var outcome in outcomes)
		{
			// These outcomes can exist on their own.
			if ((outcome.logicalOp == EventOutcome.ELogicalOp.ALWAYS) || (outcome.logicalOp == EventOutcome.ELogicalOp.IF))
			{
				if (current.Count > 0)
				{
					root.Children.Add(OutcomeBlock.TreeFromXML(current));
				}
				current.Clear();
			}

			// All other outcomes are bundled with previous outcomes.
			current.Add(outcome);
		}

		// The final group is only emitted here, after the loop has ended.
		if (current.Count > 0)
		{
			root.Children.Add(OutcomeBlock.TreeFromXML(current));
		}

		return root;
	}
	#endregion

	public void ClickedAddAlways()
	{
		var always = container.InstantiateBlock<AlwaysBlock>(false);
		if (always != null)
		{
			// Each new always block starts with one effect.
			always.Effects.InstantiateBlock<EffectBlock>(true);
		}
	}

	public void ClickedAddIf()
	{
		var ifBlock = container.InstantiateBlock<IfBlock>(false);
		if (ifBlock != null)
		{
			ifBlock.Effects.InstantiateBlock<EffectBlock>(true);
		}
	}

	/// <summary>
	/// New block type added from button.
	/// </summary>
	public void ClickedAddElseIf()
	{
		UIScenarioEditor_EventCore_Window.instance.DisableAdvancedModeToggle();

		var ifBlock = UIScenarioEditor_EventCore_Window.instance.SelectedBlock as IfBlock;
		if (ifBlock == null || ifBlock.Panel != this)
		{
			// Falls back to the last block, which counts only when it is an if block; otherwise
			// nothing is added.
			if (container.Last != null)
			{
				ifBlock = container.Last as IfBlock;
			}
		}

		if (ifBlock != null)
		{
			var elseIfBlock = ifBlock.AddElseIfBlock();
			if (elseIfBlock != null)
			{
				elseIfBlock.Effects.InstantiateBlock<EffectBlock>(true);
			}
		}
	}

	/// <summary>
	/// New block type added from button.
	/// </summary>
	public void ClickedAddElse()
	{
		UIScenarioEditor_EventCore_Window.instance.DisableAdvancedModeToggle();

		var ifBlock = UIScenarioEditor_EventCore_Window.instance.SelectedBlock as IfBlock;
		if (ifBlock == null || ifBlock.Panel != this)
		{
			if (container.Last != null)
			{
				ifBlock = container.Last as IfBlock;
			}
		}

		// An else is added only when the target if block has none yet, so AddElseBlock never
		// deletes one from here.
		if (ifBlock != null && ifBlock.Else == null)
		{
			var elseBlock = ifBlock.AddElseBlock();
			if (elseBlock != null)
			{
				elseBlock.Effects.InstantiateBlock<EffectBlock>(true);
			}
		}
	}

	public void ClickedAddEffect()
	{
		var outcomeBlock = UIScenarioEditor_EventCore_Window.instance.SelectedBlock as OutcomeBlock;
		if (outcomeBlock == null || outcomeBlock.Panel != this)
		{
			if (container.Last != null)
			{
				// Any outcome block type can receive the new effect, not only if blocks.
				outcomeBlock = container.Last as OutcomeBlock;
			}
		}

		if (outcomeBlock != null)
		{
			outcomeBlock.Effects.InstantiateBlock<EffectBlock>(false);
		}
	}
}
