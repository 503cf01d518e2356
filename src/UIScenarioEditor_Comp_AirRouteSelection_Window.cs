/*
 * Lets the user pick the other end of an air route from a list of countries, leaving out any
 * banned ids. Refresh fills pooled selection items and records each shown country by id in
 * countryDict. Item_onClick looks the id up there, puts the country on the route end that is not
 * the current country, marks the scenario dirty and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScenarioEditor_Comp_AirRouteSelection_WindowParams : WindowParams
{
	public AirRoute airRoute;
 	public CountryData currentCountry;
	public List<CountryData> countries;
	public HashSet<string> bannedCountries;
}

public class UIScenarioEditor_Comp_AirRouteSelection_Window : ScenarioCreatorWindow
{

	public Transform itemHolder;

	// private
	private UIScenarioEditor_Comp_AirRouteSelection_WindowParams param;
	private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem> ();
	/// <summary>
	/// Holds only the countries that were listed, so a click can turn the item's id back into its
	/// CountryData.
	/// </summary>
	private Dictionary<string, CountryData> countryDict = new Dictionary<string, CountryData> ();

	private void Refresh () {
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();

		int countryCount = param.countries.Count;
		for (int i = 0; i < countryCount; i ++) {
			CountryData countryData = param.countries [i];

			if (!param.bannedCountries.Contains (countryData.id.value)) {
				// The pooled item is chosen by the country's index in param.countries, not by how
				// many items have been shown. So the pool must be at least as large as the full
				// country list.
				UIScenarioEditor_SelectionItem component = UIScenarioEditor_CacheManager.instance.selectionItems [i];
				component.transform.SetParent (itemHolder);
				component.transform.localScale = Vector3.one;
				component.Init (i, countryData.id.value, CLocalisationManager.GetText (countryData.title.value, true), false);
				component.gameObject.SetActive (true);
				items.Add (component);
				component.onClick += Item_onClick;

				countryDict.Add (countryData.id.value, countryData);
			}
		}
	}

	private void Item_onClick (int index, string val) {
		// When country1 is the country being edited, country2 is replaced; otherwise country1 is.
		// For example, editing A on route A–B and picking C gives A–C.
		if (param.airRoute.country1.id.value == param.currentCountry.id.value) {
			param.airRoute.country2 = countryDict [val];
		} else {
			param.airRoute.country1 = countryDict [val];
		}
		ScenarioCreator.instance.currentScenario.SetDirty ();

		CloseSelf ();
	}

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		param = parameters as UIScenarioEditor_Comp_AirRouteSelection_WindowParams;
		Refresh ();
		return base.ProcessOpen (parameters, dir);
	}

	internal override void FinaliseDestroy () {
		int count = items.Count;
		for (int i = 0; i < count; i ++) {
			UIScenarioEditor_SelectionItem item = items [i];
			item.onClick -= Item_onClick;
		}
		UIScenarioEditor_CacheManager.instance.ResetSelectionItems ();
		base.FinaliseDestroy ();
	}

	// button action
	public void ClickClose () {
		CloseSelf ();
	}
}
