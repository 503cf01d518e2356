/*
 * Shows a list property of active ability ids as a line of localised ability titles, resolved
 * against the current scenario's active abilities lab. It opens a selection window on the same
 * list and redraws the line when that window closes.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_ActiveAbilityList : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI selectionLbl;
    
    private ActiveAbilityListProperty property;

    public override void Init(Property property)
    {
        this.property = (ActiveAbilityListProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
        mainLbl.text = CLocalisationManager.GetText(property.textId);

		string newSelectionText = "";
		// An empty list shows the localised "None".
		if( property.values.Count == 0 )
		{
			newSelectionText = CLocalisationManager.GetText( "None" );
		}
		else
		{
			for( int i = 0; i < property.values.Count; i++ )
			{
				string s = property.values[i];
				if( s.Length > 0 )
				{
					ActiveAbilityData ability = ActiveAbilitiesLab.GetActiveAbilityById( ScenarioCreator.instance.currentScenario.activeAbilitiesLab, s );

					if( ability != null )
					{
						// Commas go only between titles, so two abilities give "A, B".
						if( newSelectionText.Length != 0 )
						{
							newSelectionText += ", ";
						}
						newSelectionText += CLocalisationManager.GetText( ability.title.value, true );
					}
					else
					{
						newSelectionText = CLocalisationManager.GetText( "None" );
					}
				}
				else
				{
					newSelectionText = CLocalisationManager.GetText( "None" );
				}
			}
		}

		selectionLbl.text = newSelectionText;
    }

    public void ClickChange()
    {
        // Hands the window the property's own list, not a copy, and Refresh runs when it closes.
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_ActiveAbilityList_Window>(new UIScenarioEditor_Comp_ActiveAbilityList_WindowParams()
        {
            selected = property.values,
            closeFunc = Refresh,
        });
    }
}
