using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Edits one side of a numeric comparison as a list of rows, each holding an optional leading
/// operator, bracket counts and an operand, and converts that list to and from a binary EventNode
/// tree.
/// </summary>
public class ExpressionEditorSubpanel : MonoBehaviour
{
    [Header("Prefabs")]
    [SerializeField]
    protected ExpressionEditorRow expressionRowPrefab;
    [Header("UI Elements")]
    [SerializeField]
    protected Transform table;
    [SerializeField]
    protected Button newRowButton;
    [Header("Components")]
    [SerializeField]
    protected GameObject expressionEqn;
    /// <summary>
    /// Upper bound on row count; once reached, Refresh disables the new-row button.
    /// </summary>
    [Range(1, 32)]
    [SerializeField]
    protected int rowLimit;

    /// <summary>
    /// When set, only the first row added to an empty panel may pick a non-numeric variable.
    /// </summary>
    public bool isLeft;
    [SerializeField]
    protected bool correctBrackets = true;

    protected List<ExpressionEditorRow> rows = new List<ExpressionEditorRow>();

    // Properties
    public bool Advanced
    {
        get; set;
    }
    public ExpressionMenu.Scope Scope
    {
        get; set;
    }
    public HandleEditorOverlay Overlay
    {
        get; set;
    }



    // Methods

    // Given some EventNode tree containing operators, variables and literals, this function
    // should return a ParameterCondition that, when evaluated, outputs the same result as the tree,
    // if the tree is valid. This ParameterCondition can then be converted to an XML string.
    public static ParameterCondition XMLFromTree(EventNode tree)
    {
        // Operator nodes become combination conditions whose children are converted recursively,
        // so the XML nesting mirrors the tree's nesting.
        if (tree.Type == "operator")
        {
            ParameterCondition condition = new ParameterCondition();
            condition.combinationOperation = EventNode.operators[tree.Data];
            List<ParameterCondition> childList = new List<ParameterCondition>();
            foreach (EventNode child in tree.Children)
            {
                childList.Add(XMLFromTree(child));
            }

            condition.parameterConditions = childList.ToArray();

            return condition;
        } else if (tree.Type == "literal")
        {
            return LiteralInput.XMLFromTree(tree);
        } else if (tree.Type == "function")
        {
            if (tree.Data == "random")
            {
                return RandomRange.XMLFromTree(tree);
            }
        }
        else if (tree.Type == "variable") {
            return VariableHandle.XMLFromTree(tree);
        }

        // Unrecognised node types and functions other than "random" fall through to an empty
        // condition rather than failing.
        return new ParameterCondition();
    }

    // This function can be used to convert an old
    // ParameterCondition expression into a syntax tree
    // that can then be used to update the UI.
    public static EventNode TreeFromXML(ParameterCondition expression)
    {
        ParameterCondition.ECombinationOp combinationOperation = expression.combinationOperation;
        switch (combinationOperation)
        {
            case ParameterCondition.ECombinationOp.NONE:
                // The order of these checks decides which reader wins when several fields are set;
                // literal and random are tested before field, fieldName and val.
                if (expression.literal != null)
                {
                    return LiteralInput.TreeFromXML(expression);
                } else if (expression.random != null)
                {
                    return RandomRange.TreeFromXML(expression);
                } else if (expression.field != null)
                {
                    return VariableHandle.TreeFromXML(expression);
                } else if (expression.fieldName != null)
                {
                    return VariableHandle.TreeFromXML(expression);
                } else if (expression.val != null)
                {
                    return LiteralInput.TreeFromXML(expression);
                }


                Debug.LogWarning("Empty parameter condition: " + expression.ToXMLString());
                // A condition with no operator and no recognised payload yields a "null" node, so
                // the caller still gets a tree.
                return new EventNode("null");
            
            default:
                // Any other combination operator becomes an operator node, with one child per
                // nested condition, in order.
                EventNode node = new EventNode("operator", EventNode.operators_inverse[combinationOperation]);

                foreach (ParameterCondition expr in expression.parameterConditions)
                {
                    node.Children.Add(TreeFromXML(expr));
                }
                return node;
        }
    }

    // This getter returns a syntax tree of this expression.
    // It first creates a Queue that contains the text entires of the UI linearised
    // into EventNodes. Then it uses the reverse polish algorithm to convert
    // from an infix expression (as the user inputted it) to a postfix expression.
    // Implementation courtesy of en.wikipedia.org/wiki/Shunting-yard_algorithm
    public EventNode SyntaxTree
    {
        get
        {
            return GetExpressionSyntaxTree();
        }
        set
        {
            Reset();
            SetExpressionSyntaxTree(value);
        }
    }


