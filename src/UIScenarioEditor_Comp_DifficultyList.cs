/*
 * Shows a list of difficulties as a line of localised names. It opens a window on the same list
 * and redraws the line when that window closes.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_DifficultyList : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI selectionLbl;

    private DifficultyListProperty property;

    public override void Init(Property property)
    {
        this.property = (DifficultyListProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText( property.textId );

		string difficultyText = string.Empty;
        // An empty list leaves the line blank, and commas go only between entries, so three values
        // give "A, B, C".
        for (int i = 0; i < property.values.Count; i++)
        {
            if (difficultyText.Length != 0)
            {
				difficultyText += ", ";
            }
            difficultyText += CLocalisationManager.GetText(Game.GetDifficultyText(property.values[i]));
        }

        selectionLbl.text = difficultyText;
    }

    public void ClickChange()
    {
        // Hands the window the property's own list, not a copy.
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_DifficultyList_Window>(new UIScenarioEditor_Comp_DifficultyList_WindowParams()

        {
            selected = property.values,
            closeFunc = Refresh,
        });
    }
}
