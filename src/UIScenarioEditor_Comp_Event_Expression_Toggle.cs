/*
 * Shows a two-button on/off switch by swapping four groups. When on, on_onGrp and off_offGrp are
 * active; when off, on_offGrp and off_onGrp are. SetState, DoClickOn and DoClickOff all set isOn
 * and then call Refresh.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Event_Expression_Toggle : MonoBehaviour
{
	public bool isOn { get; private set; }

	public Button offBtn;
	public Button onBtn;

	public GameObject on_onGrp;
	public GameObject on_offGrp;
	public GameObject off_onGrp;
	public GameObject off_offGrp;

	public TextMeshProUGUI on_onLbl;
	public TextMeshProUGUI on_offLbl;
	public TextMeshProUGUI off_onLbl;
	public TextMeshProUGUI off_offLbl;

	public void Refresh()
	{
		on_onGrp.SetActive( isOn );
		on_offGrp.SetActive( !isOn );
		off_onGrp.SetActive( !isOn );
		off_offGrp.SetActive( isOn );
	}

	public void SetState( bool isOn )
	{
		this.isOn = isOn;
		Refresh();
	}

	public bool GetState()
	{
		return isOn;
	}

	public void SetToggleText(string on, string off )
	{
		// Both labels of each button get the same text, so the wording stays put when the groups
		// swap.
		on_onLbl.text = CLocalisationManager.GetText( on );
		on_offLbl.text = CLocalisationManager.GetText( on );
		off_onLbl.text = CLocalisationManager.GetText( off );
		off_offLbl.text = CLocalisationManager.GetText( off );
	}

	public void DoClickOn()
	{
		isOn = true;
		Refresh();
	}

	public void DoClickOff()
	{
		isOn = false;
		Refresh();
	}
}
