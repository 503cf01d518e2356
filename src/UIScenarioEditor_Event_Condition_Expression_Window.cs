/*
 * Edits one comparison condition of a scenario event, either as two numeric expressions joined by
 * a comparator or, when the left side is a non-numeric (bool or enum) variable, through a single
 * non-numeric subpanel. The static XMLFromTree and TreeFromXML convert between the EventNode
 * syntax tree shown in the editor and the saved ParameterCondition, and hand sub-expressions to
 * ExpressionEditorSubpanel. The SyntaxTree setter picks the mode from the left branch and fills
 * the subpanels. The getter rebuilds a tree from whichever mode EditState records. The Comparator
 * property keeps both comparator labels in step, and Scope is pushed into all three subpanels.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Condition_Expression_Window : HandleEditorOverlay
{
    /// <summary>
    /// Records which container is showing: Expression uses the left and right subpanels, NonNumeric
    /// uses the single non-numeric subpanel, and SyntaxTree's getter reads it to decide what to
    /// return.
    /// </summary>
    public enum State
    {
        Expression,
        NonNumeric,
    }

    public TextMeshProUGUI equationPreviewLbl;

    [SerializeField]
    protected Transform table;
    [SerializeField]
    protected ExpressionEditorSubpanel leftExpression;
    [SerializeField]
    protected ExpressionEditorSubpanel rightExpression;
    [SerializeField]
    protected NonNumericExpressionEditorSubpanel nonNumericExpression;
    [SerializeField]
    protected GameObject expressionContainer;
    [SerializeField]
    protected GameObject nonNumericContainer;

    [SerializeField]
    protected UIScenarioEditor_Comp_Event_Comparison comparatorDrp;
    [SerializeField]
    protected TextMeshProUGUI comparatorLabel;
    [SerializeField]
    protected TextMeshProUGUI comparatorLabelNonNumeric;

    private string _comparator;
    private ExpressionMenu.Scope _scope;
    private UIScenarioEditor_Event_Condition_Expression_WindowParams param;


    /// <summary>
    /// Setting this writes the text into both comparator labels, so whichever container is visible
    /// shows the current operator.
    /// </summary>
    private string Comparator
    {
        get
        {
            return _comparator;
        }
        set
        {
            _comparator = value;
            comparatorLabel.text = _comparator;
            comparatorLabelNonNumeric.text = _comparator;
        }
    }
    public State EditState { get; set; }

    /// <summary>
    /// Setting the scope forwards it to all three subpanels; ProcessOpen sets it both before and
    /// after Initialise.
    /// </summary>
    public ExpressionMenu.Scope Scope
    {
        get
        {
            return _scope;
        }
        set
        {
            _scope = value;
            leftExpression.Scope = value;
            rightExpression.Scope = value;
            nonNumericExpression.Scope = value;
        }
    }


    /// <summary>
    /// Converts a comparison tree to a condition. With exactly two children and a left child naming
    /// a non-numeric event variable, the result is a leaf comparison on that variable's field.
    /// Otherwise the operator becomes the combination op and every child is converted through
    /// ExpressionEditorSubpanel.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree)
    {
        // EventNode tree should be the "=" operator
        // Can come in at operator level, and goes down to expression level

        ParameterCondition parCondition = new ParameterCondition();
        if (tree.Children.Count == 2)
        {
            EventNode leftBranch = tree.Children[0];
            if (leftBranch.Type == "variable")
            {
                EventVariable eVar = CustomScenario.GetEventVariable(leftBranch.Data, leftBranch.Label);

                if (eVar != null && !eVar.NumberType)
                {
                    // It must be a variable, which is non numeric. (bool / enum)

                    ParameterCondition.ECombinationOp op = ParameterCondition.ECombinationOp.EQUALS;
                    // An operator missing from the table is logged and treated as EQUALS, so the
                    // comparison still saves as equality.
                    if (!EventNode.operators.ContainsKey(tree.Data))
                        Debug.LogError(string.Format("operator '{0}' not understood.", tree.Data));
                    else op = EventNode.operators[tree.Data];

                    if (op == ParameterCondition.ECombinationOp.NOT_EQUAL)
                    {
                        parCondition.comparison = ParameterCondition.EComparison.NOT_EQUAL;
                    }
                    else
                    {
                        parCondition.comparison = ParameterCondition.EComparison.EQUALS;
                    }

                    parCondition.target = eVar.ReflectionTarget;
                    parCondition.fieldName = leftBranch.Data;
                    parCondition.val = tree.Children[1].Data;

                    // Bools stored in int fields are saved as numbers: a right literal of true in
                    // any casing becomes 1 and any other text becomes 0, e.g. 'TRUE' gives '1' and
                    // 'False' gives '0'.
                    if (eVar.appearance == "bool" && eVar.Type == typeof(int))
                    {

                        if (tree.Children[1].Data.ToLower() == "true")
                            parCondition.val = "1";
                        else
                            parCondition.val = "0";

                    }
                    return parCondition;
                }
            }
        }

        // Just a normal sum or product in the tree.

        parCondition.combinationOperation = EventNode.operators[tree.Data];

        // Children are converted in order, so the saved array keeps the tree's left-to-right
        // operand order.
        List<ParameterCondition> children = new List<ParameterCondition>();
        foreach (EventNode child in tree.Children)
        {
            children.Add(ExpressionEditorSubpanel.XMLFromTree(child));
        }
        parCondition.parameterConditions = children.ToArray();

        return parCondition;
    }

    /// <summary>
    /// Works the other way from XMLFromTree. A condition without sub-conditions becomes an operator
    /// node with the variable on the left and a literal on the right, or EventNode.Null when it
    /// names no field. Otherwise it becomes an operator node for its combination op, with each
    /// sub-condition converted by ExpressionEditorSubpanel.
    /// </summary>
    public static EventNode TreeFromXML(ParameterCondition condition)
    {
        // EventNode tree should be the "=" operator
        // Can come in at operator level, and goes down to expression level
        if (condition.parameterConditions == null || condition.parameterConditions.Length < 1)
        {
            if (string.IsNullOrEmpty(condition.fieldName))
                return EventNode.Null;

            ParameterCondition.ECombinationOp op = ParameterCondition.ECombinationOp.EQUALS;
            // Only NOT_EQUAL is carried over; every other comparison is shown with the equals
            // operator.
            if (condition.comparison == ParameterCondition.EComparison.NOT_EQUAL) op = ParameterCondition.ECombinationOp.NOT_EQUAL;

            EventNode equals = new EventNode("operator", EventNode.operators_inverse[op]);
            equals.Children.Add(new EventNode("variable", condition.fieldName, null, condition.target.ToString()));

            EventVariable eVar = CustomScenario.GetEventVariable(condition.fieldName, condition.target.ToString());
            // Reverses the int-backed bool mapping: a stored '1' is shown as True, anything else
            // as False.
            if (eVar.appearance == "bool" && eVar.Type == typeof(int))
            {
                equals.Children.Add(new EventNode("literal", condition.val == "1" ? "True" : "False"));
            }
            else
            {
                equals.Children.Add(new EventNode("literal", condition.val));
            }

            return equals;
        }

        // This takes the children and makes them into a tree. Anything other than a leaf node is made into a multitree.
        EventNode root = new EventNode("operator", EventNode.operators_inverse[condition.combinationOperation]);
        foreach (ParameterCondition child in condition.parameterConditions)
        {
            root.Children.Add(ExpressionEditorSubpanel.TreeFromXML(child));
        }
        return root;
    }

    /// <summary>
    /// Builds a new '=' node with two null operands on every read, so callers can change it without
    /// affecting one another.
    /// </summary>
    public static EventNode BlankTree
    {
        get
        {
            return new EventNode("operator", "=", new List<EventNode>() {
            EventNode.Null,
            EventNode.Null });
        }
    }

    /// <summary>
    /// Compares the given variable against a 'not set' literal using the current comparator;
    /// SetNonNumericMode uses it to seed the subpanel when a variable is supplied.
    /// </summary>
    public EventNode GetNonNumericNode(EventVariable var)
    {

        return new EventNode("operator",
            Comparator,
            new List<EventNode> {
              new EventNode("variable", var.CamelCaseID, null, var.ReflectionTarget.ToString()),
        new EventNode("literal","not set", null, null)
            });
    }

    /// <summary>
    /// Builds a new tree on each read that compares a random function call, with minimum 0 and
    /// maximum 1, against 0.5 using '&gt;'.
    /// </summary>
    public static EventNode RandomTree
    {
        get
        {
            return new EventNode("operator", ">",
                new List<EventNode> {
    new EventNode("function", "random", new List<EventNode> {
        new EventNode("literal", "0", null, "minimum"),
        new EventNode("literal", "1", null, "maximum"),
        }),
    new EventNode("literal", "0.5")
                });
        }
    }

    /// <summary>
    /// In expression mode the tree is rebuilt from the comparator and both subpanels' trees; in
    /// non-numeric mode the subpanel's own tree is returned as it is.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            if (EditState == State.Expression)
            {
                return new EventNode("operator", Comparator,
                new List<EventNode> {
                    leftExpression.SyntaxTree,
                    rightExpression.SyntaxTree
                });
            }
            else
            {
                return nonNumericExpression.SyntaxTree;

            }
        }

        set
        {


            // A tree with fewer than two operands is rejected with a warning and leaves the editor
            // unchanged.
            if (value.Children.Count < 2)
            {
                Debug.LogWarning("Bad expression given to expression editor.");
                return;
            }

            EventNode leftBranch = value.Children[0];
            if (leftBranch.Type == "variable")
            {
                EventVariable eVar = CustomScenario.GetEventVariable(leftBranch.Data, leftBranch.Label);

                // Comparator is set from value.Data. The non-numeric subpanel
                // receives the whole tree.
                if (eVar != null && !eVar.NumberType)
                {
                    // The mode is switched before the subpanel receives the whole tree, and the
                    // comparator is then taken from the root operator.
                    SetNonNumericMode();
                    nonNumericExpression.SyntaxTree = value;
                    Comparator = value.Data;
                    return;
                }
            }

            // Any other left branch, including a numeric or unknown variable, opens the two-sided
            // editor; children after the second are ignored.
            SetExpressionMode();

            Comparator = value.Data;
            leftExpression.SyntaxTree = value.Children[0];
            rightExpression.SyntaxTree = value.Children[1];
        }
    }

    /// <summary>
    /// Links each subpanel back to this overlay and marks the left one before initialising them, so
    /// their owner is in place when they set up; the comparator dropdown is also initialised
    /// against this window.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();
        leftExpression.isLeft = true;

        leftExpression.Overlay = this;
        rightExpression.Overlay = this;
        nonNumericExpression.Overlay = this;

        comparatorDrp.Init(this);

        leftExpression.Initialise();
        rightExpression.Initialise();
        nonNumericExpression.Initialise();
    }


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

    #region Modes

    /// <summary>
    /// Swaps the visible containers. When a variable is given, the subpanel is seeded with a
    /// comparison of that variable against 'not set'.
    /// </summary>
    public override void SetNonNumericMode(EventVariable var = null)
    {
        EditState = State.NonNumeric;
        expressionContainer.SetActive(false);
        nonNumericContainer.SetActive(true);

        if (var != null)
            nonNumericExpression.SyntaxTree = GetNonNumericNode(var);
    }
    public override void SetExpressionMode()
    {
        EditState = State.Expression;
        expressionContainer.SetActive(true);
        nonNumericContainer.SetActive(false);
    }

    /// <summary>
    /// Puts the given tree on the left side and an empty variable node on the right. A null tree
    /// only logs an error, and the mode stays switched.
    /// </summary>
    public override void SetExpressionMode(EventNode tree)
    {
        SetExpressionMode();
        if (tree != null)
        {
            leftExpression.SyntaxTree = tree;
            rightExpression.SyntaxTree = new EventNode("variable", string.Empty);
        }
        else
            Debug.LogError("Why is this null?");
    }

    #endregion // Modes


    /// <summary>
    /// Called with the chosen comparator: updates the labels and the non-numeric subpanel's own
    /// comparator, then refreshes the preview.
    /// </summary>
    public void SelectedComparator(string comp)
    {
        Comparator = comp;
        nonNumericExpression.comparator = comp;
        Refresh();
    }
    /// <summary>
    /// The preview shows the summary of the tree built by SyntaxTree's getter, so it follows the
    /// current mode.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        equationPreviewLbl.text = string.Format("{1}",
            CLocalisationManager.GetText("UI_XML_Output"),
            SyntaxTree.Summary());
    }

    /// <summary>
    /// The cast yields null for any other params type. Handle and scope are read from the params,
    /// the subpanels are initialised, and then handle and scope are assigned again before the base
    /// open runs.
    /// </summary>
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_Event_Condition_Expression_WindowParams;

        Handle = param.handle;

        Scope = param.Scope;

        Initialise();
        Handle = param.handle;

        Scope = param.Scope;


        return base.ProcessOpen(parameters, dir);
    }
}
