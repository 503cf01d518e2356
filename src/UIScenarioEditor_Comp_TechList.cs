/*
 * Shows a tech list property as one comma-separated line of localised tech titles. The window that
 * edits the list calls Refresh when it closes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_TechList : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public TextMeshProUGUI selectionLbl;

	private TechListProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((TechListProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);

		string techs = string.Empty;
		for (int i = 0; i < property.values.Count; i++)
		{
			string techId = property.values[i];

			// Ids with no tech in the current scenario are skipped, and separators go only between
			// found titles. For example, ids [a, missing, b] give "A, B".
			Tech tech = DiseaseLab.GetTechById(ScenarioCreator.instance.currentScenario.diseaseLab, techId);
			if (tech != null)
			{
				if (techs.Length > 0)
				{
					techs += ", ";
				}
				techs += CLocalisationManager.GetText(tech.title.value, true);
			}
		}
		selectionLbl.text = techs;
	}

	public void ClickChange()
	{
		// The window receives the property's own values list.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_TechList_Window>(new UIScenarioEditor_Comp_TechList_WindowParams
		{
			selected = property.values,
			closeFunc = Refresh
		});
	}
}
