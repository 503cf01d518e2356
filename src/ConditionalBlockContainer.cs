/*
 * Holds the branches of a conditional outcome, either always blocks or if blocks. It numbers them
 * so that each if block's else branches get labels between it and the next branch. It also
 * rebuilds its children from a "do" syntax tree.
 */
using UnityEngine;

public class ConditionalBlockContainer : BlockContainer {

    public bool ElsesValid
    {
        get
        {
            // Else branches are only allowed once at least one if block is present.
            foreach (Block child in children)
            {
                if (child as IfBlock != null) return true;
            }
            return false;
        }
    }

    public override void Refresh()
    {
        // The offset counts every labelled branch, elses included. For example, with [If with 2
        // elses, Always], the If gets 0 and its elses start at 1. The offset then becomes 0+2+1=3,
        // so the Always gets 3.
        int offset = 0;
        foreach (Block child in children)
        {
            child.Simple = Simple;
            RelabelChild(child, offset);
            if (child is IfBlock)
            {
                (child as IfBlock).Elses.LabelOffset = offset + 1;
                offset += (child as IfBlock).Elses.Count;
            }
            offset++;
        }
    }
    public override EventNode SyntaxTree
    {
        get
        {
            EventNode tree = base.SyntaxTree;
            tree.Data = "do";
            return tree;
        }
        set
        {
            // Existing children are always cleared first. A null tree leaves the container empty,
            // and branches whose Data is neither "always" nor "if" are skipped.
            Clear();
            if (value != null)
            {
                foreach (EventNode branch in value.Children)
                {
                    if (branch.Data == "always")
                    {
                        AddChildFromSyntaxTree<AlwaysBlock>(branch);
                    }
                    else if (branch.Data == "if")
                    {
                        AddChildFromSyntaxTree<IfBlock>(branch);
                    }
                }
            }
        }
    }
}
