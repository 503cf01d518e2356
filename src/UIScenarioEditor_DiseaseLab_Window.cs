/*
 * Hub of the disease lab editor that opens sub-editors: the lab core window with lab type
 * DiseaseLab for starting stats, and the tech grid window filtered to transmissions, symptoms or
 * abilities. Sub-editors open with direction 1, while ClickBack returns home with -1, the same
 * value other back buttons pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_DiseaseLab_Window : ScenarioCreatorWindow
{
	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		return base.ProcessOpen(parameters, dir);
	}

	public void ClickStartingStats()
	{
		// Starting stats reuse the generic lab core editor, chosen by labType instead of a
		// dedicated window.
		WindowManager.instance.OpenWindow<UIScenarioEditor_LabCore_Window>(new UIScenarioEditor_LabCore_WindowParams()
		{
			labType = Lab.Type.DiseaseLab
		}, 1);
	}

	public void ClickTransmissions()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_TechGrid_Window>(new UIScenarioEditor_TechGrid_WindowParams()
		{
			techType = DiseaseLab.TechType.Transmission
		}, 1);
	}

	public void ClickSymptoms()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_TechGrid_Window>(new UIScenarioEditor_TechGrid_WindowParams()
		{
			techType = DiseaseLab.TechType.Symptom
		}, 1);
	}

	public void ClickAbilities()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_TechGrid_Window>(new UIScenarioEditor_TechGrid_WindowParams()
		{
			techType = DiseaseLab.TechType.Ability
		}, 1);
	}

	public void ClickBack()
	{
		WindowManager.instance.OpenWindow<UIScenarioEditor_Home_Window>(-1);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams(){message = CLocalisationManager.GetText("Help_SCM_DiseaseLab")});
	}
}
