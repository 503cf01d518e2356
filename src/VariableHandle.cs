/*
 * A syntax handle for one term of an expression, which can be a literal, a random range or a
 * scenario variable, with one editor shown per mode. Setting SyntaxTree stores the tree in the
 * base handle, picks the mode from the node type and forwards literal and random trees to their
 * editors. A variable node instead updates the menu label and tooltip from the matching
 * EventVariable. Reading SyntaxTree asks the current mode's editor, falling back to the base tree
 * for variables. Static helpers convert a variable node to and from a ParameterCondition holding a
 * FieldVal, and OnApply runs the onVariableSelected callbacks that rows register.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VariableHandle : SyntaxHandle
{
    public enum VariableMode
    {
        Literal,
        Random,
        Variable
    }


    [Header("Input Methods")]
    [SerializeField] protected LiteralInput literalEditor = null;
    [SerializeField] protected RandomRange randomEditor = null;

    [Header("Menu")]
    [SerializeField] protected Transform menuAnchor = null;
    [SerializeField] protected UGUIAutoTranslate label = null;

    [SerializeField] protected GameObject tooltip;

    // public callbacks
    public List<EventDelegate> onVariableSelected = new List<EventDelegate>();

    private VariableMode _mode = VariableMode.Variable;

    #region Properties

    // What scope the variable menu should populate
    public ExpressionMenu.Scope Scope { get; set; }
    public bool AllowNonNumeric { get; set; }
    /// <summary>
    /// The setter toggles the literal and random editors, and also this handle's own GameObject,
    /// which stays active only in Variable mode.
    /// </summary>
    public VariableMode Mode
    {
        get { return _mode; }
        set
        {
            // show only the editor matching the selected mode
            if (literalEditor)
                literalEditor.gameObject.SetActive(value == VariableMode.Literal);
            if (randomEditor)
                randomEditor.gameObject.SetActive(value == VariableMode.Random);


            gameObject.SetActive(value == VariableMode.Variable);

            _mode = value;
        }
    }

    public override EventNode SyntaxTree
    {
        get
        {
            // In Literal mode, a missing literal editor yields LiteralInput.BlankTree. In Random
            // mode, a missing random editor falls through to the base tree.
            if (Mode == VariableMode.Literal)
            {
                if (literalEditor != null)
                {
                    return literalEditor.SyntaxTree;
                }
                return LiteralInput.BlankTree;
            }
            else if (Mode == VariableMode.Random && randomEditor != null)
            {
                return randomEditor.SyntaxTree;
            }
            else
            {
                return base.SyntaxTree;
            }
        }
        set
        {
            base.SyntaxTree = value;

            // A null tree resets the label to the prompt key and hides the tooltip.
            if (value.IsNull)
            {
                label.SetInitialText("UI_Choose_An_Option");

                if (tooltip != null) tooltip.gameObject.SetActive(false);

                // always fall back to variable
                Mode = VariableMode.Variable;
            }
            else if (value.Type == "variable")
            {
                // update menu text to variable
                EventVariable eventVariable = CustomScenario.GetEventVariable(value.Data,value.Label);
                // The tooltip is shown only for a recognised variable. An unrecognised one
                // restores the original label and leaves the tooltip as it was.
                if (eventVariable !=null)
                {
                    label.SetInitialText(eventVariable.variableString);
                    if (tooltip != null) tooltip.gameObject.SetActive(true);
                }
                else
                {
                    label.UseOriginalLabel();
                }

                Mode = VariableMode.Variable;


            }
            else if (value.Type == "literal")
            {
                // The mode is set before the tree is passed on, so the editor's GameObject is
                // already active when it receives the tree.
                Mode = VariableMode.Literal;
                literalEditor.SyntaxTree = value;
            }
            else if (value.Type == "function" && value.Data == "random")
            {
                // Only the "random" function is recognised. Any other node type is kept in the
                // base handle without changing the mode or any editor.
                Mode = VariableMode.Random;
                randomEditor.SyntaxTree = value;
            }
        }
    }

    #endregion

    #region Serialisation


    /// <summary>
    /// Builds a variable node from the field name in condition.field and the string form of the
    /// condition's target.
    /// </summary>
    public static EventNode TreeFromXML(ParameterCondition condition)
    {
        return new EventNode("variable", condition.field.fieldName, null, condition.target.ToString());

    }
    /// <summary>
    /// Returns null when the node names no known variable. Otherwise the condition's target comes
    /// from the variable, and its single argument is a FieldVal naming the field.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree){
        EventVariable var = CustomScenario.GetEventVariable(tree.Data,tree.Label);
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
        // Starts empty, which through the setter shows the prompt and selects Variable mode.
        SyntaxTree = EventNode.Null;
    }

    public void ClickedDropdown()
    {

    }

    public void ClickedLiteral()
    {
        Mode = VariableMode.Literal;
    }

    public void ClickedRandom()
    {
        Mode = VariableMode.Random;
    }

    public void ClickedVariable()
    {
        Mode = VariableMode.Variable;
        // Opens the variable picker with this handle's Scope and AllowNonNumeric, which callers
        // set beforehand.
        OpenVariableEditor(EditorOverlayType.Variable,Scope,AllowNonNumeric);
    }

    public void ClickTooltip()
    {
        // Looks the variable up again from the current tree to fetch its localised tooltip text.
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>
            (new TooltipWindowParams
             { message = CLocalisationManager.GetText(CustomScenario.GetEventVariable(SyntaxTree.Data,SyntaxTree.Label).tooltip) });
    }

    public void OnClick()
    {
        ClickedDropdown();
    }

    public void OnApply()
    {
        // Runs every callback registered in onVariableSelected, such as
        // ExpressionEditorRow.OnVariableUpdate.
        EventDelegate.Execute(onVariableSelected);
    }

    #endregion

}
