/*
 * Edits a single effect that assigns to a variable with =, +=, -=, *= or /=. It converts that
 * effect between a ParameterEffect record and an "operator" node, whose first child names the
 * variable and whose second child holds the value. Numeric variables are edited as an expression
 * with a selectable comparator. Other variables switch to a non-numeric subpanel that is fixed to
 * "=". EditState records which mode is active. The SyntaxTree accessors, OnSelectVariable and the
 * mode methods keep that state, the visible container and the comparator label in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Reflection;

public class OutcomeExpressionEditorOverlay : HandleEditorOverlay
{
	#region UI Elements
	[Header("Outcome")]
	[SerializeField] protected VariableHandleFixed variable;
	[SerializeField] protected ExpressionEditorSubpanel expression;
	[SerializeField] protected NonNumericExpressionEditorSubpanel nonNumericExpression;

	[Header("Preview")]
	[SerializeField] protected TextMeshProUGUI preview;

	[Header("Expression")]
	[SerializeField] protected GameObject expressionEqn;
	[SerializeField] protected TextMeshProUGUI comparatorLabel;

	[Header("Numeric / Non-Numeric")]
	[SerializeField] protected GameObject expressionContainer;
	[SerializeField] protected GameObject nonNumericContainer;

	/// <summary>
	/// Holds the type of the variable most recently resolved in OnSelectVariable.
	/// </summary>
	protected Type propType = null;
	protected EventVariable eventVariable = null;
	#endregion

	#region Public Variables
	// Public accessors.
	public ExpressionEditorOverlay.State EditState { get; set; }	//!< The editing mode for this editing panel
	#endregion

	#region Syntax Tree
	private string _comparator;
	/// <summary>
	/// Setting the comparator also updates its label, so every assignment shows in the UI at once.
	/// </summary>
	private string Comparator
	{
		get { return _comparator; }
		set
		{
			_comparator = value;
			comparatorLabel.text = _comparator;
		}
	}

	public static ParameterEffect XMLFromTree(EventNode tree)
	{
		var effect = new ParameterEffect();
		List<ParameterCondition> parameters = new List<ParameterCondition>();

		// The first child's Data is the field name and its Label is the reflection target name;
		// Enum.Parse throws if the label is not a member name.
		effect.fieldName = tree.Children[0].Data;
		effect.target = (EReflectionTarget)Enum.Parse(typeof(EReflectionTarget), tree.Children[0].Label);
		var var = CustomScenario.GetEventVariable(effect.fieldName, effect.target.ToString());
		// The variable must resolve, since its reflection target replaces the parsed one and its
		// NumberType is read below.
		effect.target = var.ReflectionTarget;

		// Indexing the dictionary throws KeyNotFoundException for any operator string not listed
		// in operator_to_enum.
		effect.op = operator_to_enum[tree.Data];

		// Non-numeric variables store the second child's Data as a literal value with no
		// parameters. Numeric ones store a single ParameterCondition built from the expression
		// subtree.
		if (!var.NumberType)
		{
			effect.val = tree.Children[1].Data;
		}
		else
		{
			parameters.Add(ExpressionEditorSubpanel.XMLFromTree(tree.Children[1]));
		}
		effect.parameters = parameters.ToArray();

		return effect;
	}

	public static EventNode TreeFromXML(ParameterEffect effect)
	{
		if (string.IsNullOrEmpty(effect.fieldName) && (effect.parameters == null || effect.parameters.Length < 1))
		{
			return EventNode.Null;
		}

		EventNode result = new EventNode("operator", enum_to_operator[effect.op]);

		// Example: field "health", op PLUS, val "3" and no parameters give an "operator" node "+="
		// with children variable "health" and literal "3". When parameters exist, only the first
		// is converted into the second child.
		if (effect.parameters == null || effect.parameters.Length < 1)
		{
			result.Children.Add(new EventNode("variable", effect.fieldName, null, effect.target.ToString()));
			result.Children.Add(new EventNode("literal", effect.val));
		}
		else
			{
			result.Children.Add(new EventNode("variable", effect.fieldName, null, effect.target.ToString()));
			result.Children.Add(ExpressionEditorSubpanel.TreeFromXML(effect.parameters[0]));
		}

		return result;
	}

	public static EventNode BlankTree
	{
		// Used by the setter when it receives a null node, giving "=" with two null operands.
		get { return new EventNode("operator", "=", new List<EventNode>() { EventNode.Null, EventNode.Null }); }
	}

	// Build a syntax tree for a non-numeric effect.
	public EventNode GetNonNumericNode(EventVariable var)
	{
		// The value operand is left null, for the non-numeric subpanel to fill.
		EventNode result = new EventNode("operator", "=");

		result.Children.Add(new EventNode("variable", var.CamelCaseID, null, var.ReflectionTarget.ToString()));
		result.Children.Add(EventNode.Null);

		return result;
	}

	// Public accessors.
	public override EventNode SyntaxTree
	{
		get
		{
			// In non-numeric mode the subpanel supplies the whole operator node itself, so
			// Comparator plays no part.
			if (EditState == ExpressionEditorOverlay.State.Expression)
			{
				EventNode _variable = variable.SyntaxTree;
				EventNode result = new EventNode("operator", Comparator, new List<EventNode>() { _variable, expression.SyntaxTree });
				return result;
			}
			return nonNumericExpression.SyntaxTree;
		}
		set
		{
			if (value.IsNull)
			{
				// Re-enters the setter with the blank tree, so a null node takes the same path as
				// an ordinary one.
				SyntaxTree = BlankTree;
			}
			else
			{
				var varIdNode = value.Children[0];
				EventVariable var = CustomScenario.GetEventVariable(varIdNode.Data, varIdNode.Label);

				// A variable that cannot be resolved is treated as numeric and takes the
				// expression branch.
				if ((var != null) && !var.NumberType)
				{
					SetNonNumericMode(null);
					Comparator = "=";
					nonNumericExpression.SyntaxTree = value;
				}
				else
				{
					SetExpressionMode();
					// The comparator comes from the node's Data, for example "-=".
					Comparator = value.Data;
					variable.SyntaxTree = varIdNode;
					expression.SyntaxTree = value.Children[1];
				}
			}
		}
	}

	// Public accessors.
	public static Dictionary<string, ParameterEffect.EOperator> operator_to_enum = new Dictionary<string, ParameterEffect.EOperator>
	{
		{ "=", ParameterEffect.EOperator.SET },
		{ "+=", ParameterEffect.EOperator.PLUS },
		{ "-=", ParameterEffect.EOperator.MINUS },
		{ "*=", ParameterEffect.EOperator.TIMES },
		{ "/=", ParameterEffect.EOperator.DIVIDED_BY }
	};

	// Public accessors.
	public static Dictionary<ParameterEffect.EOperator, string> enum_to_operator = new Dictionary<ParameterEffect.EOperator, string>
	{
		{ ParameterEffect.EOperator.SET, "=" },
		{ ParameterEffect.EOperator.PLUS, "+=" },
		{ ParameterEffect.EOperator.MINUS, "-=" },
		{ ParameterEffect.EOperator.TIMES, "*=" },
		{ ParameterEffect.EOperator.DIVIDED_BY, "/=" },
	};
	#endregion
	#region Editing Methods
	public override void SetNonNumericMode(EventVariable var = null)
	{
		EditState = ExpressionEditorOverlay.State.NonNumeric;
		Comparator = "=";
		expressionContainer.SetActive(false);
		nonNumericContainer.SetActive(true);
		// Without a variable, the subpanel keeps its current tree. With one, it is reset to "=" on
		// that variable with an empty value.
		if (var != null)
		{
			nonNumericExpression.SyntaxTree = GetNonNumericNode(var);
		}
	}

	// Method that enables numeric editing mode in the GUI.
	public override void SetExpressionMode()
	{
		EditState = ExpressionEditorOverlay.State.Expression;
		expressionContainer.SetActive(true);
		nonNumericContainer.SetActive(false);
	}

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
	#endregion

	public override void Initialise()
	{
		base.Initialise();

		// Both subpanels use the expression scope, while the variable handle uses the outcome
		// scope and accepts non-numeric variables.
		expression.Scope = ExpressionMenu.Scope.Expression;
		expression.Initialise();
		expression.Overlay = this;

		nonNumericExpression.Overlay = this;
		nonNumericExpression.Scope = ExpressionMenu.Scope.Expression;
		nonNumericExpression.comparator = "=";
		nonNumericExpression.Initialise();

		variable.AllowNonNumeric = true;
		variable.Scope = ExpressionMenu.Scope.Outcome;
		variable.Initialise();
	}

	#region Input Events
	public override void Refresh()
	{
		base.Refresh();

		preview.text = string.Format("{1}", CLocalisationManager.GetText("UI_XML_Output"), SyntaxTree.Summary());
	}

	/// <summary>
	/// Called when an item is selected from the variable menu.
	/// </summary>
	public void OnSelectVariable()
	{
		Refresh();

		var varIDNode = variable.SyntaxTree;
		EventVariable var = null;

		// Only a node of type "variable" is looked up; anything else leaves var null and ends in
		// expression mode below.
		if (varIDNode != null && varIDNode.Type == "variable")
		{
			var = CustomScenario.GetEventVariable(varIDNode.Data, varIDNode.Label);
		}

		if (var != null)
		{
			propType = var.Type;

			string[] operations;
			if (string.IsNullOrEmpty(var.outcomeOperations))
			{
				operations = Enum.GetNames(typeof(ParameterEffect.EOperator));
			}
			else
			{
				operations = var.outcomeOperations.Split(',');
			}

			// Seeds the expression with a starting node chosen from the variable's settings,
			// checked in this order: the no-expression flag "1", a bool type or appearance, list
			// data, and otherwise a plain null node.
			if (var.outcomeNoExpression == "1")
			{
				expression.SyntaxTree = new EventNode(var.CamelCaseID, "null", null, var.ReflectionTarget.ToString());
			}
			else if (propType == typeof(bool) || var.appearance == "bool")
			{
				expression.SyntaxTree = new EventNode(var.CamelCaseID, var.ToggleLabels[0], null, var.ReflectionTarget.ToString());
			}
			else if (!string.IsNullOrEmpty(var.outcomeListData))
			{
				// The list type is first tried as a whole name. Failing that, the dotted name is
				// walked segment by segment: for "A.B.C", A is resolved with Type.GetType, then B
				// and C as public nested types.
				Type listType = Type.GetType(var.outcomeListData);
				if (listType == null)
				{
					string[] types = var.outcomeListData.Split('.');
					foreach (string tyName in types)
					{
						if (listType == null)
						{
							listType = Type.GetType(tyName);
						}
						else
						{
							listType = listType.GetNestedType(tyName, BindingFlags.Public);
						}
					}
				}
				// If the type still cannot be resolved, the expression is left as it was.
				if (listType != null)
				{
					if (listType.IsEnum)
					{
						expression.SyntaxTree = new EventNode(var.CamelCaseID, "null", null, var.ReflectionTarget.ToString());
					}
					else
					{
						expression.SyntaxTree = new EventNode(var.CamelCaseID, var.ToggleLabels[0], null, var.ReflectionTarget.ToString());
					}
				}
			}
			else
			{
				expression.SyntaxTree = new EventNode("null", null);
			}

			// The mode is switched only when it differs, so reselecting a variable of the same
			// kind keeps the current non-numeric tree instead of resetting it.
			if (var.NumberType)
			{
				if (EditState != ExpressionEditorOverlay.State.Expression)
				{
					SetExpressionMode();
				}
			}
			else if (EditState != ExpressionEditorOverlay.State.NonNumeric)
			{
				SetNonNumericMode(var);
			}
		}
		else if (EditState != ExpressionEditorOverlay.State.Expression)
		{
			SetExpressionMode();
		}
	}

	/// <summary>
	/// Fired when the expression comparator changes in the dropdown menu.
	/// </summary>
	/// <param name="comp"></param>
	public void SelectedComparator(string comp)
	{
		// Setting the comparator before refreshing puts the new operator into the preview summary.
		Comparator = comp;
		Refresh();
	}
	#endregion

	#region Private Methods
	private string GetDisplayMapping(string str)
	{
		switch (str)
		{
			case "SET":
				return "=";
			case "PLUS":
				return "+=";
			case "MINUS":
				return "-=";
			case "TIMES":
				return "*=";
			case "DIVIDED_BY":
				return "/=";
			default:
				return "=";
		}
	}

	private string GetEnumMapping(string str)
	{
		switch (str)
		{
			case "=":
				return "SET";
			case "+=":
				return "PLUS";
			case "-=":
				return "MINUS";
			case "*=":
				return "TIMES";
			case "/=":
				return "DIVIDED_BY";
			default:
				return "SET";
		}
	}
	#endregion
}
