/*
 * Events lab hub: each public handler opens another screen. These are the default-events lab, the
 * custom events list and the home screen with a cover-left animation, or overlays for options and
 * a localised help tooltip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_EventsLab_Window : ScenarioCreatorWindow
{
	public void ClickDefaultEvents()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_LabCore_Window>(new UIScenarioEditor_LabCore_WindowParams() { labType = Lab.Type.DefaultEvents });
	}

	public void ClickCustomEvents()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_EventsList_Window>(new UIScenarioEditor_EventsList_WindowParams());
	}

	public void ClickBack()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_Home_Window>(WindowAnimation.CoverLeft);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_EventsLab") });
	}

}
