/*
 * Shows a news priority property as a localised title and the localised text for its value.
 * Changing it opens the shared small selection window, which calls Refresh when it closes.
 */
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_NewsPriority : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	public Button changeBtn;

	private NewsPriorityProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((NewsPriorityProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		// The game maps the priority value to a text id, which is then localised.
		selectionLbl.text = CLocalisationManager.GetText(Game.GetNewsPriorityText(property.value));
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
