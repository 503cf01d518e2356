/*
 * Runs an overlay that edits one outcome assignment: a target variable, an assignment operator
 * such as "+=", and the value. Numeric variables use expression mode, where the variable handle
 * and the expression subpanel are joined under the comparator. Other variables use a non-numeric
 * subpanel that holds the whole tree, always with "=". Choosing a variable pre-fills the value and
 * switches mode from that variable's metadata. The static methods convert between this tree and a
 * ParameterEffect, and the two dictionaries translate the operator strings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class UIScenarioEditor_Event_Outcome_Expression_WindowParams : WindowParams
{
    public SyntaxHandle handle;
}

public class UIScenarioEditor_Event_Outcome_Expression_Window : HandleEditorOverlay
{
    /// <summary>
    /// Set in ProcessOpen and cleared in FinaliseDestroy.
    /// </summary>
    public static UIScenarioEditor_Event_Outcome_Expression_Window instance;

    UIScenarioEditor_Event_Outcome_Expression_WindowParams param;


    [Header("Outcome")]
    [SerializeField]
    protected VariableHandleFixed variable;

    [SerializeField]
    protected ExpressionEditorSubpanel expression;
    [SerializeField]
    protected NonNumericExpressionEditorSubpanel nonNumericExpression;

    [Header("Preview")]
    [SerializeField]
    protected TextMeshProUGUI preview;

    [Header("Expression")]
    [SerializeField]
    protected GameObject expressionEqn;
    [SerializeField]
    protected UIScenarioEditor_Comp_Event_Comparison comparatorDrp;
    [SerializeField]
    protected TextMeshProUGUI comparatorLabel;

    [Header("Numeric / Non-Numeric")]
    [SerializeField]
    protected GameObject expressionContainer;
    [SerializeField]
    protected GameObject nonNumericContainer;

    /// <summary>
    /// Type of the last chosen event variable, set in OnSelectVariable.
    /// </summary>
    protected System.Type propType;
    protected EventVariable eventVariable;

    /// <summary>
    /// Maps a tree node's operator string to the effect operator; XMLFromTree throws
    /// KeyNotFoundException for any other string.
    /// </summary>
    public static Dictionary<string, ParameterEffect.EOperator> operator_to_enum = new Dictionary<string, ParameterEffect.EOperator>
    {
        {"=", ParameterEffect.EOperator.SET},
        {"+=", ParameterEffect.EOperator.PLUS},
        {"-=", ParameterEffect.EOperator.MINUS},
        {"*=", ParameterEffect.EOperator.TIMES},
        {"/=", ParameterEffect.EOperator.DIVIDED_BY},
    };

    /// <summary>
    /// Reverse of operator_to_enum, used by TreeFromXML; an operator missing here throws there.
    /// </summary>
    public static Dictionary<ParameterEffect.EOperator, string> enum_to_operator = new Dictionary<ParameterEffect.EOperator, string>
    {
        {ParameterEffect.EOperator.SET,"="},
        {ParameterEffect.EOperator.PLUS, "+=" },
        {ParameterEffect.EOperator.MINUS, "-=" },
        {ParameterEffect.EOperator.TIMES, "*=" },
        {ParameterEffect.EOperator.DIVIDED_BY, "/=" }
    };

    #region Syntax Trees
    /// <summary>
    /// Child 0 is the variable node: its Data is the field name and its Label must parse as an
    /// EReflectionTarget name. A known event variable replaces that target with its own. A
    /// non-numeric variable stores child 1's Data as a literal in val with no parameters; an
    /// unknown or numeric one converts child 1 into the single entry of parameters.
    /// </summary>
    public static ParameterEffect XMLFromTree(EventNode tree)
    {
        var outcome = new ParameterEffect();

        var parameters = new List<ParameterCondition>();
        outcome.fieldName = tree.Children[0].Data;
        outcome.target = (EReflectionTarget)global::System.Enum.Parse(typeof(EReflectionTarget), tree.Children[0].Label);
        EventVariable eventVariable = CustomScenario.GetEventVariable(outcome.fieldName, outcome.target.ToString());
        if (eventVariable != null)
        {
            outcome.target = eventVariable.ReflectionTarget;
        }
        outcome.op = operator_to_enum[tree.Data];

        if (eventVariable != null && !eventVariable.NumberType)
        {
            outcome.val = tree.Children[1].Data;
        }
        else
        {
            var param = ExpressionEditorSubpanel.XMLFromTree(tree.Children[1]);
            parameters.Add(param);
        }
        outcome.parameters = parameters.ToArray();

        return outcome;
    }

    /// <summary>
    /// Returns the null node only when both the field name and parameters are empty. With no
    /// parameters the value becomes a literal node built from val; otherwise only the first
    /// parameter is converted. Example: op PLUS with a field name and one parameter gives a "+="
    /// node with a variable child and an expression child.
    /// </summary>
    public static EventNode TreeFromXML(ParameterEffect effect)
    {
        if (string.IsNullOrEmpty(effect.fieldName))
        {
            if (effect.parameters == null || effect.parameters.Length < 1)
            {
                return EventNode.Null;
            }
        }

        EventNode tree = new EventNode("operator", enum_to_operator[effect.op]);

        if (effect.parameters == null || effect.parameters.Length < 1)
        {
            tree.Children.Add(new EventNode("variable", effect.fieldName, null, effect.target.ToString()));
            tree.Children.Add(new EventNode("literal", effect.val, null, null));
        }
        else
        {
            tree.Children.Add(new EventNode("variable", effect.fieldName, null, effect.target.ToString()));
            tree.Children.Add(ExpressionEditorSubpanel.TreeFromXML(effect.parameters[0]));
        }

        return tree;
    }

    /// <summary>
    /// Empty "=" assignment with a null variable and value; the SyntaxTree setter uses it for a
    /// null input.
    /// </summary>
    public static EventNode BlankTree
    {
        get
        {
            return new EventNode("operator", "=", new List<EventNode> { EventNode.Null, EventNode.Null });
        }
    }

    /// <summary>
    /// Starts a non-numeric edit for the given variable, with its value still null.
    /// </summary>
    public EventNode GetNonNumericNode(EventVariable var)
    {
        return new EventNode("operator", "=", new List<EventNode> { new EventNode("variable", var.CamelCaseID, null, var.ReflectionTarget.ToString()), EventNode.Null });
    }

    /// <summary>
    /// The getter joins the variable and expression trees under the comparator in expression mode,
    /// and returns the subpanel's tree as it is in non-numeric mode. The setter replaces a null
    /// tree with BlankTree. A non-numeric variable switches mode and passes the whole tree to the
    /// non-numeric subpanel. Anything else, an unknown variable included, is split between the
    /// variable and expression subpanels.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            EventNode tree;

            if (EditState == ExpressionEditorOverlay.State.Expression)
            {
                tree = new EventNode("operator", Comparator,
                                        new List<EventNode> { variable.SyntaxTree, expression.SyntaxTree });
            }
            else
            {
                tree = nonNumericExpression.SyntaxTree;
            }

            return tree;
        }

        set
        {
            if (value.IsNull)
            {
                SyntaxTree = BlankTree;
                return;
            }

            var variableNode = value.Children[0];
            var eventVariable = CustomScenario.GetEventVariable(variableNode.Data, variableNode.Label);

            if (eventVariable != null && !eventVariable.NumberType)
            {
                SetNonNumericMode();
                Comparator = "=";
                nonNumericExpression.SyntaxTree = value;
                return;
            }

            SetExpressionMode();

            Comparator = value.Data;
            variable.SyntaxTree = value.Children[0];
            expression.SyntaxTree = value.Children[1];
        }
    }

    string _comparator;
    /// <summary>
    /// The setter also writes the label, so the shown operator follows each assignment.
    /// </summary>
    string Comparator
    {
        get
        {
            return _comparator;
        }
        set
        {
            _comparator = value;
            comparatorLabel.text = _comparator;
        }
    }
    #endregion

    #region Overlay  

    /// <summary>
    /// Non-numeric edits only assign, so the comparator is forced to "=". When a variable is given,
    /// the subpanel starts from a fresh node for it.
    /// </summary>
    public override void SetNonNumericMode(EventVariable var = null)
    {
        EditState = ExpressionEditorOverlay.State.NonNumeric;
        Comparator = "=";
        expressionContainer.SetActive(false);
        nonNumericContainer.SetActive(true);
        if (var != null)
        {
            nonNumericExpression.SyntaxTree = GetNonNumericNode(var); // just set the expression tree of the nonNumericExpression UI element
        }
    }

    public override void SetExpressionMode()
    {
        EditState = ExpressionEditorOverlay.State.Expression;
        expressionContainer.SetActive(true);
        nonNumericContainer.SetActive(false);
    }

    /// <summary>
    /// Sets the variable and clears the expression for a new value; a null tree is logged and
    /// leaves the expression alone.
    /// </summary>
    public override void SetExpressionMode(EventNode syntaxTree)
    {
        SetExpressionMode();
        variable.SyntaxTree = syntaxTree;
        if (syntaxTree != null)
        {
            expression.SyntaxTree = EventNode.Null;
        }
        else
        {
            Debug.LogError("Why is this null?");
        }
    }

    /// <summary>
    /// Links both subpanels back to this overlay with expression scope. The variable handle gets
    /// outcome scope, non-numeric variables allowed, and OnSelectVariable as its selection
    /// callback.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();

        expression.Scope = ExpressionMenu.Scope.Expression;
        expression.Initialise();
        expression.Overlay = this;

        comparatorDrp.Init(this);


        nonNumericExpression.Overlay = this;
        nonNumericExpression.Scope = ExpressionMenu.Scope.Expression;


        nonNumericExpression.comparator = "=";
        nonNumericExpression.Initialise();


        variable.AllowNonNumeric = true;
        variable.Scope = ExpressionMenu.Scope.Outcome;
        EventDelegate.Set(variable.onVariableSelected, OnSelectVariable);
        variable.Initialise();
    }

    public ExpressionEditorOverlay.State EditState { get; set; }

    /// <summary>
    /// Returns early until ProcessOpen has set param; otherwise refreshes the base and writes the
    /// tree's summary into the preview.
    /// </summary>
    public override void Refresh()
    {
        if (param == null)
        {
            return;
        }
        base.Refresh();
        preview.text = string.Format("{1}", CLocalisationManager.GetText("UI_XML_Output"), SyntaxTree.Summary(true));
    }

    /// <summary>
    /// Pre-fills the value for the chosen variable, then puts the window in the mode that its
    /// NumberType requires.
    /// </summary>
    public void OnSelectVariable()
    {
        Refresh();

        EventNode variableNode = variable.SyntaxTree;

        EventVariable eventVariable = null;
        if (variableNode != null && (variableNode.Type == "variable"))
        {
            eventVariable = CustomScenario.GetEventVariable(variableNode.Data, variableNode.Label);
        }

        if (eventVariable != null)
        {
            propType = eventVariable.Type;

            // Variables marked "1" get a placeholder node with "null" data.
            if (eventVariable.outcomeNoExpression == "1")
            {
                expression.SyntaxTree = new EventNode(eventVariable.CamelCaseID, "null", null, eventVariable.ReflectionTarget.ToString());
            }
            else if (propType == typeof(bool) || eventVariable.appearance == "bool")
            {
                // Boolean variables start on their first toggle label.
                expression.SyntaxTree = new EventNode(eventVariable.CamelCaseID, eventVariable.ToggleLabels[0], null, eventVariable.ReflectionTarget.ToString());
            }
            else if (!string.IsNullOrEmpty(eventVariable.outcomeListData))
            {
                // outcomeListData names a type. If the direct lookup fails, the name is split on
                // dots and resolved part by part: Type.GetType finds the first part and each later
                // part is a public nested type. Example: "A.B" looks up A, then A's public nested
                // B. If no type is found, the expression is left unchanged.
                var type = System.Type.GetType(eventVariable.outcomeListData);

                if (type == null)
                {
                    var split = eventVariable.outcomeListData.Split('.');
                    foreach (string part in split)
                    {
                        if (type == null)
                        {
                            type = System.Type.GetType(part);
                        }
                        else
                        {
                            type = type.GetNestedType(part, BindingFlags.Public);
                        }

                    }


                }
                if (type != null)
                {
                    // Enum lists start with "null" data; other list types start on the first
                    // toggle label.
                    if (type.IsEnum)
                    {
                        expression.SyntaxTree = new EventNode(eventVariable.CamelCaseID, "null", null, eventVariable.ReflectionTarget.ToString());
                    }
                    else
                    {
                        expression.SyntaxTree = new EventNode(eventVariable.CamelCaseID, eventVariable.ToggleLabels[0], null, eventVariable.ReflectionTarget.ToString());
                    }
                }
            }
            else
            {
                // Variables without such metadata start with an empty value.
                expression.SyntaxTree = new EventNode("null", null, null, null);
            }

            if (eventVariable.NumberType)
            {
                // then make sure we are in number mode
                if (EditState != ExpressionEditorOverlay.State.Expression)
                {
                    // Switching mode keeps the chosen variable and the pre-filled expression.
                    SetExpressionMode();
                }
            }
            else
            {
                // make sure we are in non-number mode
                if (EditState != ExpressionEditorOverlay.State.NonNumeric)
                {
                    SetNonNumericMode(eventVariable);
                }
            }
        }
        else
        {
            // An unknown variable falls back to expression mode.
            if (EditState != ExpressionEditorOverlay.State.Expression)
            {
                SetExpressionMode();
            }
        }
    }

    /// <summary>
    /// Stores the chosen operator and refreshes the preview.
    /// </summary>
    public void SelectedComparator(string comp)
    {
        Comparator = comp;

        Refresh();
    }

    /// <summary>
    /// Maps effect operator names to their display strings; any other input gives "=".
    /// </summary>
    string GetDisplayMapping(string str)
    {
        switch (str)
        {
            case "SET": return "=";
            case "PLUS": return "+=";
            case "MINUS": return "-=";
            case "TIMES": return "*=";
            case "DIVIDED_BY": return "/=";
        }
        return "=";
    }

    /// <summary>
    /// Inverse of GetDisplayMapping; any other input gives "SET".
    /// </summary>
    string GetEnumMapping(string str)
    {
        switch (str)
        {
            case "=": return "SET";
            case "+=": return "PLUS";
            case "-=": return "MINUS";
            case "*=": return "TIMES";
            case "/=": return "DIVIDED_BY";
        }
        return "SET";
    }

    internal override void FinaliseDestroy()
    {
        instance = null;
        base.FinaliseDestroy();
    }

    /// <summary>
    /// Initialise sets up the subpanels and the variable callback before the handle is assigned.
    /// The parameters must be of this window's params type, since the as cast yields null for any
    /// other type.
    /// </summary>
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        instance = this;
        param = parameters as UIScenarioEditor_Event_Outcome_Expression_WindowParams;

        Initialise();

        Handle = param.handle;

        return base.ProcessOpen(parameters, dir);
    }

    #endregion
    #region Click
    /// <summary>
    /// Forward to the base overlay's apply, close and close-self methods.
    /// </summary>
    public void ClickApply()
    {
        ClickedApply();
    }
    public void ClickCancel()
    {
        ClickedClose();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
    #endregion

}
