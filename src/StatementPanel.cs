using System;
using UnityEngine;

/// <summary>
/// This exception is for when a panel exceeds its blockLimit.
/// </summary>
public class TooManyBlocksException : Exception
{
    public TooManyBlocksException(BlockPanel panel) : base("Too many blocks in BlockPanel "+panel.name) {}
}

/// <summary>
/// Block Panel : Top level script attached to all block containers.
/// Is responsible for conversion of blocks to syntax trees.
/// </summary>
public class BlockPanel : MonoBehaviour {
    [Header("BlockPanel UI Elements")]
    [SerializeField]
    protected BlockContainer container;

    private bool _supressToggle;

    [Header("Options")]
    [Range(1,128)]
    [SerializeField]
    protected int blockLimit = 1024;
    public BlockContainer Blocks
    {
        get
        {
            return container;
        }
    }

    /// <summary>
    /// Free Blocks : How many free blocks left in this panel
    /// </summary>
    public int FreeBlocks
    {
        get
        {
            // Counts every Block under the panel, nested ones too, so the limit covers the whole
            // tree.
            int totalBlocks = this.GetComponentsInChildren<Block>().Length;
            return blockLimit - totalBlocks;
        }
    }
    
    #region Syntax Tree
    public virtual EventNode SyntaxTree
    {
        get
        {
            return container.SyntaxTree;
        }
        set
        {
            container.SyntaxTree = value;
        }
    }
    #endregion

    #region Monobehaviour

    /// <summary>
    /// Refreshes every frame, so the labels of the whole tree are recomputed each frame.
    /// </summary>
    public void Update()
    {
        Refresh();
    }


    #endregion
    #region Container API
    /// <summary>
    /// Initialise : Set up children
    /// </summary>
    public virtual void Initialise()
    {
        // Panel is set before container.Initialise so blocks made during initialisation can check
        // FreeBlocks.
        container.Panel = this;
        container.Initialise();
    }

    /// <summary>
    /// Refresh : Recursive trigger for labelling statements
    /// </summary>
    public virtual void Refresh()
    {
        container.Refresh();
    }
    #endregion
}
