/*
 * Edits the bounds of a random-number term through two text fields, and converts that term between
 * an EventNode and a ParameterCondition carrying one RandomVal. Trees use a function node named
 * "random" whose literal children are labelled minimum and maximum and found by label with Find.
 * XMLFromTree parses the bounds as integers when both parse. Otherwise it parses them as floats,
 * and it falls back to a 0 to 1 float range when neither works.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RandomRange : MonoBehaviour
{

    [Header("UI Elements")]
    [SerializeField] protected TMPro.TMP_InputField minimum;
    [SerializeField] protected TMPro.TMP_InputField maximum;


    #region Events

    void OnEnable()
    {
    }

    #endregion

    #region XML Data

    /// <summary>
    /// Empty bounds are logged and replaced with "0" before parsing. Both bounds must parse as int
    /// to give an integer range. For example, "1" and "2.5" fail the int check and become a float
    /// range from 1 to 2.5, while "a" and "3" become 0 to 1.
    /// </summary>
    public static ParameterCondition XMLFromTree(EventNode tree)
    {

        ParameterCondition cond = new ParameterCondition();
        RandomVal random = new RandomVal();

        // get the bounds from the syntax tree
        string minStr = tree.Find("minimum").Data;
        if (string.IsNullOrEmpty(minStr))
        {
            Debug.LogError("minimumValue is empty in :" + tree.Name + "defaulting to 0");
            minStr = "0";
        }

        string maxStr = tree.Find("maximum").Data;
        if (string.IsNullOrEmpty(maxStr))
        {
            Debug.LogError("maximumValue is empty in :" + tree.Name + "defaulting to 0");
            maxStr = "0";
        }

        int min, max;
        if (int.TryParse(minStr, out min) && int.TryParse(maxStr, out max))
        {
            random.min = min;
            random.max = max;
            random.isFloat = false;
        }
        else
        {
            float floatMin, floatMax;
            if (float.TryParse(minStr, out floatMin) && float.TryParse(maxStr, out floatMax))
            {
                random.min = floatMin;
                random.max = floatMax;
                random.isFloat = true;

            }
            else
            {
                random.min = 0.0f;
                random.max = 1.0f;
                random.isFloat = true;
            }
        }

        // The RandomVal is the only argument, and TreeFromXML reads it back from index 0.
        cond.arguments = new BaseArgument[] { random };

        return cond;
    }


    // static method for creating the syntax tree structure from condition data
    public static EventNode TreeFromXML(ParameterCondition condition)
    {
        // fetch the arguments
        RandomVal random = condition.arguments[0] as RandomVal;

        // create the nodes
        EventNode @function = new EventNode("function", "random");
        // These labels must match the ones Find looks up in XMLFromTree and in the SyntaxTree
        // setter.
        @function.Children.Add(new EventNode("literal", random.min.ToString(), label: "minimum"));
        @function.Children.Add(new EventNode("literal", random.max.ToString(), label: "maximum"));

        return @function;
    }

    /// <summary>
    /// A new range runs from 0 to 2000; both bounds are integers, so it converts to an integer
    /// RandomVal.
    /// </summary>
    public static EventNode BlankTree
    {
        get
        {
            EventNode min = new EventNode("literal", "0", label: "minimum");
            EventNode max = new EventNode("literal", "2000", label: "maximum");
            return new EventNode("function", "random", new List<EventNode>() { min, max });
        }
    }



    #endregion


    #region Serialisation

    /// <summary>
    /// The getter wraps the raw field text without checking it; parsing happens later in
    /// XMLFromTree.
    /// </summary>
    public EventNode SyntaxTree
    {
        get
        {
            EventNode min = new EventNode("literal", minimum.text, label: "minimum");
            EventNode max = new EventNode("literal", maximum.text, label: "maximum");
            return new EventNode("function", "random", new List<EventNode>() { min, max });
        }
        set{

            // The setter copies the bounds into the fields, showing 0 for an empty bound.
            string minStr = value.Find("minimum").Data;
            if (string.IsNullOrEmpty(minStr))
            {
                Debug.LogWarning("minimumValue is empty in :" + value.Name + "defaulting to 0");
                minStr = "0";
            }

            string maxStr = value.Find("maximum").Data;
            if (string.IsNullOrEmpty(maxStr))
            {
                Debug.LogWarning("maximumValue is empty in :" + value.Name + "defaulting to 0");
                maxStr = "0";
            }

            minimum.text = minStr;
            maximum.text = maxStr;

        }
    }

    #endregion

}
