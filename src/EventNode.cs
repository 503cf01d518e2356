/*
 * Holds one node of a labelled syntax tree for scenario events. Each node has a type string,
 * optional data and label, and ordered children. Recursive members walk the whole subtree: Simple
 * and Valid test every node, Clone copies it deeply, Find returns the first node with a given
 * label, and Summary and Structure render it as text. Summary draws on localisation, scenario
 * variables and country data, and uses the static precedence table to decide where operator
 * children need parentheses. The operators and operators_inverse tables map operator symbols to
 * ParameterCondition combination ops and back.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EventNode
{
    public HashSet<Disease.EDiseaseType> plagueTypes;

    /// <summary>
    /// Sets only plagueTypes, leaving Type, Data, Label and Children null. The other constructor
    /// does the reverse and leaves plagueTypes null.
    /// </summary>
    public EventNode()
    {
        plagueTypes = new HashSet<Disease.EDiseaseType>();
    }

    public EventNode(string type, string data = null, List<EventNode> ordered = null, string label = null)
    {
        Type = type;
        Data = data;
        // A passed list is kept by reference, so later changes to it show up in this node; a null
        // list becomes a new empty one.
        Children = ordered != null ? ordered : new List<EventNode>();
        Label = label;
    }

    public string Type { get; set; }
    public string Data { get; set; }
    public List<EventNode> Children { get; set; }
    public string Label { get; set; }
    public string Name { get; set; }

    public bool AdvancedEvent { get; set; }

    /// <summary>
    /// False when any node in the subtree is an "or" operator with two or more children or an "if"
    /// conditional; a single-child "or" still counts as simple.
    /// </summary>
    public bool Simple
    {
        get
        {
            if (Type == "operator" && Data == "or" && Children.Count > 1)
            {
                return false;
            }
            if (Type == "conditional" && Data == "if")
            {
                return false;
            }
            foreach (var child in Children)
            {
                if (!child.Simple)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// False if any node in the subtree, this one included, has type "null".
    /// </summary>
    public bool Valid
    {
        get
        {
            if (IsNull)
            {
                return false;
            }
            foreach (var child in Children)
            {
                if (!child.Valid)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool IsNull
    {
        get { return Type == "null"; }
    }

    /// <summary>
    /// Returns a new node on each read, so changing one returned node does not affect another.
    /// </summary>
    public static EventNode Null
    {
        get { return new EventNode("null"); }
    }

    /// <summary>
    /// Copies the child list, then replaces each entry with a recursive clone, so the copy shares
    /// no nodes with this tree. Name, AdvancedEvent and plagueTypes are not carried over.
    /// </summary>
    public EventNode Clone()
    {
        var node = new EventNode(Type, Data, new List<EventNode>(Children), Label);
        for (int i = 0; i < Children.Count; i++)
        {
            node.Children[i] = Children[i].Clone();
        }
        return node;
    }

    /// <summary>
    /// Searches depth-first, this node before its children in order, compares labels without regard
    /// to case, and returns the first match. Children are searched with critical false, so a miss
    /// logs a single error from the outermost call, with the subtree printed through ToString.
    /// </summary>
    public EventNode Find(string label, bool critical = true)
    {
        if (Label != null && Label.ToLower() == label.ToLower())
        {
            return this;
        }

        foreach (var child in Children)
        {
            var result = child.Find(label, critical: false);
            if (result != null)
            {
                return result;
            }
        }

        if (critical)
        {
            Debug.LogError(string.Format("Failed to find {0} in the SyntaxTree.\n{1}", label, this));
        }

        return null;
    }

    /// <summary>
    /// Builds a one-line readable text of the subtree; root is false only for operator children
    /// that must be wrapped in parentheses.
    /// </summary>
    public string Summary(bool root = true)
    {
        if (IsNull)
        {
            return CLocalisationManager.GetText("MP_Empty_Gene_Description", false, string.Empty);
        }

        var sb = new StringBuilder();

        // Joins the children with the operator between them, padded by spaces, e.g. "a and b".
        if (Type == "operator")
        {
            if (!root)
            {
                sb.Append("(");
            }

            bool first = true;
            foreach (var child in Children)
            {
                bool compare = true;
                // A child operator is parenthesised only when this operator binds strictly
                // tighter. A "*" node (5) with a "+" child (4) gives compare true, so the child
                // renders as "(a + b)". A "+" node with a "*" child gives false and leaves "a * b"
                // bare, as do equal levels such as "+" over "-".
                if (child.Type == "operator")
                {
                    compare = Precedence(Data, child.Data);
                }

                if (!first)
                {
                    sb.Append(string.Format(" {0} ", Data));
                }
                sb.Append(child.Summary(root: !compare));
                first = false;
            }
            if (!root)
            {
                sb.Append(")");
            }
        }
        else if (Type == "function" && Data == "news")
        {
            // Shows the popup title, or the news message when the title's summary is empty; both
            // are found by label within this node.
            string popupTitle = Find("popup.title").Summary();
            string articleBody = Find("news.message").Summary();
            sb.Append((popupTitle != string.Empty) ? popupTitle : articleBody);
        }
        else if (Type == "function" && Data.StartsWith("triggers"))
        {
            // Takes the text after the first dot as a prefix, e.g. "triggers.foo" gives "foo: ",
            // followed by the triggered and untriggered summaries separated by a space.
            string msg = Data.Split('.')[1];
            sb.Append(string.Format("{0}: ", msg));

            var triggered = Find("triggered");
            var untriggered = Find("untriggered");

            sb.Append(triggered.Summary());
            sb.Append(" ");
            sb.Append(untriggered.Summary());
        }
        else if (Type == "function")
        {
            sb.Append(Data);
            sb.Append("(");
            bool first = true;
            foreach (var child in Children)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                sb.Append(child.Summary());
                first = false;
            }
            sb.Append(")");
        }
        else if (Type == "parameter.string")
        {
            // Shows the raw Data of the node labelled "text", not its summary.
            sb.Append(Find("text").Data);
        }
        else if (Type == "variable")
        {
            // Shows the localised variable name when the scenario knows a variable for this data
            // and label, else the raw data.
            EventVariable eventVariable = CustomScenario.GetEventVariable(Data, Label);
            if (eventVariable != null)
            {
                sb.Append(CLocalisationManager.GetText(eventVariable.variableString));
            }
            else
            {
                sb.Append(Data);
            }
        }
        else if (Type == "country")
        {
            CountryData country = null;
            // Prefers the country list of the scenario being edited and falls back to
            // WorldLab.FindCountry; an unknown id adds nothing to the text.
            if (ScenarioCreator.instance.currentScenario.worldLab != null)
            {
                country = ScenarioCreator.instance.currentScenario.worldLab.FindCountryById(Data);
            }
            else
            {
                country = WorldLab.FindCountry(Data);
            }
            if (country != null)
            {
                sb.Append(country.title.value);
            }
        }
        else
        {
            sb.Append(Data);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Prints one node per line as "label: type (data)", indented four spaces per depth level. For
    /// example, depth 2 starts with eight spaces. Lines are joined by newlines, with none after the
    /// last.
    /// </summary>
    public string Structure(int depth = 0)
    {
        string gap = new string(' ', depth * 4);
        var sb = new StringBuilder();
        string label = Label == null ? string.Empty : string.Format("{0}: ", Label);
        sb.Append(string.Format("{0}{1}{2}", gap, label, Type));
        if (Data != null)
        {
            sb.Append(string.Format(" ({0})", Data));
        }
        foreach (var child in Children)
        {
            sb.AppendLine();
            sb.Append(child.Structure(depth + 1));
        }
        return sb.ToString();
    }

    public override string ToString()
    {
        return Structure(0);
    }

    /// <summary>
    /// True only when operator_a binds strictly tighter than operator_b, both compared in lower
    /// case. An operator missing from the table gives false, so Summary then adds no parentheses.
    /// </summary>
    public static bool Precedence(string operator_a, string operator_b)
    {
        operator_a = operator_a.ToLower();
        operator_b = operator_b.ToLower();

        if (!precedence.ContainsKey(operator_a))
        {
            return false;
        }
        if (!precedence.ContainsKey(operator_b))
        {
            return false;
        }

        return precedence[operator_a] > precedence[operator_b];
    }

    /// <summary>
    /// Higher numbers bind tighter, and "or" (2) ranks above "and" (1). Keys are lower case to
    /// match the lowering in Precedence.
    /// </summary>
    public static Dictionary<string, uint> precedence = new Dictionary<string, uint>()
    {
        { "^", 6 },
        { "*", 5 },
        { "/", 5 },
        { "+", 4 },
        { "-", 4 },

        { "=", 3 },
        { "≠", 3 },
        { "<", 3 },
        { ">", 3 },
        { "<=", 3 },
        { ">=", 3 },
        { "≤", 3 },
        { "≥", 3 },

        { "+=", 3 },
        { "-=", 3 },
        { "*=", 3 },
        { "/=", 3 },

        { "or", 2 },
        { "and", 1 },

        { string.Empty, 0 },
    };

    /// <summary>
    /// Only the ≤, ≥ and ≠ spellings map to comparison ops here, not "&lt;=" or "&gt;=". "^" maps
    /// to NONE, and NONE maps back to "null" in operators_inverse, so "^" does not come back from a
    /// round trip.
    /// </summary>
    public static Dictionary<string, ParameterCondition.ECombinationOp> operators = new Dictionary<string, ParameterCondition.ECombinationOp>()
    
    {
        { "null", ParameterCondition.ECombinationOp.NONE },
        { "^", ParameterCondition.ECombinationOp.NONE },
        { "*", ParameterCondition.ECombinationOp.MULTIPLY },
        { "/", ParameterCondition.ECombinationOp.DIVIDE },
        { "+", ParameterCondition.ECombinationOp.PLUS },
        { "-", ParameterCondition.ECombinationOp.MINUS },
        { "=", ParameterCondition.ECombinationOp.EQUALS },
        { "<", ParameterCondition.ECombinationOp.LESS_THAN },
        { ">", ParameterCondition.ECombinationOp.GREATER_THAN },
        { "≤", ParameterCondition.ECombinationOp.LESS_THAN_OR_EQUAL },
        { "≥", ParameterCondition.ECombinationOp.GREATER_THAN_OR_EQUAL },
        { "≠", ParameterCondition.ECombinationOp.NOT_EQUAL },
    };

    public static Dictionary<ParameterCondition.ECombinationOp, string> operators_inverse = new Dictionary<ParameterCondition.ECombinationOp, string>()
    {
        { ParameterCondition.ECombinationOp.NONE, "null" },
        { ParameterCondition.ECombinationOp.MULTIPLY, "*" },
        { ParameterCondition.ECombinationOp.DIVIDE, "/" },
        { ParameterCondition.ECombinationOp.PLUS, "+" },
        { ParameterCondition.ECombinationOp.MINUS, "-" },
        { ParameterCondition.ECombinationOp.EQUALS, "=" },
        { ParameterCondition.ECombinationOp.LESS_THAN, "<" },
        { ParameterCondition.ECombinationOp.GREATER_THAN, ">" },
        { ParameterCondition.ECombinationOp.LESS_THAN_OR_EQUAL, "≤" },
        { ParameterCondition.ECombinationOp.GREATER_THAN_OR_EQUAL, "≥" },
        { ParameterCondition.ECombinationOp.NOT_EQUAL, "≠" },
    };
}
