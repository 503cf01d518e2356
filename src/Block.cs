/*
 * Represents one node of the editable statement tree in the editor UI. A block holds links to its
 * panel, its container and the block that owns that container, builds a dotted label from its
 * parent's label, and passes button clicks either to its container (move, duplicate, delete) or to
 * the editor window that is currently open (selection). Containers set the tree links and the
 * identifier when they adopt and relabel a block, so a block's label and its click handlers only
 * work once it has been parented. Selection state is kept by the window that GetCurrentWindow
 * returns, not by the block.
 */
using System;
using UnityEngine;
using TMPro;

/// <summary>
/// Block: a node which can be joined to a Container and selected to issue Syntax Definition Commands.
/// </summary>
public class Block : MonoBehaviour
{
    [Header("UI Elements")]
    [Tooltip("Handle for selecting this element")]
    [SerializeField]
    protected SelectionHandle selectionHandle;
    [Tooltip("Label to identify this statment e.g '1.', 'c.'")]
    [SerializeField]
    protected TextMeshProUGUI identifier;
    [Tooltip("Label to describe this statement e.g 'and', 'or', 'else if'")]
    [SerializeField]
    protected TextMeshProUGUI description;

    #region Tree Structure
    /// <summary>
    /// Panel : containing Block.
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
    /// Container : BlockContainer wherein this block is.
    /// </summary>
    public BlockContainer Container
    {
        get;
        set;
    }
    #endregion

    #region Labels
    /// <summary>
    /// Setting true hides the description label. The getter reads the label's visibility back, so
    /// it reports true whenever the description object is inactive, whatever made it so.
    /// </summary>
    public virtual bool Simple
    {
        set
        {
            description.gameObject.SetActive(!value);
        }
        get
        {
            return !description.gameObject.activeSelf;
        }
    }
    /// <summary>
    /// Label : Full compound label of this block
    /// </summary>
    public string Label
    {
        // The label is built recursively up the parent chain. A block with identifier "b" under a
        // parent labelled "2" yields "2.b", and a child "c" of that block yields "2.b.c". A root
        // block returns its identifier alone.
        get
        {
            if (Parent == null)
            {
                return Identifier;
            }
            else
            {
                return String.Format("{0}.{1}",Parent.Label,Identifier);
            }
        }
    }

    /// <summary>
    /// Stays "?" until a container relabels the block through RelabelChild.
    /// </summary>
    private string _identifier = "?";
    /// <summary>
    /// Identifier : Partial label of this block
    /// </summary>
    public virtual string Identifier
    {
        // The on-screen text gets a trailing dot while the stored value does not: setting "b"
        // shows "b." and Identifier returns "b". The value is stored even when no text component
        // is assigned.
        set
        {
            if (identifier != null)
            {
                identifier.text = string.Format("{0}.", value);
            }
            _identifier = value;
        }
        get
        {
            return _identifier;
        }
    }
    public virtual string Description
    {
        set
        {
            // The value is used as a localisation key rather than shown as given. Nothing happens
            // when no description component is assigned.
            if (description)
                description.text = CLocalisationManager.GetText(value);
        }
    }
    #endregion

    public int BlockCount
    {
        get
        {
            // Counts every Block component found on this object and beneath it, then adds one.
            // BlockContainer.DuplicateChild compares this total with the panel's free blocks
            // before it makes a copy.
            int totalBlocks = this.GetComponentsInChildren<Block>().Length;
            return totalBlocks + 1;
        }
    }

    public virtual void Initialise()
    {
        // BlockContainer.InstantiateBlock calls this after the block has been parented.
        selectionHandle.Initialise();
    }

    public virtual void Refresh()
    {
        // Relabels all siblings through the container, so Container must already be set.
        Container.Refresh();
    }

