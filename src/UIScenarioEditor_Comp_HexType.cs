/*
 * Shows a hex-type property as a localised title plus the property's own string value, and opens
 * an overlay window to change it. Init must run before Refresh, since Refresh reads the cast
 * property.
 */
using TMPro;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_HexType : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	public Button changeBtn;

	private HexTypeProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((HexTypeProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		selectionLbl.text = property.GetValue();
	}

	public void ClickChange()
	{
		// The window gets Refresh as its close callback, so the selection label is redrawn after
		// the window closes.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_HexType_Window>(new UIScenarioEditor_Comp_HexType_WindowParams
		{
			property = property,
			closeFunc = Refresh
		});
	}
}
