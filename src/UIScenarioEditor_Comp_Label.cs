using TMPro;

/// <summary>
/// Widget that only shows localised text and holds no editable value.
/// </summary>
public class UIScenarioEditor_Comp_Label : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public LabelProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((LabelProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
	}
}
