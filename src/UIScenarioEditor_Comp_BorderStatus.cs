/*
 * Shows a border-status property as its localised label plus the localised text Game gives for its
 * value. It opens a small selection window on the property, which redraws the display when closed.
 * Init stores the cast property before base.Init, because base.Init ends with Refresh.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_BorderStatus : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI selectionLbl;
    public UnityEngine.UI.Button changeBtn;

    private BorderStatusProperty property;

    public override void Init(Property property)
    {
        this.property = (BorderStatusProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText( property.textId );
        selectionLbl.text = CLocalisationManager.GetText(Game.GetBorderStatusText(property.value));
    }

    public void ClickChange()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_SmallSelection_Window>(new UIScenarioEditor_Comp_SmallSelection_WindowParams()
        {
            property = property,
            closeFunc = Refresh,
        });
    }
}
