/*
 * Shows a list of language tags as one comma-separated line of localised language names, and opens
 * the tag selection window to change it. Refresh runs again when that window closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_LanguageTagList : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	private LanguageTagListProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((LanguageTagListProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);

		string tags = string.Empty;
		// A separator is added only before entries after the first. For example, two tags give
		// "Name1, Name2", and an empty list leaves the label empty.
		for (int i = 0; i < property.values.Count; i++)
		{
			if (tags.Length > 0)
			{
				tags += ", ";
			}
			tags += CLocalisationManager.GetText("UI_Language_Button_" + CExtraUtils.ToUnderscores(property.values[i]));
		}
		selectionLbl.text = tags;
	}

	public void ClickChange()
	{
		// The window receives the property object itself, not a copy of its list.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_LanguageTagSelection_Window>(new UIScenarioEditor_Comp_LanguageTagSelection_WindowParams
		{
			tags = property,
			closeFunc = Refresh
		});
	}
}