    public void CheckExpressionSyntaxTree()
    {
        CheckExpressionSyntaxTree(SyntaxTree);
    }
    public void CheckExpressionSyntaxTree(EventNode value)
    {
        EventNode node = value;
        // Follows the leftmost child down through operators to find the first operand; if it is a
        // non-numeric variable, the overlay switches to the non-numeric editor.
        while (node.Type == "operator")
        {
            if (node.Children.Count > 0)
            {
                node = node.Children[0];
            } else
            {
                break;
            }
        }
        Debug.Log("TREE: " + value + " variable node: " + node);
        if (node.Type == "variable")
        {
            EventVariable variable = CustomScenario.GetEventVariable(node.Data, node.Label);
            Debug.Log("VAR: " + variable);
            if (variable != null && !variable.NumberType)
            {
                Overlay.SetNonNumericMode(variable);
            }
        }
    }
    private EventNode GetExpressionSyntaxTree()
    {
        Queue<EventNode> symbols = new Queue<EventNode>();

        // The first step is to linearise the expression into a Queue of EventNodes.
        foreach (ExpressionEditorRow row in rows)
        {
            // Only rows after the first carry a valid operator, so the token stream alternates
            // operand, operator, operand.
            if (row.operator_.Valid)
            {
                symbols.Enqueue(new EventNode("operator", row.operator_.Summary()));
            }

            // Bracket counts are ignored outside Advanced mode, so the same rows parse without
            // grouping.
            if (Advanced)
            {
                for (int i = 0; i < row.openBracket.Count; i++)
                {
                    symbols.Enqueue(new EventNode("open"));
                }
            }
            
            symbols.Enqueue(row.variable.SyntaxTree);

            if (Advanced)
            {
                for (int i = 0; i < row.closeBracket.Count; i++)
                {
                    symbols.Enqueue(new EventNode("close"));
                }
            }
            
        }

        Queue<EventNode> output = new Queue<EventNode>();
        Stack<EventNode> operatorStack = new Stack<EventNode>();

        // Postfix algorithm. Takes infix expression EventNode queue and converts it
        // to a postfix Queue.
        foreach (EventNode node in symbols)
        {
            if (node.Type == "open")
            {
                operatorStack.Push(node);
                continue;
            }
            else if (node.Type == "close")
            {
                try
                {
                    // Peek throws on an empty stack, which means a close bracket had no matching
                    // open; that case is reported as an error node.
                    while (operatorStack.Peek().Type != "open")
                    {
                        output.Enqueue(operatorStack.Pop());
                    }
                }
                catch (InvalidOperationException e)
                {
                    StringBuilder errorMsg = new StringBuilder();
                    errorMsg.AppendLine("Mismatched brackets in expression.");
                    foreach (EventNode n in symbols) errorMsg.AppendLine(n.ToString());
                    Debug.LogWarning(errorMsg);
                    return new EventNode("error", "invalid expression");
                }
                // Discards the matching open bracket so it never reaches the output.
                operatorStack.Pop();
            }
            else if (node.Type == "operator")
            {
                    // Pops stacked operators while the incoming one does not take precedence over
                    // them; the exact tie rule rests on EventNode.Precedence.
                    while (operatorStack.Count > 0 && operatorStack.Peek().Type == "operator" && !EventNode.Precedence(node.Data,  operatorStack.Peek().Data))
                {
                    output.Enqueue(operatorStack.Pop());
                }
                operatorStack.Push(node);
            }
            else
            {
                output.Enqueue(node);
            }
        }

        while (operatorStack.Count > 0)
        {
            output.Enqueue(operatorStack.Pop());
        }

        // Rebuilds the tree from postfix: each operator takes the top two operands, with the first
        // popped becoming the right child. For example, "a b -" gives a - b.
        Stack<EventNode> operandStack = new Stack<EventNode>();
        foreach (EventNode node in output)
        {
            if (node.Type == "operator")
            {
                try
                {
                    // A missing operand makes Pop throw, which means an operator had too few
                    // operands.
                    EventNode operand2 = operandStack.Pop();
                    EventNode operand1 = operandStack.Pop();
                    node.Children = new List<EventNode>() { operand1, operand2 };
                    operandStack.Push(node);
                }
                catch (InvalidOperationException e)
                {
                    StringBuilder errorMsg = new StringBuilder();
                    errorMsg.AppendLine("Invalid expression:");
                    foreach (EventNode n in output) errorMsg.AppendLine(n.ToString());
                    Debug.LogWarning(errorMsg);
                    return new EventNode("error", "invalid expression");
                }
            }
            else
            {
                operandStack.Push(node);
            }

        }

        // If there are no tokens at all, an "invalid" node is returned.
        return operandStack.Count > 0 ? operandStack.Pop() : new EventNode("invalid");
    }

