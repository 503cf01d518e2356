/*
 * Shows a selection property as a localised title and a readable name for its stored id. It can
 * open a chooser window or clear the value. The kind of lookup depends on the property's selection
 * type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Selection : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	public Button changeBtn;

	public Button clearBtn;

	private SelectionProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((SelectionProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		// The clear button appears only when the property allows clearing.
		clearBtn.gameObject.SetActive(property.canClear);

		// The label starts empty, so a government action or tech id that isn't found shows
		// nothing.
		selectionLbl.text = string.Empty;
        if (property.selectionType == SelectionProperty.SelectionType.GovAction)
        {
            GovAction govAct = ScenarioCreator.instance.currentScenario.govActionsLab.GetGovActionById(property.GetValue());
            if (govAct != null)
            {
                selectionLbl.text = CLocalisationManager.GetText(govAct.title.value, true);
            }
        }
        else if (property.selectionType == SelectionProperty.SelectionType.Tech)
        {
            Tech tech = DiseaseLab.GetTechById(ScenarioCreator.instance.currentScenario.diseaseLab, property.GetValue());
            if (tech != null)
            {
                selectionLbl.text = CLocalisationManager.GetText(tech.title.value, true);
            }
        }
        else if (property.selectionType == SelectionProperty.SelectionType.Disease)
        {
            // The stored string is parsed as a disease type enum before the game's name for that
            // type is localised.
            selectionLbl.text = CLocalisationManager.GetText(Game.GetDiseaseName(EnumUtil.ParseEnum<Disease.EDiseaseType>(property.GetValue())));
        }
        else if (property.selectionType == SelectionProperty.SelectionType.Country)
        {
			if (property.value != null && property.value.Length > 0)
			{
				// Looks up the country in the current scenario's world first, and falls back to
				// the static WorldLab lookup when there is no world or no match there.
				selectionLbl.text = CLocalisationManager.GetText((ScenarioCreator.instance.currentScenario.worldLab?.FindCountryById(property.value) ?? WorldLab.FindCountry(property.value)).title.value, true);
			}
			else
			{
				// An empty country value is shown as the raw value.
				selectionLbl.text = property.GetValue();
			}
        }
        else
        {
        	selectionLbl.text = property.GetValue();
        }
	}

	public void ClickChange()
	{
        // Disease selections use their own chooser window, and every other type uses the generic
        // selection window. Both call Refresh on close.
        if (property.selectionType == SelectionProperty.SelectionType.Disease)
        {
            WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_ChooseDisease_Window>(new UIScenarioEditor_ChooseDisease_WindowParams
            {
                diseaseProperty = property,
                closeFunc = Refresh
            });
        }
        else
        {
			WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Selection_Window>(new UIScenarioEditor_Comp_Selection_WindowParams
			{
				property = property,
				closeFunc = Refresh
			});
		}
	}

	/// <summary>
	/// Clearing stores an empty string rather than null.
	/// </summary>
	public void ClickDelete()
	{
		property.SetValue(string.Empty);
		Refresh();
	}
}
