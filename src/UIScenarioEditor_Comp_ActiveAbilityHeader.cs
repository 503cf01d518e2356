/*
 * Shows a localised heading for an active ability header property. Init casts and stores the
 * property before base.Init, whose Refresh writes the label.
 */
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_ActiveAbilityHeader : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI mainLbl;
    public ActiveAbilityHeaderProperty property;

    public override void Init(Property property)
    {
        this.property = (ActiveAbilityHeaderProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText(property.value);
    }
}
