/*
 * Overlay window whose static instance points at the most recently opened window until
 * FinaliseDestroy clears it. Its outcomeRoot is converted to and from an EventNode tree through
 * the SyntaxTree property. It uses the same "news" tree shape and defaults as the news-trigger
 * overlay: popup title, message and icon, plus the first news message and priority. Reading
 * SyntaxTree rebuilds a tree each time, while assigning one writes into the existing outcomeRoot,
 * which must already be set through SetData.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Event_VariableOverlay_WindowParams : WindowParams
{
}

public class UIScenarioEditor_Event_VariableOverlay_Window : HandleEditorOverlay
{
	public static UIScenarioEditor_Event_VariableOverlay_Window instance;

	UIScenarioEditor_Event_VariableOverlay_WindowParams param;

	protected List<VariableSetter> variableList;

	// ------

	protected EventOutcome outcomeRoot;

	protected void SetData(EventOutcome outcome)
	{
		outcomeRoot = outcome;
	}
	// ---------

	internal override void FinaliseDestroy()
	{
		// Cleared before base teardown so the static reference doesn't outlive this window.
		instance = null;
		base.FinaliseDestroy();
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = parameters as UIScenarioEditor_Event_VariableOverlay_WindowParams;
		instance = this;
		return base.ProcessOpen(parameters, dir);
	}

	// -------


	public static EventNode TreeFromParamString(ParameterisedString paramstring, string label)
	{
		EventNode parameterString = new EventNode("parameter.string", null, null, label);
		parameterString.Children.Add(new EventNode("literal", paramstring.text, null, "text"));
		return parameterString;
	}

	public static ParameterisedString ParamStringFromTree(EventNode tree)
	{
		return new ParameterisedString(tree.Find("text").Data);
	}

	/// <summary>
	/// An empty tree resets the popup strings and the news list to blanks with priority 1 and
	/// leaves popupIcon unchanged; otherwise int.Parse reads news.priority and throws on
	/// non-integer text.
	/// </summary>
	public static void XMLFromTree(EventNode tree, EventOutcome outcome)
	{
		if (tree.IsNull)
		{
			outcome.popupTitle    = new ParameterisedString(string.Empty);
			outcome.popupMessage  = new ParameterisedString(string.Empty);
			outcome.newsMessages   = new List<ParameterisedString>() { new ParameterisedString(string.Empty) };
			outcome.newsPriorities = new List<int>() { 1 };
		}
		else
		{
			outcome.popupTitle    = ParamStringFromTree(tree.Find("popup.title"));
			outcome.popupMessage  = ParamStringFromTree(tree.Find("popup.message"));
			outcome.popupIcon     = tree.Find("popup.icon").Data;
			outcome.newsMessages   = new List<ParameterisedString>() { ParamStringFromTree(tree.Find("news.message"))};
			outcome.newsPriorities = new List<int>() { int.Parse(tree.Find("news.priority").Data) };
		}
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		EventNode news = new EventNode("function", "news", null, "news");
		news.Children.Add(TreeFromParamString(outcome.popupTitle, "popup.title"));
		news.Children.Add(TreeFromParamString(outcome.popupMessage, "popup.message"));
		news.Children.Add(new EventNode("literal", outcome.popupIcon, null, "popup.icon"));

		// With no news messages, exports an empty message at priority 1.
		if (outcome.newsMessages.Count > 0)
		{
			news.Children.Add(TreeFromParamString(outcome.newsMessages[0], "news.message"));
			news.Children.Add(new EventNode("literal", outcome.newsPriorities[0].ToString(), null, "news.priority"));
		}
		else
		{
			news.Children.Add(TreeFromParamString(new ParameterisedString(), "news.message"));
			news.Children.Add(new EventNode("literal", 1.ToString(), null, "news.priority"));
		}

		return news;
	}

	public override EventNode SyntaxTree
	{
		get
		{
			return TreeFromXML(outcomeRoot);
		}

		set
		{
			XMLFromTree(value, outcomeRoot);
			SetData(outcomeRoot);
		}
	}


}
