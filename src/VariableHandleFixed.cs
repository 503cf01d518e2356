/*
 * A variable-only form of the term handle. The tree always comes from the base handle, and setting
 * it only updates the menu label from the matching EventVariable. Clicking opens the fixed
 * variable editor with the handle's Scope and AllowNonNumeric, and OnApply runs the
 * onVariableSelected callbacks. The static helpers convert a variable node to and from a
 * ParameterCondition in the same way as VariableHandle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VariableHandleFixed : SyntaxHandle
{
    public enum VariableMode
    {
        Literal,
        Random,
        Variable
    }

    [SerializeField] protected UGUIAutoTranslate label = null;

    // public callbacks
    public List<EventDelegate> onVariableSelected = new List<EventDelegate>();

    #region Properties

    // What scope the variable menu should populate
    public ExpressionMenu.Scope Scope { get; set; }
    public bool AllowNonNumeric { get; set; }

    public override EventNode SyntaxTree
    {
        get
        {
            return base.SyntaxTree;
        }
        set
        {
            base.SyntaxTree = value;

            // The node type is not checked here: any non-null tree is treated as a variable
            // lookup, and an unknown variable restores the original label.
            if (value.IsNull)
            {
                label.SetInitialText("UI_Choose_An_Option");
            }
            else
            {
                // update menu text to variable
                EventVariable eventVariable = CustomScenario.GetEventVariable(value.Data, value.Label);
                if (eventVariable != null)
                {
                    label.SetInitialText(eventVariable.variableString);
                }
                else
                {
                    label.UseOriginalLabel();
                }

            }


        }
    }

    #endregion

    #region Serialisation


    public static EventNode TreeFromXML(ParameterCondition condition)
    {
        return new EventNode("variable", condition.field.fieldName, null, condition.target.ToString());

    }
    /// <summary>
    /// Returns null for an unknown variable; otherwise it returns a condition whose single argument
    /// is a FieldVal naming the field.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree)
    {
        EventVariable var = CustomScenario.GetEventVariable(tree.Data, tree.Label);
        if (var == null) return null;

        ParameterCondition cond = new ParameterCondition();
        FieldVal field = new FieldVal();
        field.fieldName = tree.Data;
        cond.target = var.ReflectionTarget;
        cond.arguments = new BaseArgument[]{
            field
        };
        return cond;
    }


    #endregion

    #region Events

    public override void Initialise()
    {
        base.Initialise();
        // Starts empty, so the label shows the prompt text.
        SyntaxTree = EventNode.Null;
    }

    

    public void ClickedDropdown()
    {
        OpenVariableFixedEditor(EditorOverlayType.Variable, Scope, AllowNonNumeric);
    }

    

    public void OnClick()
    {
        ClickedDropdown();
    }

    public void OnApply()
    {
        EventDelegate.Execute(onVariableSelected);
    }

    #endregion

}
