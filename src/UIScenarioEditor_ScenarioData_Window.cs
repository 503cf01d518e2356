/*
 * A navigation screen for scenario-level settings: it opens the lab editor for either scenario
 * data or translations, with dir 1, or returns home with dir -1. It also opens the options overlay
 * and a help tooltip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIScenarioEditor_ScenarioData_Window : ScenarioCreatorWindow
{
    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        return base.ProcessOpen(parameters, dir);
    }
    
    public void ClickScenarioData()
    {
        // The same lab window serves both sections, and only labType tells it which one to show.
        WindowManager.instance.OpenWindow<UIScenarioEditor_LabCore_Window>(new UIScenarioEditor_LabCore_WindowParams() { labType = Lab.Type.ScenarioData }, dir: 1);
    }

    public void ClickTranslations()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_LabCore_Window>(new UIScenarioEditor_LabCore_WindowParams() { labType = Lab.Type.Translations }, dir: 1);
    }
    
    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_Home_Window>(dir: -1);
    }

    public void ClickMenu()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_ScenarioData")});
    }
}
