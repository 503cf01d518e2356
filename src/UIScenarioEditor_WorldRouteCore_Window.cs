/*
 * Lists one country's air or sea routes in the scenario editor as editable components and lets the
 * user step between countries. ProcessOpen stores the params and draws the first country. Next and
 * previous fade out first and apply the stored countryChange once the fade completes, wrapping the
 * index at both ends. Every redraw unsubscribes the old components, calls the cache manager's
 * ResetItems and rebuilds the list from the world lab. A redraw follows any component change,
 * deletion or added air route. Air routes can only be added or deleted here, and sea routes show a
 * message when the country has none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_WorldRouteCore_WindowParams : WindowParams
{
	/// <summary>
	/// Chooses between the air-route and sea-route lists, title and help text.
	/// </summary>
	public WorldLab.SubType subType;
	public int countryIndex;
	/// <summary>
	/// Not used for drawing; ClickBack carries it back to the world map.
	/// </summary>
	public UIScenarioEditor_WorldMap_Window.ViewType viewType;
}

public class UIScenarioEditor_WorldRouteCore_Window : ScenarioCreatorWindow
{
	public TextMeshProUGUI titleLbl;
	public Transform itemHolder;
	public Button addBtn;
	public TextMeshProUGUI emptyLbl;

	private CountryData.LabSubSection currentLabSubSection;
	private UIScenarioEditor_WorldRouteCore_WindowParams param;
	private CountryData currentCountry;
	/// <summary>
	/// Holds the delta across the fade-out so QuickFadeOutComplete can apply it.
	/// </summary>
	private int countryChange;

	private List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();

	//---------------------------------------------------------------------------------------//
	private void RedrawComponents()
	{
		int totalComps = components.Count;

		for (int a = 0; a < totalComps; a++)
		{
			UIScenarioEditor_CompCore comp = components[a];
			// Handlers come off first, so a component object that the cache hands out again does
			// not keep a second subscription to this window.
			comp.onChange -= Comp_onChange;

			UIScenarioEditor_Comp_AirRoute airRouteComp = comp as UIScenarioEditor_Comp_AirRoute;
			if (airRouteComp != null)
			{
				airRouteComp.onDelete -= ComponentItem_onDelete;
			}
		}
		components.Clear();

		UIScenarioEditor_CacheManager.instance.ResetItems();
		emptyLbl.gameObject.SetActive(false);

		switch (param.subType)
		{
			case WorldLab.SubType.AirRoutes:
			List<AirRoute> airRoutes = ScenarioCreator.instance.currentScenario.worldLab.GetAirRoutes(currentCountry);
			totalComps = airRoutes.Count;
			for (int a = 0; a < totalComps; a++)
			{
				UIScenarioEditor_Comp_AirRoute comp = (UIScenarioEditor_Comp_AirRoute)UIScenarioEditor_CacheManager.instance.GetComponentItem(Property.Type.AirRoute);
				comp.transform.SetParent(itemHolder);
				comp.transform.localScale = Vector3.one;
				comp.Init(null);
				comp.CustomInit(airRoutes[a], currentCountry);
				comp.gameObject.SetActive(true);
				comp.onChange += Comp_onChange;
				comp.onDelete += ComponentItem_onDelete;

				components.Add(comp);
			}
			break;
			case WorldLab.SubType.SeaRoutes:
			List<SeaRoute> seaRoutes = ScenarioCreator.instance.currentScenario.worldLab.GetSeaRoutes(currentCountry);
			totalComps = seaRoutes.Count;
			// Only the sea-route list shows the empty message; it was hidden above, before the
			// switch.
			if (totalComps == 0)
			{
				emptyLbl.text = CLocalisationManager.GetText("UI_Sea_Route_No_Routes");
				emptyLbl.gameObject.SetActive(true);
			}
			for (int a = 0; a < totalComps; a++)
			{
				UIScenarioEditor_Comp_SeaRoute comp = (UIScenarioEditor_Comp_SeaRoute)UIScenarioEditor_CacheManager.instance.GetComponentItem(Property.Type.SeaRoute);
				comp.transform.SetParent(itemHolder);
				comp.transform.localScale = Vector3.one;
				comp.Init(null);
				comp.CustomInit(seaRoutes[a], currentCountry);
				comp.gameObject.SetActive(true);
				comp.onChange += Comp_onChange;

				components.Add(comp);
			}
			break;
		}
	}

	private void ComponentItem_onDelete(UIScenarioEditor_Comp_AirRoute airRouteItem)
	{
		// Removes the route from the world lab, marks the scenario as changed, then rebuilds the
		// whole list.
		ScenarioCreator.instance.currentScenario.worldLab.RemoveAirRoute(airRouteItem.airRoute);
		ScenarioCreator.instance.currentScenario.SetDirty();
		RedrawComponents();
	}

	private void ChangeCountryIndex(int change)
	{
		countryChange = change;

		// Zero means redraw the current country at once, as on open and on Refresh.
		if (countryChange == 0)
		{
			DoChangeCountry();
		}
		else
		{
			QuickFadeOut();
		}
	}

	protected override void QuickFadeOutComplete()
	{
		DoChangeCountry();
		base.QuickFadeOutComplete();
	}

	private void DoChangeCountry()
	{
		// Wraps at both ends. With 5 countries, index 4 plus 1 gives 5, which resets to 0. Index 0
		// minus 1 gives -1, which is set to 4.
		param.countryIndex += countryChange;

		if (param.countryIndex < 0)
		{
			param.countryIndex = ScenarioCreator.instance.currentScenario.worldLab.countries.Count - 1;
		}

		if (param.countryIndex >= ScenarioCreator.instance.currentScenario.worldLab.countries.Count)
		{
			param.countryIndex = 0;
		}

		currentCountry = ScenarioCreator.instance.currentScenario.worldLab.countries[param.countryIndex];

		// The title is the route-type label, a separator, then the localised country title.
		if (param.subType == WorldLab.SubType.AirRoutes)
		{
			titleLbl.text = CLocalisationManager.GetText("UI_Air_Routes") + " - ";
		}

		if (param.subType == WorldLab.SubType.SeaRoutes)
		{
			titleLbl.text = CLocalisationManager.GetText("UI_Sea_Routes") + " - ";
		}

		titleLbl.text += CLocalisationManager.GetText(currentCountry.title.value);
		ScenarioCreator.instance.CheckCJKTextField(titleLbl);
		RedrawComponents();
	}

	private void Comp_onChange(Property prop)
	{
		RedrawComponents();
	}

	internal override void FinaliseDestroy()
	{
		// Resets the cache manager's items and country buttons before the base teardown.
		UIScenarioEditor_CacheManager.instance.ResetItems();
		UIScenarioEditor_CacheManager.instance.ResetCountryButtons();
		base.FinaliseDestroy();
	}

	public override void Refresh()
	{
		base.Refresh();
		ChangeCountryIndex(0);
	}

	protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		// The params must be set before ChangeCountryIndex(0), which reads subType and
		// countryIndex. Params of any other type leave this null.
		param = parameters as UIScenarioEditor_WorldRouteCore_WindowParams;

		ChangeCountryIndex(0);

		// The add button appears only for air routes, since ClickAdd creates an air route.
		addBtn.gameObject.SetActive(param.subType == WorldLab.SubType.AirRoutes);

		return base.ProcessOpen(parameters, dir);
	}

	public void ClickBack()
	{
		UIScenarioEditor_WorldMap_WindowParams param = new UIScenarioEditor_WorldMap_WindowParams();
		param.worldLabSubType = this.param.subType;
		param.currentCountryIndex = this.param.countryIndex;
		param.viewType = this.param.viewType;

		WindowManager.instance.OpenWindow<UIScenarioEditor_WorldMap_Window>(param, -1);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		switch (param.subType)
		{
			case WorldLab.SubType.AirRoutes:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
				{
					message = CLocalisationManager.GetText("Help_SCM_Country_AirRoutes")
				});
				break;
			case WorldLab.SubType.SeaRoutes:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
				{
					message = CLocalisationManager.GetText("Help_SCM_Country_SeaRoutes")
				});
				break;
		}
	}

	public void ClickAdd()
	{
		ScenarioCreator.instance.currentScenario.worldLab.CreateAirRoute(currentCountry, null);
		ScenarioCreator.instance.currentScenario.SetDirty();
		RedrawComponents();
	}

	public void ClickNextCountry()
	{
		ChangeCountryIndex(1);
	}

	public void ClickPrevCountry()
	{
		ChangeCountryIndex(-1);
	}
}
