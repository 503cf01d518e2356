/*
 * Edits a boolean property with an on button and an off button, each with two groups showing its
 * selected and unselected look. Button interactivity follows the property's enable event, which
 * Init subscribes to and Reset unsubscribes from. Turning on "advancedEditing" asks for
 * confirmation first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Toggle : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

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

	public ToggleProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((ToggleProperty)property);
		// Subscribing here and unsubscribing in Reset keeps a reused component from handling
		// another property's events.
		this.property.onEnableChanged += Property_onEnableChanged;
		base.Init(property);
	}

	/// <summary>
	/// Only this event changes interactivity, and Refresh doesn't touch it.
	/// </summary>
	private void Property_onEnableChanged(Property obj)
	{
		bool isEnabled = obj.isEnabled;
		offBtn.interactable = isEnabled;
		onBtn.interactable = isEnabled;
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		titleLbl.text = CLocalisationManager.GetText(property.textId);

		// For each button, the first group shows when that button's state is current. For example,
		// with the value off, on_offGrp and off_onGrp are shown.
		bool isOn = property.value;
		on_onGrp.SetActive(isOn);
		on_offGrp.SetActive(!isOn);
		off_onGrp.SetActive(!isOn);
		off_offGrp.SetActive(isOn);

		// Display types other than OnOff and YesNo leave the labels as they are.
		switch (property.displayType)
		{
			case ToggleProperty.DisplayType.OnOff:
				on_onLbl.text = (on_offLbl.text = CLocalisationManager.GetText("On"));
				off_onLbl.text = (off_offLbl.text = CLocalisationManager.GetText("Off"));
				break;
			case ToggleProperty.DisplayType.YesNo:
				on_onLbl.text = (on_offLbl.text = CLocalisationManager.GetText("Yes"));
				off_onLbl.text = (off_offLbl.text = CLocalisationManager.GetText("No"));
				break;
		}
	}

	public override void Reset()
	{
		property.onEnableChanged -= Property_onEnableChanged;
		base.Reset();
	}

	/// <summary>
	/// Other ids skip the dialog. For "advancedEditing", the value changes only through the Yes
	/// callback.
	/// </summary>
	public void DoClickOn()
	{
		// BUTTON STATE MARKED "ON"
		if (property.id == "advancedEditing")
		{
			// THIS BUTTON IS FOR "ADVANCED EDITING"
			WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams
				{
					message = CLocalisationManager.GetText("Event_Toggle_Advance_Text"),
					yesText = CLocalisationManager.GetText("Yes"),
					noText = CLocalisationManager.GetText("No"),
					yesFunc = Confirm
				}
			);
		}
		else
		{
			// BUTTON "ON" for other buttons
			Confirm();
		}
	}

	/// <summary>
	/// Stores the value, redraws, and then raises the change event so listeners see the new state.
	/// </summary>
	private void Confirm()
	{
		property.SetValue(true);
		Refresh();
		TriggerOnChange();
	}


	public void DoClickOff()
	{
		property.SetValue(false);
		Refresh();
		TriggerOnChange();
	}
}
