/*
 * Hub for the world lab: each sub-type button opens the world map window for countries, air routes
 * or sea routes. The other buttons go back home, open the options overlay or show the world lab
 * help.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class UIScenarioEditor_WorldLab_Window : ScenarioCreatorWindow
{
    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        return base.ProcessOpen(parameters, dir);
    }

    #region native
    /// <summary>
    /// The other params keep their defaults, so the map window opens on country index 0 in the Map
    /// view.
    /// </summary>
    public void ClickCountries()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_WorldMap_Window>(new UIScenarioEditor_WorldMap_WindowParams() { worldLabSubType = WorldLab.SubType.Countries}, 1);
    }

    public void ClickAirRoutes()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_WorldMap_Window>(new UIScenarioEditor_WorldMap_WindowParams() { worldLabSubType = WorldLab.SubType.AirRoutes}, 1);
    }

    public void ClickSeaRoutes()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_WorldMap_Window>(new UIScenarioEditor_WorldMap_WindowParams() { worldLabSubType = WorldLab.SubType.SeaRoutes }, 1);
    }
    #endregion

    #region button callbacks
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
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() {
            message = CLocalisationManager.GetText("Help_SCM_WorldLab")
        });
    }
    #endregion
}