    /// <summary>
    /// Writes the tree back out as infix, bracketing every operator except the root. For example,
    /// (a+b)*c becomes ( a + b ) * c.
    /// </summary>
    private void LineariseTree(EventNode tree, ref Queue<EventNode> output, bool root = false)
    {
        if (tree.Type == "operator")
        {
            if (!root)
                output.Enqueue(new EventNode("open", "("));
            LineariseTree(tree.Children[0], ref output);
            output.Enqueue(tree);
            LineariseTree(tree.Children[1], ref output);
            if (!root)
                output.Enqueue(new EventNode("close", ")"));
        } else
        {
            output.Enqueue(tree);
        }
    }

    /// <summary>
    /// Adds one row for the first operand, plus one more for each operator, then fills the rows by
    /// walking the linearised tokens.
    /// </summary>
    private void SetExpressionSyntaxTree(EventNode tree)
    {
        Queue<EventNode> output = new Queue<EventNode>();
        LineariseTree(tree, ref output, true);
        AddNewRow();
        foreach (EventNode node in output)
        {
            if (node.Type == "operator")
            {
                AddNewRow();
            }
        }
        Refresh();
        // count moves forward on each operator, so a bracket or operand after an operator lands in
        // the next row, which owns that operator.
        int count = 0;
        foreach (EventNode node in output)
        {
            ExpressionEditorRow currentRow = rows[count];
            if (node.Type == "operator")
            {
                count++;
                rows[count].operator_.dropdown.currentValue = node.Data;
            } else if (node.Type == "open")
            {
                currentRow.openBracket.Count = currentRow.openBracket.Count + 1;
                currentRow.ChangedBracket(currentRow.openBracket, 1);
            } else if (node.Type == "close")
            {
                currentRow.closeBracket.Count = currentRow.closeBracket.Count + 1;
                currentRow.ChangedBracket(currentRow.closeBracket, 1);
            } else
            {
                currentRow.variable.Scope = Scope;
                // Only the first row may hold a non-numeric operand.
                currentRow.variable.AllowNonNumeric = count == 0;
                currentRow.variable.SyntaxTree = node;
            }
        }
        Refresh();
    }

    // No-op for this kind of expression editor subpanel.
    public void Initialise()
    {
    }

    // Deletes all instantiated EERs and clears the rows list.
    public void Reset()
    {
        foreach (ExpressionEditorRow row in rows)
        {
            Destroy(row.gameObject);
        }
        rows.Clear();
    }

    // Refreshes the UI state of this EditorSubpanel. Checks that
    // the bracket system is working correctly and disables buttons appropriately.
    protected void Refresh()
    {
        // A row can hold at most rows-2 brackets of one kind. The first row cannot close and the
        // last row cannot open. For example, with 4 rows, row 0 gets open limit 2 and close limit
        // 0.
        int maxOffset = Mathf.Max(rows.Count - 2, 0);
        
        for (int i = 0; i < rows.Count;i++)
        {
            ExpressionEditorRow row = rows[i];
            row.openBracket.Limit = Mathf.Min(maxOffset, rows.Count - i - 1);
            row.closeBracket.Limit = Mathf.Min(maxOffset, i);
            row.Advanced = Advanced;
            row.name = string.Format("{0}. Expression Row", (i+1));
            row.FirstRow = i == 0;
            row.LastRow = i == rows.Count - 1;
            row.Refresh();
        }

        if (correctBrackets)
        {
            CorrectBrackets();
        }

        bool atLimit = rows.Count == rowLimit;
        newRowButton.interactable = !atLimit;
    }

    // Re-sorts the row list such that the given row is at one position earlier (swapping the row with the row above it).
    public void MoveRowUp(ExpressionEditorRow row)
    {
        int index = rows.IndexOf(row);
        // The index is clamped, so on the first row the row swaps with itself and nothing changes.
        // Only operands swap; operators and brackets stay with their row positions.
        int targetIndex = Mathf.Max(0, index - 1);

        ExpressionEditorRow other = rows[targetIndex];


        EventNode tree = other.variable.SyntaxTree;
        other.variable.SyntaxTree = row.variable.SyntaxTree;
        row.variable.SyntaxTree = tree;
    }

    // Re-sorts the row list such that the given row is at one position later (swapping the row with the row beneath it).
    public void MoveRowDown(ExpressionEditorRow row)
    {
        int index = rows.IndexOf(row);
        // The index is clamped, so on the last row this does nothing.
        int targetIndex = Mathf.Min(rows.Count - 1, index + 1);

        ExpressionEditorRow other = rows[targetIndex];

        EventNode tree = other.variable.SyntaxTree;
        other.variable.SyntaxTree = row.variable.SyntaxTree;
        row.variable.SyntaxTree = tree;
    }