    #region Syntax Tree
    public virtual EventNode SyntaxTree
    {
        set
        {
            Debug.LogError("Syntax loading not implemented properly.\n" + value);
        }
        get
        {
            Debug.LogError("Syntax setting not implemented properly.");
            return new EventNode("unimplemented", null, null, null);
        }
    }
    #endregion

    #region Callback
    public static IBlockSelector GetCurrentWindow()
    {
        // Uses the outcome/condition window when its instance exists and otherwise falls back to
        // the event core window, so selection goes to whichever of the two is live.
        if (UIScenarioEditor_Event_Outcome_Condition_Window.instance != null)
        {
            return UIScenarioEditor_Event_Outcome_Condition_Window.instance;
        }
        else
        {
            return UIScenarioEditor_EventCore_Window.instance;
        }
    }

    /// <summary>
    /// Clicked (selected) : 
    /// </summary>
    private static bool _suppressCallback = false;

    public virtual void ClickedSelected(bool isOn, ExpressionHandle expressionHandle)
    {
        if (_suppressCallback)
        {
            return;
        }
        // Turning on reports this block and the handle to the current window. Turning off clears
        // the window's selection only if this block is the one selected, so a block that is
        // deselected after another was chosen does not wipe that newer selection.
        if (isOn)
        {
            GetCurrentWindow().BlockSelected(this, expressionHandle);
        }
        else if (GetCurrentWindow().GetSelectedBlock() == this)
        {
            GetCurrentWindow().ResetSelectedBlock();
        }
    }
    public virtual void ClickedSelected(bool isOn, ConditionHandle conditionHandle)
    {
        if (_suppressCallback)
        {
            return;
        }
        if (isOn)
        {
            GetCurrentWindow().BlockSelected(this, conditionHandle);
        }
        else if (GetCurrentWindow().GetSelectedBlock() == this)
        {
            GetCurrentWindow().ResetSelectedBlock();
        }
    }

    public virtual void ClickedSelected(bool isOn, EffectHandle effectHandle)
    {
        if (_suppressCallback)
        {
            return;
        }
        if (isOn)
        {
            GetCurrentWindow().BlockSelected(this, effectHandle);
        }
        else if (GetCurrentWindow().GetSelectedBlock() == this)
        {
            GetCurrentWindow().ResetSelectedBlock();
        }
    }

    public virtual void ClickedSelected(bool isOn)
    {
        if (_suppressCallback)
        {
            return;
        }
        // Variant with no handle, used when the whole block is selected. It follows the same on
        // and off rule as the overloads above.
        if (isOn)
        {
            GetCurrentWindow().BlockSelected(this);
        }
        else if (GetCurrentWindow().GetSelectedBlock() == this)
        {
            GetCurrentWindow().ResetSelectedBlock();
        }
    }

    /// <summary>
    /// Clicked (Up) : 
    /// </summary>
    public virtual void ClickedMoveUp()
    {
        // The container does nothing and returns false when the block is already first (or last,
        // for ClickedMoveDown).
        Container.MoveChildUp(this);
    }

    /// <summary>
    /// Clicked (Down) : 
    /// </summary>
    public virtual void ClickedMoveDown()
    {
        Container.MoveChildDown(this);
    }

    /// <summary>
    /// Clicked (Duplicate) : 
    /// Add a copy of this block to the same container
    /// </summary>
    public virtual void ClickedDuplicate()
    {
        // The copy can be refused when the panel lacks room for the block and everything under it.
        Container.DuplicateChild(this);
    }
    
    /// <summary>
    /// Clicked (Delete) : remove block from container 
    /// </summary>
    public virtual void ClickedDelete()
    {
        // The selection is cleared and the object destroyed only when the container reports
        // removal. The block is already out of the container's list, so later refreshes never
        // relabel it, and Unity defers the actual Destroy until the end of the frame.
        if (Container.RemoveChild(this))
        {
            GetCurrentWindow().ResetSelectedBlock();
            UnityEngine.GameObject.Destroy(this.gameObject);
        }
    }
    #endregion

}
