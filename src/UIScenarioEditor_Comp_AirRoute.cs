/*
 * Edits one air route between the country being edited and another country. It shows the other end
 * and the route's day count, writes typed days back to the route, and opens a country picker with
 * already connected countries excluded. It is set up through CustomInit rather than Init, and
 * reports deletion through onDelete to its subscribers.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_AirRoute : UIScenarioEditor_CompCore
{
    public event System.Action<UIScenarioEditor_Comp_AirRoute> onDelete;

    public TextMeshProUGUI selectionLbl;
    public UnityEngine.UI.Button changeBtn;
    public TMP_InputField daysIpt;

    public AirRoute airRoute { get; private set; }
    public CountryData currentCountry;
    private CountryData focusCountry;

	private void Awake()
	{
		// The listener is registered once in Awake, so repeated CustomInit calls add no
		// duplicates.
		daysIpt.onEndEdit.AddListener(OnEndEdit);
	}
	
	/// <summary>
	/// Does nothing, so base.Init never runs and rootProperty stays unset; ClickInfo below uses a
	/// fixed help key instead.
	/// </summary>
	public override void Init(Property property) { }

    public void CustomInit(AirRoute airRoute, CountryData currentCountry)
    {
        this.airRoute = airRoute;
        this.currentCountry = currentCountry;
        Refresh();
    }

    public override void Refresh()
    {
        // The focus country is whichever end of the route is not currentCountry, compared by id.
        focusCountry = airRoute.country1.id.value == currentCountry.id.value ? airRoute.country2 : airRoute.country1;
        // The name comes from the scenario's own country with that id when there is one, else from
        // the route's CountryData.
        selectionLbl.text = focusCountry != null ? CLocalisationManager.GetText((ScenarioCreator.instance.currentScenario.worldLab.FindCountryById(focusCountry.id.value) ?? focusCountry).title.value, true) : string.Empty;

		daysIpt.text = airRoute.days.ToString();
    }

    public override void Reset()
    {
        onDelete = null;
        base.Reset();
    }

	private void OnEndEdit(string text)
	{
		text = text.Trim();
		int days = 0;
		// A valid number updates the route and marks the scenario dirty. Otherwise Refresh just
		// restores the shown value.
		if (int.TryParse(text, out days))
		{
			airRoute.days = days;
			ScenarioCreator.instance.currentScenario.SetDirty();
		}
		Refresh();
	}
	
    public void ClickChange()
    {
        // Bans currentCountry and each country it already has a route to, except the present focus
        // country, so those are excluded from the picker while the current choice stays
        // selectable.
        HashSet<string> banned = new HashSet<string>();
        List<AirRoute> list = ScenarioCreator.instance.currentScenario.worldLab.GetAirRoutes(currentCountry);

        banned.Add(currentCountry.id.value);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            AirRoute item = list[i];
            if (item.country1 != null && item.country1.id.value == currentCountry.id.value
                && item.country2 != focusCountry && item.country2 != null)
            {
                banned.Add(item.country2.id.value);
            }
            else if (item.country1 != focusCountry && item.country1 != null)
            {
                banned.Add(item.country1.id.value);
            }
        }
		banned.Remove("-");

        // Copies the country list, so inserting the random country entry at index 0 leaves
        // worldLab.countries unchanged.
        List<CountryData> countryList = new List<CountryData>(ScenarioCreator.instance.currentScenario.worldLab.countries);
        countryList.Insert(0, WorldLab.randomCountry);
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_AirRouteSelection_Window>(new UIScenarioEditor_Comp_AirRouteSelection_WindowParams()
        {
            airRoute = airRoute,
            currentCountry = currentCountry,
            countries = countryList,
            bannedCountries = banned,
            closeFunc = () =>
            {
                Refresh();
            },
        });
    }

    /// <summary>
    /// Raises onDelete with this component; without a subscriber nothing happens.
    /// </summary>
    public void ClickDelete()
    {
        if (onDelete != null)
        {
            onDelete(this);
        }
    }

    public override void ClickInfo()
    {
        WindowManager.instance.OpenWindowOverlay<CompInfoWindow>(new CompInfoWindowParams()
        {
            message = CLocalisationManager.GetText("Help_Air_Routes")
        });
    }
}
