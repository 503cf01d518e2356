/*
 * Edits a multi-line text property, showing its title, placeholder and character limit.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_LongText : UIScenarioEditor_CompCore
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
		// The limit is reapplied on every Refresh, so a changed property limit takes effect the
		// next time this is flipped to.
		textIpt.characterLimit = property.limit;
		placeholderLbl.text = CLocalisationManager.GetText(property.placeholderTextId);
		limitLbl.text = "(" + property.limit + ")";
	}

	private void OnEndEdit(string text)
	{
		// Trims the text, then truncates it to the limit. For example, with a limit of 5, "
		// abcdefg " becomes "abcdefg" and then "abcde".
		text = text.Trim();
		if (text.Length > property.limit)
		{
			text = text.Substring(0, property.limit);
		}
		property.SetValue(text);
		Refresh();
	}
}
