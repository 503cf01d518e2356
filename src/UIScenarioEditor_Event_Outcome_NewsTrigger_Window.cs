/*
 * Edits the news-trigger part of an event outcome: a popup with title, text and icon, plus one
 * news-bar message with a priority. On open, a fresh default EventOutcome becomes outcomeRoot and
 * a NewsTriggerData is seeded from it. Each of its properties' change handlers then writes the
 * edited value straight back into outcomeRoot. The SyntaxTree property converts outcomeRoot to and
 * from an EventNode tree labelled "news", whose children are read back by label. Subsection
 * buttons pick which group of properties is drawn, and the cached components are rebuilt after
 * each value change so visibility rules can react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Event_Outcome_NewsTrigger_Window : HandleEditorOverlay
{
	public ScrollRect scrollRect;
	public Transform buttonHolder;
	public Transform itemHolder;

	/// <summary>
	/// Holds the editable properties and their subsections; built fresh in ProcessOpen against the
	/// current scenario.
	/// </summary>
	NewsTriggerData currentLab;
	LabSubSection currentLabSubSection;
	List<UIScenarioEditor_LabMenuButton> labButtons = new List<UIScenarioEditor_LabMenuButton>();
	List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();
	/// <summary>
	/// Maps each subsection that passed its show requirements to its button; hidden subsections
	/// have no entry.
	/// </summary>
	Dictionary<LabSubSection, UIScenarioEditor_LabMenuButton> labMenuDict = new Dictionary<LabSubSection, UIScenarioEditor_LabMenuButton>();

	UIScenarioEditor_Event_Outcome_NewsTrigger_WindowParams param;

	// ------
	
	public static EventNode TreeFromParamString(ParameterisedString paramstring, string label)
	{
		// Wraps the text in a "parameter.string" node with a single "literal" child labelled
		// "text", which ParamStringFromTree reads back by that label.
		EventNode parameterString = new EventNode("parameter.string", null, null, label);
		parameterString.Children.Add(new EventNode("literal", paramstring.text, null, "text"));
		return parameterString;
	}

	public static ParameterisedString ParamStringFromTree(EventNode tree)
	{
		return new ParameterisedString(tree.Find("text").Data);
	}

	public static void XMLFromTree(EventNode tree, EventOutcome outcome)
	{
		// An empty tree resets the outcome to blank popup strings and a single empty news message
		// at priority 1; popupIcon is left as it was.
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
			// Only slot 0 of the news lists is written. int.Parse throws on non-integer text, so
			// the priority literal must hold an integer; for example, "3" becomes newsPriorities =
			// {3}.
			outcome.newsPriorities = new List<int>() { int.Parse(tree.Find("news.priority").Data) };
		}
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		// Children are added in the order popup.title, popup.message, popup.icon, news.message,
		// news.priority; XMLFromTree finds them by label, not by position.
		EventNode news = new EventNode("function", "news", null, "news");
		news.Children.Add(TreeFromParamString(outcome.popupTitle, "popup.title"));
		news.Children.Add(TreeFromParamString(outcome.popupMessage, "popup.message"));
		news.Children.Add(new EventNode("literal", outcome.popupIcon, null, "popup.icon"));

		// Only the first news message and priority are exported; with no messages the tree gets an
		// empty message and priority 1, the same defaults XMLFromTree uses for an empty tree.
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
			// Builds a new tree on every read, so edits to a returned tree reach the outcome only
			// when it is assigned back.
			return TreeFromXML(outcomeRoot);
		}

		set
		{
			// Writes into the existing outcomeRoot object, so Initialise must have run first;
			// SetData then re-stores the same reference.
			XMLFromTree(value, outcomeRoot);
			SetData(outcomeRoot);
		}
	}


	// ------

	protected EventOutcome outcomeRoot;

	protected void SetData(EventOutcome outcome)
	{
		outcomeRoot = outcome;
	}

	//-----

	void DrawButtons()
	{
		// Buttons are taken from the cache at the subsection's own index n, so the cache must hold
		// at least as many buttons as there are subsections.
		UIScenarioEditor_CacheManager.instance.ResetLabButtons();
		labMenuDict.Clear();
		int limit = currentLab.subSections.Count;
		LabSubSection car;
		UIScenarioEditor_LabMenuButton labSubSectionButton;
		for (int n = 0; n < limit; n++)
		{
			car = currentLab.subSections[n];
			if (Requirement.DoesMatch(currentLab.scenario, car.properties, car.showRequirements))
			{
				labSubSectionButton = UIScenarioEditor_CacheManager.instance.labButtons[n];
				labSubSectionButton.transform.SetParent(buttonHolder);
				labSubSectionButton.transform.localScale = Vector3.one;
				labSubSectionButton.Init(car, currentLabSubSection == car);
				labSubSectionButton.onClick += Go_onClick;
				labButtons.Add(labSubSectionButton);
				labMenuDict.Add(car, labSubSectionButton);
			}
		}
	}

	void Go_onClick(UIScenarioEditor_LabMenuButton subSectionButton)
	{
		// currentLabSubSection may be hidden, so its button is optional.
		UIScenarioEditor_LabMenuButton currentButton;
		if (labMenuDict.TryGetValue(currentLabSubSection, out currentButton)) currentButton.ToggleSelected(false);
		currentLabSubSection = subSectionButton.subSection;
		// The clicked button's subsection was added to labMenuDict when that button was drawn.
		labMenuDict[currentLabSubSection].ToggleSelected(true);

		RedrawComponents(true);
	}

	// ----- COMPONENTS -----
	#region Components


	void TranslationsData_onMainLanguageSet()
	{
		RedrawComponents(true);
	}

	void TranslationsData_onLanguageExported()
	{
		RedrawComponents(true);
	}

	void ScenarioData_onDiseaseChanged()
	{
		DrawButtons();
	}

	void RedrawComponents(bool isAutoScroll = true)
	{
		// Unsubscribes from the old components before they go back to the cache, so a reused
		// component doesn't keep calling this window.
		int limit = components.Count;
		for (int n = 0; n < limit; n++)
		{
			UIScenarioEditor_CompCore component = components[n];
			component.onChange -= Comp_onChange;
		}

		components.Clear();
		UIScenarioEditor_CacheManager.instance.ResetItems();
		limit = currentLabSubSection.properties.Count;
		Property property;
		for (int n = 0; n < limit; n++)
		{
			property = currentLabSubSection.properties[n];
			if (!property.isShow)
				continue;
			// Requirements are checked against all properties of the subsection, so one property's
			// value can hide or reveal another; that is why Comp_onChange redraws.
			if (!Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, property.showRequirements))
				continue;

			UIScenarioEditor_CompCore component = UIScenarioEditor_CacheManager.instance.GetComponentItem(property.type);
			component.transform.SetParent(itemHolder);
			component.transform.localScale = Vector3.one;
			component.Init(property);
			component.gameObject.SetActive(true);
			component.onChange += Comp_onChange;
			components.Add(component);
		}

		if (isAutoScroll)
		{
			ScrollToIndex(limit, 0);
		}
	}

	protected override IEnumerator ScrollToPositionCo(float pos)
	{
		// Waits one frame before setting the position rather than applying it at once; in a
		// ScrollRect, 1 is the top and 0 the bottom.
		yield return null;
		scrollRect.verticalNormalizedPosition = pos;
	}

	void Comp_onChange(Property prop)
	{
		// Redraws without jumping to the top, so the view stays where the user was editing.
		RedrawComponents(false);
		if (prop.id == "scen_start_date_toggle")
		{
			ScrollToIndex(components.Count, components.Count - 1);
		}
	}

	#endregion
	// ----- -----

	internal override void FinaliseDestroy()
	{
		// Detaches from the buttons before the cache takes them back.
		int limit = labButtons.Count;
		for (int n = 0; n < limit; n++)
		{
			labButtons[n].onClick -= Go_onClick;
		}

		UIScenarioEditor_CacheManager.instance.ResetItems();
		UIScenarioEditor_CacheManager.instance.ResetLabButtons();

		base.FinaliseDestroy();
	}

	public override void Refresh()
	{
		if (outcomeRoot == null)
			return;

		base.Refresh();
	}

	public override void Initialise()
	{
		base.Initialise();
		// This local shadows the field; SetData is what stores it in outcomeRoot.
		EventOutcome outcomeRoot = new EventOutcome();
		outcomeRoot.popupTitle = new ParameterisedString();
		outcomeRoot.popupMessage = new ParameterisedString();
		outcomeRoot.newsMessages = new List<ParameterisedString> { new ParameterisedString() };
		outcomeRoot.newsPriorities = new List<int> { 1 };
		outcomeRoot.popupIcon = "scenario_DEFAULT";
		SetData(outcomeRoot);
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = parameters as UIScenarioEditor_Event_Outcome_NewsTrigger_WindowParams;
		// Initialise replaces outcomeRoot with a default outcome before the properties are seeded
		// from it.
		Initialise();
		Handle = param.handle;

		currentLab = new NewsTriggerData();
		currentLab.Init(ScenarioCreator.instance.currentScenario);
		currentLab.triggerPopup.onChanged += TriggerPopup_onChanged;
		// Each property gets its value before its handler is attached, so a change event raised
		// while seeding doesn't write back into outcomeRoot.
		currentLab.popupTitle.SetValue(outcomeRoot.popupTitle.text);
		currentLab.popupTitle.onChanged += PopupTitle_onChanged;
		currentLab.popupText.SetValue(outcomeRoot.popupMessage.text);
		currentLab.popupText.onChanged += PopupText_onChanged;
		// Keeps the property's own default icon when the outcome has none.
		if (outcomeRoot.popupIcon != null)
		{
			currentLab.popupIcon.SetValue(outcomeRoot.popupIcon);
		}
		currentLab.popupIcon.onChanged += PopupIcon_onChanged;
		currentLab.triggerNewsBarItem.onChanged += TriggerNewsBarItem_onChanged;
		currentLab.newsColour.ImportValue(outcomeRoot.newsPriority.ToString());
		currentLab.newsColour.onChanged += NewsColour_onChanged;
		currentLab.newsContent.SetValue(outcomeRoot.newsMessage.text);
		currentLab.newsContent.onChanged += NewsContent_onChanged;

		// A subsection must be chosen before DrawButtons and RedrawComponents, which both read it;
		// this needs at least one subsection.
		currentLabSubSection = currentLab.subSections[0];
		DrawButtons();
		RedrawComponents();
		return base.ProcessOpen(parameters, dir);
	}

	void TriggerPopup_onChanged(Property obj)
    {
		// Switching the popup off clears its title, text and icon in the outcome. Switching it on
		// restores them from the fields.
		if (!(obj as ToggleProperty).value)
		{
			outcomeRoot.popupTitle.text = string.Empty;
			outcomeRoot.popupMessage.text = string.Empty;
			outcomeRoot.popupIcon = string.Empty;
		}
		else
		{
			outcomeRoot.popupTitle.text = currentLab.popupTitle.value;
			outcomeRoot.popupMessage.text = currentLab.popupText.value;
			outcomeRoot.popupIcon = currentLab.popupIcon.value;
		}
    }

	void TriggerNewsBarItem_onChanged(Property obj)
    {
		// Same pattern as the popup toggle: off blanks the news message, on restores it from
		// newsContent; the priority is left untouched.
		if (!(obj as ToggleProperty).value)
		{
			outcomeRoot.newsMessage.text = string.Empty;
		}
		else
		{
			outcomeRoot.newsMessage.text = currentLab.newsContent.value;
		}
    }

	void PopupTitle_onChanged(Property obj)
	{
		outcomeRoot.popupTitle.text = (obj as TextProperty).value;
	}
	void PopupText_onChanged(Property obj)
	{
		outcomeRoot.popupMessage.text = (obj as LongTextProperty).value;
	}
	void PopupIcon_onChanged(Property obj)
	{
		IconProperty iconProperty = obj as IconProperty;
		outcomeRoot.popupIcon = iconProperty.value;
		if (iconProperty.IsCustom())
		{
			// A custom icon's texture is registered with the events lab under the same key that is
			// stored in popupIcon.
			ScenarioCreator.instance.currentScenario.eventsLab.AddNewsTexture(iconProperty.GetTexture(), iconProperty.value);
		}
	}
	void NewsColour_onChanged(Property obj)
	{
		outcomeRoot.newsPriority = (int)(obj as NewsPriorityProperty).value;
	}
	void NewsContent_onChanged(Property obj)
	{
		outcomeRoot.newsMessage.text = (obj as LongTextProperty).value;
	}

	// ----- BUTTONS -----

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

	// ----- -----
}
