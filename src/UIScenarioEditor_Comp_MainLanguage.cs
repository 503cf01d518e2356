/*
 * Shows the scenario's master language. While translations are unlocked, it shows a prompt and a
 * change button that opens the language selection window.
 */
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_MainLanguage : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	public Button changeBtn;

	private TextProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		// Ignores the passed property and binds the current scenario's master language, while
		// base.Init still receives the passed property.
		this.property = ScenarioCreator.instance.currentScenario.scenarioData.masterLanguage;
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		// Once translations are locked, the localised language name replaces the prompt and the
		// change button is hidden.
		if (!property.scenario.translationsData.IsLocked())
		{
			selectionLbl.text = CLocalisationManager.GetText("UI_Set_Language");
		}
		else
		{
			selectionLbl.text = CLocalisationManager.GetLocalisedLanguageName(property.GetValue());
		}
		changeBtn.gameObject.SetActive(!property.scenario.translationsData.IsLocked());
	}

	public void ClickChange()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_MainLanguageSelection_Window>(new UIScenarioEditor_MainLanguageSelection_WindowParams { closeFunc = Refresh });
	}
}
