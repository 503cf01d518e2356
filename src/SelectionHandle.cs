/*
 * Puts a block's selection toggle into the open window's toggle group. Each later toggle change is
 * forwarded to the block together with the first handle that is set, checking expression, then
 * condition, then effect.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectionHandle : MonoBehaviour {
	[SerializeField] public Toggle handle;
	[SerializeField] protected Block block;
	[SerializeField] protected ExpressionHandle expressionHandle;
	[SerializeField] protected ConditionHandle conditionHandle;
	[SerializeField] protected EffectHandle effectHandle;

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public virtual void Initialise () {
		// The outcome-condition window's group is used while that window has an instance;
		// otherwise the event core window's group is used.
		if (UIScenarioEditor_Event_Outcome_Condition_Window.instance != null) 
			handle.group = UIScenarioEditor_Event_Outcome_Condition_Window.instance.toggleGroup;  
		else 
			handle.group = UIScenarioEditor_EventCore_Window.instance.toggleGroup;  
		handle.onValueChanged.AddListener (OnToggleChanged);
	}

	private void OnToggleChanged (bool isOn) {
		// If more than one handle is set, expression wins, then condition, then effect; with none
		// set, the block receives only the toggle state.
		if (expressionHandle != null) {
			block.ClickedSelected (isOn, expressionHandle);
		}  else if (conditionHandle != null) {
			block.ClickedSelected (isOn, conditionHandle);
		} else if (effectHandle != null) {
			block.ClickedSelected (isOn, effectHandle);
		} else {
			block.ClickedSelected (isOn);
		}
	}

	public void RightClicked () {
	}
}
