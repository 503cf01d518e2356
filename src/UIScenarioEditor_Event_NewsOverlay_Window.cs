/*
 * Converts an event outcome's popup and news fields to and from a 'news' syntax tree whose
 * children are found by label, and exposes that conversion as the overlay's SyntaxTree over
 * outcomeRoot. Only the first news message and priority take part. A null tree resets the outcome
 * to empty texts with priority 1. The static instance points at the open window and is cleared on
 * destroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;


public class UIScenarioEditor_Event_NewsOverlay_WindowParams : WindowParams
{

}

public class UIScenarioEditor_Event_NewsOverlay_Window : HandleEditorOverlay
{
    public static UIScenarioEditor_Event_NewsOverlay_Window instance;
    private UIScenarioEditor_Event_NewsOverlay_WindowParams param;
    protected EventOutcome outcomeRoot;
    protected List<VariableSetter> variableList;

    protected void SetData(EventOutcome outcome)
    {
        outcomeRoot = outcome;
    }

    internal override void FinaliseDestroy()
    {
        instance = null;
        base.FinaliseDestroy();
    }

    // WindowManager Overrides
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_Event_NewsOverlay_WindowParams;

        instance = this;

        return base.ProcessOpen(parameters, dir);
    }

    /// <summary>
    /// Wraps a parameterised string as a node carrying the given label, with its text in a literal
    /// child labelled 'text'; ParamStringFromTree reads that child back.
    /// </summary>
    public static EventNode TreeFromParamString(ParameterisedString paramstring, string label)
    {
        EventNode name = new EventNode("parameter.string", null, null, label);
        name.Children.Add(new EventNode("literal", paramstring.text, null, "text"));
        return name;
    }

    public static ParameterisedString ParamStringFromTree(EventNode tree)
    {
        return new ParameterisedString(tree.Find("text", true).Data);
    }

    public static void XMLFromTree(EventNode tree, EventOutcome outcome)
    {

        if (tree.IsNull)
        {
            outcome.popupTitle = new ParameterisedString(string.Empty);
            outcome.popupMessage = new ParameterisedString(string.Empty);
            outcome.newsMessages = new List<ParameterisedString> { new ParameterisedString(string.Empty) };

            // Priority 1 matches the default that TreeFromXML writes when no news message exists.
            outcome.newsPriorities = new List<int> { 1 };
        }
        else
        {
            // Popup for important things
            outcome.popupTitle = ParamStringFromTree(tree.Find("popup.title", true));
            outcome.popupMessage = ParamStringFromTree(tree.Find("popup.message", true));
            outcome.popupIcon = tree.Find("popup.icon", true).Data;

            //// News Feed for headlines

            outcome.newsMessages = new List<ParameterisedString> { ParamStringFromTree(tree.Find("news.message", true)) };
            // The priority literal must parse as an integer, since int.Parse throws otherwise.
            outcome.newsPriorities = new List<int> { int.Parse(tree.Find("news.priority", true).Data) };
        }
    }

    public static EventNode TreeFromXML(EventOutcome outcome)
    {
        EventNode root = new EventNode("function", "news", null, "news");

        root.Children.Add(TreeFromParamString(outcome.popupTitle, "popup.title"));
        root.Children.Add(TreeFromParamString(outcome.popupMessage, "popup.message"));
        root.Children.Add(new EventNode("literal", outcome.popupIcon, null, "popup.icon"));

        // An outcome with no news messages still gets news nodes, with empty text and priority
        // '1', so XMLFromTree can find them by label.
        if (outcome.newsMessages.Count > 0)
        {
            root.Children.Add(TreeFromParamString(outcome.newsMessages[0], "news.message"));
            root.Children.Add(new EventNode("literal", outcome.newsPriorities[0].ToString(), null, "news.priority"));
        }
        else
        {
            root.Children.Add(TreeFromParamString(new ParameterisedString(), "news.message"));
            root.Children.Add(new EventNode("literal", "1", null, "news.priority"));
        }

        return root;
    }

    public override EventNode SyntaxTree
    {
        get
        {
            return TreeFromXML(outcomeRoot);
        }

        // Writes the tree into the current outcome object in place, then stores that same object
        // again.
        set
        {
            XMLFromTree(value, outcomeRoot);
            SetData(outcomeRoot);
        }
    }
}
