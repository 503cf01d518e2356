/*
 * Shows the scenario's default language next to the property's localised label. It opens a
 * selection window on the property, which redraws the display when closed.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_DefaultLanguage : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI selectionLbl;
    public UnityEngine.UI.Button changeBtn;

    private DefaultLanguageProperty property;

    public override void Init(Property property)
    {
        this.property = (DefaultLanguageProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText( property.textId );
        // The language is shown as stored, without localisation, and is read from the scenario
        // data rather than from a value on the property.
        selectionLbl.text = property.scenario.scenarioData.defaultLanguage.value;
    }

    public void ClickChange()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Selection_Window>(new UIScenarioEditor_Comp_Selection_WindowParams()
        {
            property = property,
            closeFunc = Refresh,
        });
    }
}
