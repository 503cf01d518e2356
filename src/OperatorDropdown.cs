/*
 * Greyable dropdown whose Summary returns the operator currently chosen, read from the dropdown's
 * currentValue.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OperatorDropdown : GreyOutButton {
	[SerializeField] public UIScenarioEditor_Comp_Event_Selection dropdown;

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	public string Summary () {
		return dropdown.currentValue;
	}

}
