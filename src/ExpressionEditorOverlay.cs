/*
 * Edits one comparison condition in one of two modes: a numeric comparison, with left and right
 * sub-expression panels joined by a comparator, or a non-numeric comparison handled by a single
 * sub-panel. Setting SyntaxTree looks at the first child of the incoming tree. A variable whose
 * EventVariable is not numeric switches to non-numeric mode; otherwise expression mode splits the
 * first two children across the left and right panels. Reading SyntaxTree rebuilds the tree from
 * whichever mode is active, and Refresh shows its summary in the preview label. The static
 * XMLFromTree and TreeFromXML convert between these trees and ParameterCondition data, storing a
 * non-numeric variable comparison flat and anything else as a list of child conditions.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ExpressionEditorOverlay : HandleEditorOverlay
{

    // these are also used to override options to the variable select menu
    public enum State
    {
        /// <summary>
        /// Two sub-expressions joined by a comparator, shown in expressionContainer.
        /// </summary>
        Expression,
        /// <summary>
        /// A single non-numeric variable comparison, shown in nonNumericContainer.
        /// </summary>
        NonNumeric
    }

    #region Serialised Fields

    [Header("Expression")]
    [SerializeField] protected Transform table = null;
    [SerializeField] protected ExpressionEditorSubpanel leftExpression = null;
    [SerializeField] protected ExpressionEditorSubpanel rightExpression = null;
    [SerializeField] protected NonNumericExpressionEditorSubpanel nonNumericExpression = null;
    [SerializeField] protected GameObject expressionContainer = null;
    [SerializeField] protected GameObject nonNumericContainer = null;
    [SerializeField] protected TextMeshProUGUI comparatorLabel = null;
    [SerializeField] protected TextMeshProUGUI comparatorLabelNonNumeric = null;

    [Header("Preview")]
    [SerializeField] protected TextMeshProUGUI preview = null;

    #endregion

    #region Fields

    /// <summary>
    /// Operator text shared by both modes, written through Comparator so that both labels stay in
    /// step.
    /// </summary>
    private string _comparator;
    private ExpressionMenu.Scope _scope;

    #endregion



    #region Convenience Properties
    /// <summary>
    /// The setter updates the numeric and the non-numeric comparator labels together, so the label
    /// in the hidden container is already correct when the mode switches.
    /// </summary>
    private string Comparator
    {
        get { return _comparator; }
        set
        {
            _comparator = value;
            comparatorLabel.text = _comparator;
            comparatorLabelNonNumeric.text = _comparator;
        }
    }

    public State EditState { get; set; }
    /// <summary>
    /// Passes the scope down to all three sub-panels so their variable menus are populated the same
    /// way; the sub-panel fields must be assigned before this is set.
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
            this.leftExpression.Scope = value;
            this.rightExpression.Scope = value;
            this.nonNumericExpression.Scope = value;
        }
    }

    #endregion


    #region Serialisation


    /// <summary>
    /// Expects an operator node. With exactly two children, where the first names a known
    /// non-numeric variable, the result is a single flat condition whose target, field name and
    /// value are set directly. Only EQUALS or NOT_EQUAL is kept as the comparison, so an operator
    /// such as '&lt;' is stored as EQUALS. An unknown operator is logged and also ends up as
    /// EQUALS.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree)
    {
        ParameterCondition cond = new ParameterCondition();

        if (tree.Children.Count == 2)
        {
            // is this a special kind of expression?
            EventNode data = tree.Children[0];
            if (data.Type == "variable")
            {
                EventVariable eventVariable = CustomScenario.GetEventVariable(data.Data,data.Label);
                if (eventVariable != null)
                {
                    if (!eventVariable.NumberType)
                    {
                        ParameterCondition.ECombinationOp lOp = ParameterCondition.ECombinationOp.EQUALS;

                        if (!EventNode.operators.ContainsKey(tree.Data))
                        {
                            Debug.LogError(string.Format("operator '{0}' not understood.", tree.Data));
                        }
                        else
                        {
                            lOp = EventNode.operators[tree.Data];
                        }

                        if (lOp == ParameterCondition.ECombinationOp.NOT_EQUAL)
                        {
                            cond.comparison = ParameterCondition.EComparison.NOT_EQUAL;
                        }
                        else
                        {
                            cond.comparison = ParameterCondition.EComparison.EQUALS;
                        }
                        cond.target = eventVariable.ReflectionTarget;
                        cond.fieldName = data.Data;
                        cond.val = tree.Children[1].Data;

                        // Bool variables stored as int save "true" or "1" as "1" and anything else as
                        // "0".
                        if (eventVariable.appearance == "bool" && eventVariable.Type == typeof(int))
                        {
                            // For example 'True' lowercases to 'true' and gives "1", while 'yes'
                            // or '2' gives "0".
                            cond.val = (tree.Children[1].Data.ToLower() == "true" || tree.Children[1].Data == "1") ? "1" : "0";
                        }

                        return cond;
                    }
                }
            }
        }

        // Every other shape becomes a combination condition. The operator text is looked up
        // directly, so it must be a key of EventNode.operators, and each child is converted by the
        // sub-panel's XMLFromTree.
        cond.combinationOperation = EventNode.operators[tree.Data];
        List<ParameterCondition> conditions = new List<ParameterCondition>();
        foreach (EventNode node in tree.Children)
        {
            conditions.Add(ExpressionEditorSubpanel.XMLFromTree(node));
        }
        cond.parameterConditions = conditions.ToArray();

        return cond;
    }


    /// <summary>
    /// Reverses XMLFromTree. A condition with no child conditions is read as a flat variable
    /// comparison, giving an operator node with a variable child and a literal child. One with
    /// children becomes an operator node from combinationOperation, with each child converted
    /// through ExpressionEditorSubpanel.
    /// </summary>
    public static EventNode TreeFromXML(ParameterCondition condition)
    {
        if (condition.parameterConditions == null || condition.parameterConditions.Length < 1)
        {
            // is there any data in this condition?
            if (string.IsNullOrEmpty(condition.fieldName)) return EventNode.Null;

            // this is a token of true/false
            ParameterCondition.ECombinationOp operation = ParameterCondition.ECombinationOp.EQUALS;
            // Only NOT_EQUAL keeps its own operator; every other comparison is rebuilt as '='.
            if (condition.comparison == ParameterCondition.EComparison.NOT_EQUAL)
            {
                operation = ParameterCondition.ECombinationOp.NOT_EQUAL;
            }

            EventNode boolExpr = new EventNode("operator", EventNode.operators_inverse[operation]);
            boolExpr.Children.Add(new EventNode("variable", condition.fieldName));
            boolExpr.Children.Add(new EventNode("literal", condition.val));
            return boolExpr;
        }

        EventNode group = new EventNode("operator", EventNode.operators_inverse[condition.combinationOperation]);
        foreach (ParameterCondition child in condition.parameterConditions)
        {
            group.Children.Add(ExpressionEditorSubpanel.TreeFromXML(child));
        }
        return group;
    }

    public static EventNode BlankTree
    {
        get
        {
            // a boolean: [var{blank} = {blank}]
            return new EventNode("operator","=",new List<EventNode>(){EventNode.Null,EventNode.Null});
        }
    }

    /// <summary>
    /// Starting tree for a newly chosen non-numeric variable, used by SetNonNumericMode when a
    /// variable is passed: the current comparator between the variable's CamelCaseID and the
    /// literal "not set".
    /// </summary>
    public EventNode GetNonNumericNode(EventVariable var )
    {
       return new EventNode("operator", Comparator, new List<EventNode>() { 
           new EventNode("variable",var.CamelCaseID),
           new EventNode("literal","not set") });
    }

    /// <summary>
    /// Compares random(0, 1) against 0.5 with '&gt;'. The literals are labelled minimum and
    /// maximum, the names RandomRange looks up with Find.
    /// </summary>
    public static EventNode RandomTree
    {
        get
        {
            return new EventNode("operator", ">", new List<EventNode>() { new EventNode("function","random",new List<EventNode>(){
                new EventNode("literal","0", label: "minimum"),
                new EventNode("literal","1", label: "maximum"),
            }), new EventNode("literal", "0.5") });
        }
    }

    #endregion

    #region Serialisation


    /// <summary>
    /// The getter reads only the active mode's panels, so edits left in the hidden container are
    /// not part of the result.
    /// </summary>
    public override EventNode SyntaxTree
    {
        get
        {
            if (EditState == State.Expression)
            {
                EventNode result = new EventNode("operator", Comparator, new List<EventNode>() { leftExpression.SyntaxTree, rightExpression.SyntaxTree });
                return result;
            }
            else
            {
                return nonNumericExpression.SyntaxTree;
            }
        }
        set
        {

            // Trees with fewer than two children are rejected with a warning, and the editor is
            // left as it was.
            if (value.Children.Count < 2)
            {
                Debug.LogWarning("Bad expression given to expression editor.");
                return;
            }
            // is this a boolean expression
            EventNode booleanVariableExpression = value.Children[0];
            if (booleanVariableExpression.Type == "variable")
            {
                EventVariable eventVariable = CustomScenario.GetEventVariable(booleanVariableExpression.Data, booleanVariableExpression.Label);
                if (eventVariable != null)
                {
                    if (!eventVariable.NumberType)
                    {
                        SetNonNumericMode();
                        nonNumericExpression.SyntaxTree = value;
                        // The comparator is set from the tree's own operator after the sub-panel
                        // takes the tree.
                        Comparator = value.Data;
                        return;
                    }
                }
            }


            // Reached for numeric variables, for a first child that is not a variable, and for a
            // variable name that is not found. The first two children go to the left and right
            // panels; any further children are ignored.
            SetExpressionMode();
            Comparator = value.Data;


            leftExpression.SyntaxTree = value.Children[0];
            rightExpression.SyntaxTree = value.Children[1];


        }
    }

    #endregion


    #region Events

    /// <summary>
    /// Switches containers without touching the comparator. When a variable is given, the
    /// non-numeric panel is reset to GetNonNumericNode; otherwise the panel keeps its current tree.
    /// </summary>
    public override void SetNonNumericMode(EventVariable var = null)
    {
        EditState = State.NonNumeric;

        expressionContainer.SetActive(false);
        nonNumericContainer.SetActive(true);    
        if (var!= null)
        {
            nonNumericExpression.SyntaxTree = GetNonNumericNode(var);
        }
    }

    public override void SetExpressionMode()
    {
        EditState = State.Expression;

        expressionContainer.SetActive(true);
        nonNumericContainer.SetActive(false);
    }

    /// <summary>
    /// Puts the given tree on the left and an empty variable on the right. A null tree still
    /// switches the mode but leaves both panels unchanged.
    /// </summary>
    public override void SetExpressionMode(EventNode tree)
    {
        SetExpressionMode();

        if (tree != null)
        {
            leftExpression.SyntaxTree = tree;
            rightExpression.SyntaxTree =  new EventNode("variable", string.Empty);
        }
        else
        {
            Debug.LogError("Why is this null?");
        }

    }


    /// <summary>
    /// Rebuilds SyntaxTree from the active mode on every call and shows its Summary in the preview.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        preview.text = string.Format("{1}", CLocalisationManager.GetText("UI_XML_Output", false, string.Empty), SyntaxTree.Summary());
    }


    /// <summary>
    /// Handles a comparator picked from the operator menu. It updates both labels, copies the value
    /// onto the non-numeric panel's own comparator field, then refreshes the preview.
    /// </summary>
    public void SelectedComparator(string comp)
    {
        Comparator = comp;
        nonNumericExpression.comparator = comp;
        Refresh();
    }

    #endregion

}