    // Removes the given row from the UI and from the rows list.
    // Also readjusts the bracket system to ensure the user is not left
    // with unpaired brackets (failsafe).
    public void DeleteRow(ExpressionEditorRow row)
    {
        rows.Remove(row);
        Destroy(row.gameObject);
        // Keeps at least one row so the expression always has an operand slot.
        if (rows.Count == 0) AddNewRow();
        Refresh();
    }

    // Called to ensure that the bracket system is valid. Every unpaired bracket must be closed
    // by the end of the expression. When brackets are paired by the user (i.e. they add 
    // an open and close bracket), this amount is "banked" to the first and last rows,
    // respecting the limitations set by the closeBracket and openBracket BracketDropdowns in those rows.
    public void CorrectBrackets()
    {
        if (rows.Count == 0) return;
        int maxOffset = Mathf.Max(rows.Count - 2, 0);

        int sum1 = 0, sum2 = 0;
        foreach (ExpressionEditorRow row in rows)
        {
            // The first row's opens and the last row's closes can only grow, since they act as the
            // bank for brackets freed elsewhere.
            row.openBracket.IncreaseOnly = row.FirstRow;
            row.closeBracket.IncreaseOnly = row.LastRow;
            sum1 += row.openBracket.Count;
            sum2 += row.closeBracket.Count;
        }
        // Tops up the first row's opens and the last row's closes so each kind totals at least
        // rows-2.
        rows[0].openBracket.Count += Mathf.Max(maxOffset - sum1, 0);
        rows[rows.Count-1].closeBracket.Count += Mathf.Max(maxOffset - sum2, 0);
    }

    // This method should be called from bracket dropdowns when their values
    // change to ensure the system always works as expected.
    public void ChangedBracket(ExpressionEditorRow row, BracketDropdown bracket, int change)
    {
        if (!correctBrackets) return;
        
        // If the change is positive, we need to decrease the other rows by the same amount (based on magnitude).
        if (change > 0)
        {
            // Takes the added brackets back from other rows, scanning opens from the top and
            // closes from the bottom, until the change is used up. Any amount left over is
            // dropped.
            if (bracket.type == BracketDropdown.Type.Open)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    ExpressionEditorRow other = rows[i];
                    if (other != row && other.openBracket.Count > 0)
                    {
                        int diff = Mathf.Min(change, other.openBracket.Count);
                        other.openBracket.Count -= diff;
                        change -= diff;
                    }
                }   
            }
            else if (bracket.type == BracketDropdown.Type.Close)
            {
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    ExpressionEditorRow other = rows[i];
                    if (other != row && other.closeBracket.Count > 0)
                    {
                        int diff = Mathf.Min(change, other.closeBracket.Count);
                        other.closeBracket.Count -= diff;
                        change -= diff;
                    }
                }
            }
        }

        // If the change is negative, store the amount in the correct of the first or last rows.
        if (change < 0)
        {
            // Brackets removed are given back to the bank row, so the totals are kept.
            change = Mathf.Abs(change);
            if (bracket.type == BracketDropdown.Type.Open)
            {
                rows[0].openBracket.Count += change;
            } else if (bracket.type == BracketDropdown.Type.Close)
            {
                rows[rows.Count - 1].closeBracket.Count += change;
            }
        }

        CorrectBrackets();
    }

    // Adds a new ExpressionEditorRow and sets its parent to this object.
    private ExpressionEditorRow AddNewRow()
    {
        ExpressionEditorRow row = Instantiate(expressionRowPrefab);
        // Setting the parent directly keeps world position, so the local position and scale are
        // reset afterwards.
        row.transform.parent = table.transform;
        row.transform.localPosition = Vector3.zero;
        row.transform.localScale = Vector3.one;
        // Only the first row of a left-hand panel may be non-numeric.
        bool allowNonNum = (isLeft && rows.Count == 0);
        row.variable.Scope = Scope;
        row.variable.AllowNonNumeric = allowNonNum;
        row.variable.Initialise();
        rows.Add(row);
        row.Panel = this;
        return row;
    }

    // This function is called by clicking the "+" button for adding a new row.
    // No logic besides adding a row and Refreshing the UI.
    public void ClickedNewRow()
    {
        AddNewRow();
        Refresh();
    }

    // This function can be called by a UI element, normally just a Toggle.
    // When the state of the UI element changes, this method should be called
    // with the value of the UI element's new state, to enable "Advanced"
    // mode such that the row users the extended bracketing system.
    public void ToggleAdvanced(bool isOn)
    {
        Advanced = isOn;
        Refresh();
    }
}
