/*
 * Edits a comparison whose left operand is a non-numeric event variable. The right-hand value is
 * entered through a toggle for booleans or a selection list for enumerations and countries. A tree
 * comes in through SyntaxTree: if its first operand is a numeric variable, control is handed back
 * to the overlay's expression mode. Otherwise the comparator, variable and value are loaded and
 * the matching input is shown. Reading SyntaxTree rebuilds an operator node from the comparator,
 * the dropdown's variable and the current input value. Initialise has to run before use so that
 * variable changes reach OnVariableChange.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class NonNumericExpressionEditorSubpanel : MonoBehaviour
{
    public enum State
    {
        Nullary,
        Expression,
        Enumeration,
        Boolean
    }

    private static Dictionary<ExpressionMenu.Scope, Dictionary<string, EventVariable>> variables;
    

    [Header("UI Elements")]
    [SerializeField]
    protected Transform table;

    [Header("Components")]
    [SerializeField]
    protected UIScenarioEditor_Comp_Event_Expression_Toggle expressionToggle;
    [SerializeField]
    protected UIScenarioEditor_Comp_Event_Selection expressionList;
    public VariableHandle variableDropdown;

    private ExpressionMenu.Scope _scope;
    
    public string comparator;
    private State state_;
    protected EventVariable eventVariable;
    public bool Advanced
    {
        get; set;
    }

    public ExpressionMenu.Scope Scope
    {
        get { return _scope; }
        set { 
            _scope = value;
            // Forwarded so the dropdown offers variables from the same scope.
            variableDropdown.Scope = value;
        }
    }

    public HandleEditorOverlay Overlay
    {
        get; set;
    }
    public State EditState
    {
        get
        {
            return state_;
        }
        set
        {
            // Only the input matching the state stays visible: the toggle for Boolean and the list
            // for Enumeration. Nullary and Expression hide both.
            state_ = value;

            if (expressionToggle != null)
            {
                expressionToggle.gameObject.SetActive(value == State.Boolean);
            }
            if (expressionList != null)
            {
                expressionList.gameObject.SetActive(value == State.Enumeration);
            }
        }
    }
    public EventNode SyntaxTree
    {
        get { return GetNonNumericSyntaxTree(); }
        set {
            // Setting does not store the tree directly. It either switches the overlay's mode or
            // loads the tree into the inputs.
            CheckExpressionSyntaxTree(value);
        }
    }

    public void OnVariableChange()
    {
        EventNode tree = variableDropdown.SyntaxTree;
        if (tree.Type == "variable")
        {
            eventVariable = CustomScenario.GetEventVariable(tree.Data, tree.Label);
            // When a numeric variable is picked, the overlay switches to the expression editor
            // with it. A non-numeric variable keeps this panel and rebuilds the value inputs,
            // carrying the current value over where it still matches.
            if (eventVariable.NumberType)
            {
                Overlay.SetExpressionMode(variableDropdown.SyntaxTree);
            }
            else
            {
                UpdateValueOptions(GetCurrentValue());
            }
        } else
        {
            Overlay.SetExpressionMode(variableDropdown.SyntaxTree);
        }
    }
    public void CheckExpressionSyntaxTree(EventNode value)
    {
        
        EventNode node = value;
        // Walks down the leftmost operands to the first leaf. For example, "==" with children
        // (variable x, literal 5) ends at variable x, which decides which editor handles the tree.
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
        if (node.Type == "variable")
        {
            EventVariable variable = CustomScenario.GetEventVariable(node.Data, node.Label);
            if (variable != null)
            {
                if (variable.NumberType)
                {
                    Overlay.SetExpressionMode(value);
                }
                else
                {
                    SetNonNumericSyntaxTree(value, variable);
                }
                return;
            }
        }
        // Reached when the first operand is not a variable, or when the variable cannot be found.
        // The overlay then returns to expression mode with no tree.
        Overlay.SetExpressionMode(null);
        
    }
    /// <summary>
    /// An in-order walk that turns an operator tree into a flat infix sequence, bracketing every
    /// operator below the root. For example, (a+b)*c gives "(", a, +, b, ")", *, c. Each operator
    /// node is assumed to have exactly two children.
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
        }
        else
        {
            output.Enqueue(tree);
        }
    }

    protected void SetNonNumericSyntaxTree(EventNode tree, EventVariable var)
    {
        eventVariable = var;
        if (eventVariable == null)
        {
            return;
        }
        // Enclosing operator.
        Debug.Log("TREE: " + tree);
        
        // Expects an operator node whose second child holds the compared value. This is the same
        // shape that GetNonNumericSyntaxTree produces.
        string value = tree.Children[1].Data;
        comparator = tree.Data;
        // The dropdown is set from the resolved variable, so its selection matches the variable
        // used for the value options.
        variableDropdown.SyntaxTree = new EventNode("variable", var.CamelCaseID, null, var.ReflectionTarget.ToString());


        UpdateValueOptions(value);
    }
    private void UpdateValueOptions(string value)
    {
        // Checked first, so such a variable gets no value input even if it is boolean or listed.
        if (eventVariable.outcomeNoExpression == "1")
        {
            EditState = State.Nullary;
        }
        else if (eventVariable.Type == typeof(bool) || eventVariable.appearance == "bool")
        {
            EditState = State.Boolean;

            if (!string.IsNullOrEmpty(eventVariable.outcomeToggleDescription))
            {
                // A boolean's two toggle labels come from the variable. Any count other than two
                // is logged and leaves the toggle unset.
                List<string> descriptions = new List<string>(eventVariable.ToggleLabels);
                if (descriptions.Count == 2)
                {
                    if (expressionToggle != null)
                    {
                        expressionToggle.SetToggleText(descriptions[0], descriptions[1]);
                        // Matches the "True" string that GetCurrentValue produces for an on
                        // toggle.
                        expressionToggle.SetState(value == "True");
                    }
                    else
                    {
                        Debug.LogError("Expression toggle is null!");
                    }
                }
                else
                {
                    Debug.LogError("Incorrect number of descriptions given for boolean.");
                }
            }
        }
        else if (!string.IsNullOrEmpty(eventVariable.outcomeListData))
        {
            EditState = State.Enumeration;
            // outcomeListData is first tried as a full type name. If that fails it is split on
            // dots: the first part that resolves becomes the starting type, and each later part is
            // looked up as a public nested type. For example, "Outer.Inner" resolves Outer, then
            // Inner inside it.
            Type enumType = Type.GetType(eventVariable.outcomeListData);
            if (enumType == null)
            {
                string[] allNames = eventVariable.outcomeListData.Split('.');
                foreach (string part in allNames)
                {
                    if (enumType == null)
                    {
                        enumType = Type.GetType(part);
                    }
                    else
                    {
                        enumType = enumType.GetNestedType(part, BindingFlags.Public);
                    }
                }
            }
            if (enumType != null)
            {
                if (enumType.IsEnum)
                {
                    expressionList.Clear();
                    expressionList.CreateNameListFromEnum(enumType, "UI_Enum_");
                }
                else
                {
                    // A type that resolves but is not an enum falls back to treating
                    // outcomeListData as a comma-separated list of options, skipping empty
                    // entries.
                    string[] names = eventVariable.outcomeListData.Split(',');
                    foreach (string option in names)
                    {
                        if (string.IsNullOrEmpty(option))
                            continue;
                        expressionList.AddElement(option, true, null, false, true);
                    }
                }
                expressionList.SetByValue(value);
            } else if (eventVariable.outcomeListData == "country")
            {
                expressionList.Clear();
                List<CountryData> countries = ScenarioCreator.instance.currentScenario.worldLab != null ? ScenarioCreator.instance.currentScenario.worldLab.countries : WorldLab.masterCountries;
                foreach (CountryData c in countries)
                {
                    expressionList.AddElement(c.title.value, true, c.id.value, true, false);
                }
                expressionList.SetByValue(value);
            }
        }
    }

    protected EventNode GetNonNumericSyntaxTree()
    {
        string dataType = "literal";
        // Country values get their own node type so they can be told apart from plain literals.
        // eventVariable must already be set when this runs.
        if (eventVariable.outcomeListData == "country")
        {
            dataType = "country";
        }
        return new EventNode("operator", comparator, new List<EventNode> { variableDropdown.SyntaxTree, new EventNode(dataType, GetCurrentValue()) });
    }

    private string GetCurrentValue()
    {
        // The placeholder strings are returned when no input supplies a value, including in the
        // Nullary state.
        string value = "unset value";
        if (EditState == State.Boolean)
        {
            if (expressionToggle)
            {
                // The toggle state is turned into a string by concatenation, which
                // UpdateValueOptions reads back by comparing it with "True".
                value = expressionToggle.GetState() + "";
            }
        } else if (EditState == State.Enumeration)
        {
            if (expressionList.currentValue != null)
            {
                value = expressionList.currentValue;
            } else
            {
                value = "unset enumeration value";
            }
        }
        return value;
    }
    public void Initialise()
    {
        Advanced = true;
        variableDropdown.Scope = Scope;
        // Non-numeric variables have to be selectable here, because that is the only kind this
        // panel edits.
        variableDropdown.AllowNonNumeric = true;
        variableDropdown.Initialise();
        // From here on, every selection in the dropdown goes through OnVariableChange.
        EventDelegate.Add(variableDropdown.onVariableSelected, OnVariableChange);
    }
}
