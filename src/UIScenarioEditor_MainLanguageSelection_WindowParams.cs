/*
 * Parameters for a window that hand back the chosen value as a string through onSelect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_MainLanguageSelection_WindowParams : WindowParams {
	public Action<string> onSelect;
}
