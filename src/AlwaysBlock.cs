/*
 * Converts an unconditional outcome between the saved EventOutcome form and the editor's EventNode
 * tree, and builds the same tree shape for the live block from its effects container. In both
 * directions the effect list is handled by EffectBlockContainer. The outcome goes along with it so
 * that a news entry can be read from, or written into, the outcome itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlwaysBlock : OutcomeBlock
{
    public static EventOutcome XMLFromTree(EventNode tree)
    {
        EventOutcome outcome = new EventOutcome();
        outcome.logicalOp = EventOutcome.ELogicalOp.ALWAYS;
        outcome.localEffect = new LocalEffect();
        // The outcome is passed in so the news node can write its fields into it. The node that
        // Find returns may lose its news child along the way.
        outcome.localEffect.parameterEffects = EffectBlockContainer.XMLFromTree(tree.Find("effects", true), outcome).ToArray();
        return outcome;
    }
    public static EventNode TreeFromXML(EventOutcome outcome)
    {
        EventNode tree = new EventNode("conditional", "always");
        // Copied into a List because EffectBlockContainer.TreeFromXML takes a List rather than the
        // stored array.
        List<ParameterEffect> effectList = new List<ParameterEffect>(outcome.localEffect.parameterEffects);
        tree.Children.Add(EffectBlockContainer.TreeFromXML(effectList, outcome));
        return tree;
    }
    public override EventNode SyntaxTree
    {
        get
        {
            EventNode tree = new EventNode("conditional", "always");
            tree.Children.Add(effects.SyntaxTree);
            return tree;
        }

        set
        {
            effects.SyntaxTree = value.Find("effects", true);
        }
    }
}
