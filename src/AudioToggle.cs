using System;
using UnityEngine;
using UnityEngine.UI;

public class AudioToggle : MonoBehaviour {
	public Button offBtn;
	public Button onBtn;

	public GameObject off_offInd;
	public GameObject off_onInd;
	public GameObject on_offInd;
	public GameObject on_onInd;

	bool isOn;

	// listeners can register for toggle event
	public event Action<bool> onToggle;

	/// <summary>
	/// Toggle sets the state without raising onToggle; only the click handlers notify listeners.
	/// </summary>
	public void Toggle(bool isOn) {
		this.isOn = isOn;
		Refresh();
	}

	public void Refresh() {
		// Each button has an on and off indicator; exactly one per button is active, and the two
		// buttons show opposite states.
		on_offInd.SetActive(!isOn);
		on_onInd.SetActive(isOn);

		off_offInd.SetActive(isOn);
		off_onInd.SetActive(!isOn);
	}

	/// <summary>
	/// The on button sets the state on, the off button sets it off.
	/// </summary>
	public void DoClickOn() {
		Toggle(true);
		// inform listeners
		if (onToggle != null) onToggle(isOn);
	}

	public void DoClickOff() {
		Toggle(false);
		// inform listeners
		if (onToggle != null) onToggle(isOn);
	}
}
