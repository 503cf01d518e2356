/*
 * Edits one world lab sub-type country by country, in a map view or a list view. Map clicks, list
 * clicks and the prev/next arrows all set currentCountryIndex and then call RefreshCurrentCountry,
 * which updates the label, the map and the list highlight. ProcessOpen sorts the scenario's
 * countries before drawing the list so that list row i matches countries[i], then restores the
 * index and view type from the params. The map selection event is subscribed only while the window
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class UIScenarioEditor_WorldMap_WindowParams : WindowParams
{
    public WorldLab.SubType worldLabSubType;
    public int currentCountryIndex;
    /// <summary>
    /// Restored in ProcessOpen; ClickEdit passes the current value on to the core windows.
    /// </summary>
    public UIScenarioEditor_WorldMap_Window.ViewType viewType;
}

public class UIScenarioEditor_WorldMap_Window : ScenarioCreatorWindow
{
    public enum ViewType { 
        Map, 
        List
    }

    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI currentCountryLbl;

    public GameObject listGrp;
    public GameObject mapGrp;

    public Transform listItemHolder;

    public ScrollRect scrollRect;

    public Button tooltipBtn;

    [Header("Buttons")]
    public Button editBtn;
    public Button listViewBtn;
    public Button mapViewBtn;

    UIScenarioEditor_WorldMap_WindowParams param;
    ViewType currentViewType;

    private CountryData currentCountry;
    /// <summary>
    /// Index into worldLab.countries; ProcessOpen overwrites the -1 from the params before any
    /// refresh reads it.
    /// </summary>
    private int currentCountryIndex = -1;

    /// <summary>
    /// Row i shows countries[i], and RefreshCurrentCountry relies on that to highlight by index.
    /// </summary>
    private List<UIScenarioEditor_CountryItem> countryItems = new List<UIScenarioEditor_CountryItem>();

    #region hooks/events
    protected override void Enable()
    {
        base.Enable();

        CountryMap.instance.onSelectCountry += Instance_onSelectCountry;
    }

    protected override void Disable()
    {
        base.Disable();

        CountryMap.instance.onSelectCountry -= Instance_onSelectCountry;
    }

    #endregion


    #region callbacks
    /// <summary>
    /// The map reports a country by name, which is looked up and turned into its index in the
    /// scenario's list.
    /// </summary>
    void Instance_onSelectCountry(string name)
    {
        currentCountryIndex = ScenarioCreator.instance.currentScenario.worldLab.GetCountryIndex(WorldLab.FindCountry(name));
        RefreshCurrentCountry();
    }

    #endregion

    /// <summary>
    /// Shows the active group and only the button that switches to the other view; entering list
    /// view scrolls to the current country.
    /// </summary>
    void RefreshView()
    {
        listGrp.SetActive(currentViewType == ViewType.List);
        mapGrp.SetActive(currentViewType == ViewType.Map);

        listViewBtn.gameObject.SetActive(currentViewType == ViewType.Map);
        mapViewBtn.gameObject.SetActive(currentViewType == ViewType.List);

        if (currentViewType == ViewType.List)
        {
            ScrollToIndex(countryItems.Count, currentCountryIndex);
        }
    }

    /// <summary>
    /// Unhighlights rows holding the previous country before reading the new one, so
    /// currentCountryIndex must lie in 0..Count-1.
    /// </summary>
    void RefreshCurrentCountry()
    {
        for (int i = 0, iLen = countryItems.Count; i < iLen; i++)
        {
            if(countryItems[i].country == currentCountry)
            {
                countryItems[i].SetSelected(false);
            }
        }

        currentCountry = ScenarioCreator.instance.currentScenario.worldLab.countries[currentCountryIndex];

        currentCountryLbl.text = CLocalisationManager.GetText(currentCountry.title.value, true);

        // Stays 0 for the Countries sub-type, so only route views add a count; for example, a
        // country with 3 air routes reads as its title followed by " (3)".
        int amount = 0;

        if (param.worldLabSubType == global::WorldLab.SubType.AirRoutes)
        {
            amount = ScenarioCreator.instance.currentScenario.worldLab.GetAirRoutes(currentCountry).Count;
        }
        else if (param.worldLabSubType == WorldLab.SubType.SeaRoutes)
        {
            amount = ScenarioCreator.instance.currentScenario.worldLab.GetSeaRoutes(currentCountry).Count;
        }

        if(amount > 0)
        {
            currentCountryLbl.text += " (" + amount + ")";
        }

        // Keeps the map and the list in step, whichever control made the choice.
        CountryMap.instance.Select(currentCountry);

        countryItems[currentCountryIndex].SetSelected(true);
    }

    #region native
    /// <summary>
    /// Takes cached item i for country i, so the cache must cover the whole country list.
    /// </summary>
    void DrawCountryList()
    {
        List<CountryData> countries = ScenarioCreator.instance.currentScenario.worldLab.countries;

        Debug.Log("---countries:" + countries.Count);

        for (int i = 0, iLen = countries.Count; i < iLen; i++)
        {
            CountryData country = countries[i];

            UIScenarioEditor_CountryItem item = UIScenarioEditor_CacheManager.instance.countryItems[i];

            item.transform.SetParent(listItemHolder);
            item.transform.localScale = Vector3.one;

            item.Init(country, currentCountry == country, param.worldLabSubType);
            item.onClick += CountryButton_onClick;

            countryItems.Add(item);
        }
    }

    void CountryButton_onClick(CountryData country)
    {
        currentCountryIndex = ScenarioCreator.instance.currentScenario.worldLab.GetCountryIndex(country);
        RefreshCurrentCountry();
    }
    #endregion

    #region overrides
    /// <summary>
    /// Jumps the scroll rect at once rather than animating; yield break ends the coroutine on its
    /// first step.
    /// </summary>
    protected override System.Collections.IEnumerator ScrollToPositionCo(float pos)
    {
        Debug.Log("ScrollToPositionCo - pos:"+pos);
        scrollRect.verticalNormalizedPosition = pos;
        yield break;
    }

    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetCountryItems();

        base.FinaliseDestroy();
    }

    /// <summary>
    /// Re-reads the title and reapplies the view and selection; it does not redraw the list.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        titleLbl.text = ScenarioCreator.instance.currentScenario.GetLabName(Lab.Type.WorldLab) + " - " + WorldLab.GetSubTypeName(param.worldLabSubType);
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);

        RefreshView();
        RefreshCurrentCountry();


    }

    /// <summary>
    /// Order matters: sorting before drawing lines rows up with indexes, and the index must be set
    /// before Refresh reads it.
    /// </summary>
    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_WorldMap_WindowParams)parameters;

        // The help button shows only for the route sub-types.
        tooltipBtn.gameObject.SetActive(param.worldLabSubType != WorldLab.SubType.Countries);

        ScenarioCreator.instance.currentScenario.worldLab.SortCountries();

        DrawCountryList();

        currentCountryIndex = param.currentCountryIndex;
        ScrollToIndex(countryItems.Count, currentCountryIndex);

        currentViewType = param.viewType;

        Refresh();

        return base.ProcessOpen(parameters, dir);
    }
    #endregion

    #region button callbacks
    public void ClickListView()
    {
        currentViewType = ViewType.List;

        RefreshView();
    }

    public void ClickMapView()
    {
        currentViewType = ViewType.Map;

        RefreshView();
    }

    /// <summary>
    /// Wraps round: with 40 countries, going back from 0 lands on 39.
    /// </summary>
    public void ClickScrollCountryPrev()
    {
        currentCountryIndex--;

        if (currentCountryIndex < 0)
            currentCountryIndex = ScenarioCreator.instance.currentScenario.worldLab.countries.Count - 1;


        RefreshCurrentCountry();
        ScrollToIndex(ScenarioCreator.instance.currentScenario.worldLab.countries.Count, currentCountryIndex);
    }

    /// <summary>
    /// Wraps forward: from the last index it returns to 0.
    /// </summary>
    public void ClickScrollCountryNext()
    {
        currentCountryIndex++;

        if (currentCountryIndex >= ScenarioCreator.instance.currentScenario.worldLab.countries.Count)
            currentCountryIndex = 0;

        RefreshCurrentCountry();
        ScrollToIndex(ScenarioCreator.instance.currentScenario.worldLab.countries.Count, currentCountryIndex);
    }

    /// <summary>
    /// Countries opens the country editor and the route sub-types open the route editor; both get
    /// the sub-type, index and view type.
    /// </summary>
    public void ClickEdit()
    {
        if (param.worldLabSubType == WorldLab.SubType.Countries)
        {
            UIScenarioEditor_CountryCore_WindowParams param = new UIScenarioEditor_CountryCore_WindowParams()
            {
                subType = this.param.worldLabSubType,
                countryIndex = currentCountryIndex,
                viewType = currentViewType
            };

            WindowManager.instance.OpenWindow<UIScenarioEditor_CountryCore_Window>(param, 1);
        }
        else
        {
            UIScenarioEditor_WorldRouteCore_WindowParams param = new UIScenarioEditor_WorldRouteCore_WindowParams()
            {
                subType = this.param.worldLabSubType,
                countryIndex = currentCountryIndex,
                viewType = currentViewType
            };

            WindowManager.instance.OpenWindow<UIScenarioEditor_WorldRouteCore_Window>(param, 1);
        }
    }

    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_WorldLab_Window>(-1);
    }

    public void ClickMenu()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
    }

    /// <summary>
    /// Picks the help text by sub-type.
    /// </summary>
    public void ClickTooltip()
    {
        switch(param.worldLabSubType)
        {
            case WorldLab.SubType.Countries:
                WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
                {
                    message = CLocalisationManager.GetText("Help_SCM_WorldMap_CountryData")
                });
                break;
            case WorldLab.SubType.AirRoutes:
                WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
                {
                    message = CLocalisationManager.GetText("Help_SCM_WorldMap_AirRoutes")
                });
                break;
            case WorldLab.SubType.SeaRoutes:
                WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
                {
                    message = CLocalisationManager.GetText("Help_SCM_WorldMap_SeaRoutes")
                });
                break;
        }
    }
    #endregion
}
