/*
 * Holds an ordered list of child blocks under a table transform and keeps their labels, names and
 * sibling order in step with that list on every Refresh, which Update runs each frame. Blocks are
 * created from prefabs registered by type in Initialise, are counted against the owning panel's
 * free-block limit, and are adopted through ParentBlock, which also detaches them from any
 * previous container. Move, duplicate and remove operations change the list first and then
 * refresh. Syntax trees are produced by collecting each child's tree under one operator node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Block Container : Container of blocks
/// </summary>
public class BlockContainer : MonoBehaviour
{
    /// <summary>
    /// Chooses whether RelabelChild gives children numeric or alphabetic identifiers.
    /// </summary>
    public enum NamingScheme
    {
        Numbers,
        Letters,
    }

    /// <summary>
    /// Used by the Letters scheme, which indexes this string modulo its length.
    /// </summary>
    static protected string letters = "abcdefghijklmnopqrstuvwxyz";

    [Header("Block Container")]
    [Tooltip("How to label child statements in this container.")]
    [SerializeField]
    protected NamingScheme naming;
    [Tooltip("Table containing child blocks.")]
    [SerializeField]
    protected Transform table;
    [SerializeField]
    protected List<Block> childBlockPrefabs;

    /// <summary>
    /// Filled by Initialise from childBlockPrefabs and keyed by each prefab's runtime type. When
    /// two prefabs share a type, the later one in the list wins.
    /// </summary>
    protected Dictionary<Type,Block> typeToPrefab = new Dictionary<Type, Block>();

    /// <summary>
    /// The order of this list is the source of truth: Refresh derives labels, object names and
    /// sibling indices from it.
    /// </summary>
    protected List<Block> children = new List<Block>();

    #region Tree Structure
    /// <summary>
    /// Panel : Block panel of this container.
    /// </summary>
    public BlockPanel Panel
    {
        get;
        set;
    }

    /// <summary>
    /// Parent : Block that is parent of this Block's container or null.
    /// </summary>
    public Block Parent
    {
        get;
        set;
    }

    /// <summary>
    /// First : this container's first child
    /// </summary>
    public Block First
    {
        get
        {
            // Returns null rather than throwing when the container is empty; Last does the same.
            return Empty ? null : children[0];
        }
    }


    /// <summary>
    /// Last : this container's last child
    /// </summary>
    public Block Last
    {
        get
        {
            return Empty ? null : children[children.Count-1] ;
        }
    }

    /// <summary>
    /// Empty : container as no children
    /// </summary>
    public bool Empty
    {
        get
        {
            return children.Count == 0;
        }
    }

    /// <summary>
    /// Count : number of children
    /// </summary>
    public int Count
    {
        get
        {
            return children.Count;
        }
    }
    #endregion

    #region Labels
    private bool simple_;
    public bool Simple
    {
        get
        {
            return simple_;
        }
        set
        {
            // Refreshes at once so every child picks up the new flag in the same call.
            simple_ = value;
            Refresh();
        }
    }

    /// <summary>
    /// Shifts where labelling starts. With the Numbers scheme and an offset of 3, the first child
    /// is labelled "4".
    /// </summary>
    public int LabelOffset
    {
        get;
        set;
    }
    #endregion

    #region Syntax tree
    public virtual EventNode SyntaxTree
    {
        set
        {
            Clear();
            Debug.LogError("BlockContainer.SyntaxTree doesn't know which blocks to instantiate - use a derived class.");
        }
        get
        {
            // Each child contributes its own tree, in list order, as a child of a single
            // "operator" node.
            List<EventNode> childTrees = new List<EventNode>();
            foreach (Block child in children)
            {
                childTrees.Add(child.SyntaxTree);
            }
            return new EventNode("operator","undefined",childTrees,null);
        }
    }

    public virtual void AddChildFromSyntaxTree<T> (EventNode tree) where T : Block
    {
        // Nothing is added when InstantiateBlock returns null because the panel is full.
        Block block = InstantiateBlock<T>();
        if (block != null)
        {
            block.SyntaxTree =tree;
        }
    }
    #endregion

    public virtual void Update()
    {
        // Because this runs every frame, labels and sibling order catch up even when a change did
        // not call Refresh itself.
        Refresh();
    }

    public virtual void Initialise()
    {
        foreach (Block child in childBlockPrefabs)
        {
            typeToPrefab[child.GetType()] = child;
        }
    }

    public virtual void Refresh()
    {
        // Pushes the container's Simple flag down to each child, then relabels the child by its
        // list position.
        for (int i = 0; i < children.Count; i++)
        {
            children[i].Simple = this.Simple;
            RelabelChild(children[i],i);
        }
    }

    protected virtual void RelabelChild(Block child, int index)
    {
        string label = "?";
        if (naming == NamingScheme.Letters)
        {
            int i = index;
            label = String.Empty;
            // The loop ends with break, so it appends at most one letter. Index 2 with offset 0
            // gives "c", and index 27 gives letters[1], "b". When index plus offset is negative,
            // the loop is skipped and the label is empty.
            while (i+LabelOffset >= 0) {
                label += letters[(i+LabelOffset) % letters.Length];
                i -= letters.Length;
                break;
            }
        }
        else if (naming == NamingScheme.Numbers)
        {
            // Numbers are one-based: index 0 with offset 0 gives "1".
            label = (index + LabelOffset + 1).ToString();
        }
        child.Identifier = label;
        // The index is zero-padded for the object name. Index 5 labelled "6" is named "005.
        // Statement 6", so the hierarchy sorts by list position.
        child.name = string.Format("{0:D3}. Statement {1}", index, label);
        // Moves the transform so the visual order under the table matches the list order.
        child.transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// Clear : delete all blocks in container
    /// </summary>
    public virtual void Clear()
    {
        // Destroys every child object and empties the list. The panel's free count can lag until
        // Unity finishes the deferred destroys.
        foreach(Block child in children)
        {
            GameObject.Destroy(child.gameObject);
        }
        children.Clear();
    }

    #region Block Instantiation

    public T InstantiateBlock<T>(bool force=false) where T : Block
    {
        // Looks up the prefab registered for T. This throws KeyNotFoundException if Initialise has
        // not registered a prefab of exactly that type.
        T childItem = InstantiateBlock<T>(typeToPrefab[typeof(T)] as T, force);
        return childItem;
    }

    public T InstantiateBlock<T>(T prefab, bool force) where T : Block
    {
        // Needs Panel to be set. Passing force skips the free-block limit, for example when the
        // panel has 0 free blocks.
        if (Panel.FreeBlocks < 1 && !force)
        {
            return null;
        }

        // The copy is activated, parented and initialised in that order, and then Refresh gives it
        // a label and sibling index.
        T child = Object.Instantiate<T>(prefab);
        child.gameObject.SetActive(true);
        ParentBlock(child);
        child.Initialise();
        Refresh();
        return child;
    }

    public virtual void ParentBlock(Block block, bool prepend=false)
    {
        // Removing the block from its old container first keeps it from sitting in two child
        // lists. That removal also refreshes the old container's labels.
        if (block.Container != null)
        {
            block.Container.RemoveChild(block);
        }
        block.Container = this;
        block.Panel = Panel;
        // Every child gets the container's Parent, so all blocks in one container share the same
        // owning block for their labels.
        block.Parent = Parent;
        block.transform.parent = table.transform;
        // Resets the local position and scale after reparenting so the block sits at the table's
        // origin at its own scale.
        block.transform.localPosition = Vector3.zero;
        block.transform.localScale = Vector3.one;
        if (prepend)
        {
            children.Insert(0,block);
        }
        else
        {
            children.Add(block);
        }
    }
    #endregion

    #region Child Modifiers
    public virtual bool RemoveChild(Block child)
    {
        children.Remove(child);
        Refresh();
        return true;
    }

    public virtual bool MoveChildUp(Block child)
    {
        Debug.Log("MOVING CHILD: " + child + " UP, first? " + (child == First));
        if (child == First)
        {
            return false;
        }
        // With children [A, B, C], moving C up takes index 2, removes it to give [A, B], and
        // inserts it at 1 to give [A, C, B].
        int index = children.IndexOf(child);
        children.RemoveAt(index);
        children.Insert(index - 1, child);
        Refresh();
        return true;
    }

    public virtual bool MoveChildDown(Block child)
    {
        Debug.Log("MOVING CHILD: " + child + " DOWN, last? " + (child == Last));
        if (child == Last)
        {
            return false;
        }
        // With [A, B, C], moving B down takes index 1, removes it to give [A, C], and inserts it
        // at 2 to give [A, C, B].
        int index = children.IndexOf(child);
        children.RemoveAt(index);
        children.Insert(index + 1 , child);
        Refresh();
        return true;
    }

    public virtual Block DuplicateChild(Block child)
    {
        // Returns null when the block and its subtree need more room than the panel has left.
        if (child.BlockCount > Panel.FreeBlocks)
        {
            return null;
        }

        System.Type childType = child.GetType();
        // For a registered type, a fresh block is appended at the end of the list, not next to the
        // original, and then loaded with the original's syntax tree.
        if (typeToPrefab.ContainsKey(childType))
        {
            Block childPrefab = typeToPrefab[childType] as Block;
            Block result = this.InstantiateBlock<Block>(childPrefab,false);
            result.SyntaxTree = child.SyntaxTree;
            return result;
        }
        else
        {
            // For other types, the whole container is rebuilt from its own syntax tree with a
            // clone inserted right after the original. This path returns null even when the copy
            // is made.
            int childIndex = children.IndexOf(child);
            EventNode tree = SyntaxTree;
            tree.Children.Insert(childIndex + 1, tree.Children[childIndex].Clone());
            SyntaxTree = tree;
            return null;
        }
    }
    #endregion

    public virtual Block ChildAbove(Block child)
    {
        // Returns null for the first child, and ChildBelow returns null for the last. Otherwise
        // each returns the neighbour by list index.
        if (child == First)
        {
            return null;
        }
        else
        {
            int index = children.IndexOf(child);
            return children[index - 1];
        }
    }

    public virtual Block ChildBelow(Block child)
    {
        if (child == Last)
        {
            return null;
        }
        else
        {
            int index = children.IndexOf(child);
            return children[index + 1];
        }
    }
}
