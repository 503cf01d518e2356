/*
 * Shows an ignored-status property as a localised title and the localised text for its current
 * value. Changing it opens the shared small selection window, which calls Refresh when it closes.
 */
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_IgnoredStatus : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	public Button changeBtn;

	private IgnoredStatusProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((IgnoredStatusProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		// The value is first mapped to a text id by the game, then localised.
		selectionLbl.text = CLocalisationManager.GetText(Game.GetIgnoredText(property.value));
	}

	public void ClickChange()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_SmallSelection_Window>(new UIScenarioEditor_Comp_SmallSelection_WindowParams
		{
			property = property,
			closeFunc = Refresh
		});
	}
}
