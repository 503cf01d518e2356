/*
 * Shows a list of diseases as a comma-separated line of localised disease names. It opens a
 * disease chooser on the whole property and redraws the line when the chooser closes.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_DiseaseList : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI selectionLbl;

    private DiseaseListProperty property;

    public override void Init(Property property)
    {
        this.property = (DiseaseListProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText( property.textId );

		string diseaseText = string.Empty;
        // An empty list leaves the line blank, and commas go only between names, e.g. two diseases
        // give "A, B".
        for (int i = 0; i < property.values.Count; i++)
        {
            if (diseaseText.Length != 0)
            {
				diseaseText += ", ";
            }
            diseaseText += CLocalisationManager.GetText(Game.GetDiseaseName(property.values[i]));
        }

        selectionLbl.text = diseaseText;
    }

    public void ClickChange()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_ChooseDisease_Window>(new UIScenarioEditor_ChooseDisease_WindowParams()

        {
            diseaseProperty = property,
            closeFunc = Refresh,
        });
    }
}
