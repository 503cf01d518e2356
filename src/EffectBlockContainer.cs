/*
 * An ordered list of effect blocks for one outcome. It converts between parameter-effect lists and
 * a "do"/"effects" tree, treating a news node apart from the rest. The news entry is stored on the
 * outcome rather than in the effect list. Refresh moves the news block to the front, which matches
 * the order TreeFromXML writes. Singleton containers refuse duplication, and no container lets its
 * last block be removed.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectBlockContainer : BlockContainer {
    [SerializeField]
    protected bool singleton;

    public bool Singleton
    {
        get
        {
            return singleton;
        }
    }

    public bool NewsValid
    {
        get
        {
            // True while the current tree holds no news node, so a news effect may still be added.
            // The whole tree is rebuilt on every read.
            return SyntaxTree.Find("news", false) == null;
        }
    }

    public static List<ParameterEffect> XMLFromTree(EventNode tree, EventOutcome outcome)
    {
        List<ParameterEffect> parameterEffectList = new List<ParameterEffect>();
        EventNode newsTree = tree.Find("news", false);
        if (newsTree != null)
        {
            // The news node is removed from the caller's tree and turned into outcome fields, so
            // it never becomes a ParameterEffect.
            tree.Children.Remove(newsTree);
            UIScenarioEditor_Event_NewsOverlay_Window.XMLFromTree(newsTree, outcome);
        }
        foreach (EventNode child in tree.Children)
        {
            if (child.Label != "news")
            {
                parameterEffectList.Add(EffectBlock.XMLFromTree(child));
            }
        }
        return parameterEffectList;
    }

    public static EventNode TreeFromXML(List<ParameterEffect> effects, EventOutcome outcome)
    {
        EventNode tree = new EventNode("do", "effects", null, "effects");
        // A popupTitle on the outcome marks a stored news entry. It is added as the first child,
        // ahead of the ordinary effects.
        if (outcome.popupTitle != null)
        {
            tree.Children.Add(UIScenarioEditor_Event_NewsOverlay_Window.TreeFromXML(outcome));
        }
        foreach (ParameterEffect effect in effects)
        {
            tree.Children.Add(EffectBlock.TreeFromXML(effect));
        }
        return tree;
    }

    public override EventNode SyntaxTree
    {
        get
        {
            EventNode tree = base.SyntaxTree;
            tree.Type = "do";
            tree.Data = "effects";
            tree.Label = "effects";
            return tree;
        }
        set
        {
            // Adds one EffectBlock per branch on top of any children already present.
            foreach (EventNode branch in value.Children)
            {
                AddChildFromSyntaxTree<EffectBlock>(branch);
            }
        }
    }

    public override void Refresh()
    {
        foreach (Block child in children)
        {
            if (child.SyntaxTree.Find("news", false) != null)
            {
                // The news block is moved to index 0. The break is required because the list was
                // changed inside the foreach, and going on would break the enumeration.
                children.Remove(child);
                children.Insert(0, child);
                break;
            }
        }
        base.Refresh();
    }

    public override Block DuplicateChild(Block child)
    {
        if (Singleton)
        {
            // Returning null signals that no copy was made.
            return null;
        }
        return base.DuplicateChild(child);
    }

    public override bool RemoveChild(Block child)
    {
        // A container always keeps at least one effect block, so removing the only child returns
        // false.
        if (children.Count == 1)
        {
            return false;
        }
        return base.RemoveChild(child);
    }
}
