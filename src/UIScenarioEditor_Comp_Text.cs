/*
 * Edits a single-line text property with a title, placeholder, character limit and character
 * validation taken from the property.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Text : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

	public TMP_InputField textIpt;

	public TextMeshProUGUI placeholderLbl;

	public TextMeshProUGUI limitLbl;

	public TextProperty property;

	private void Awake()
	{
		textIpt.onEndEdit.AddListener(OnEndEdit);
	}

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((TextProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		titleLbl.text = CLocalisationManager.GetText(property.textId);
		textIpt.text = CLocalisationManager.GetText(property.value, true);
		textIpt.characterLimit = property.limit;
		// Unlike the long text component, this one also applies the property's validation mode to
		// the field.
		textIpt.characterValidation = property.validation;
		placeholderLbl.text = CLocalisationManager.GetText(property.placeholderTextId);
		limitLbl.text = "(" + property.limit + ")";
	}

	private void OnEndEdit(string text)
	{
		// Trims the text, then truncates it to the limit. For example, with a limit of 3, " abcd "
		// becomes "abc".
		text = text.Trim();
		if (text.Length > property.limit)
		{
			text = text.Substring(0, property.limit);
		}
		property.SetValue(text);
		Refresh();
	}
}
