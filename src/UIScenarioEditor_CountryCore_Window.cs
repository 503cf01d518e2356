/*
 * Edits one country's lab data one subsection at a time, with a button for each visible subsection
 * and a pooled editor component for each visible property. Opening calls ChangeCountryIndex(0),
 * which runs DoChangeCountry at once; next and previous fade out first and apply the change when
 * the fade completes. DoChangeCountry wraps the index, rebinds the title listener and keeps the
 * same subsection by id. It redraws components before buttons so the selected button can be
 * marked. Any property change redraws all components, since visibility can depend on sibling
 * values.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;

public class UIScenarioEditor_CountryCore_WindowParams : WindowParams
{
	public WorldLab.SubType subType;
	public int countryIndex = 0;
	public UIScenarioEditor_WorldMap_Window.ViewType viewType;
	public int startLabSubSectionIndex;
}

public class UIScenarioEditor_CountryCore_Window : ScenarioCreatorWindow
{
	public Transform buttonHolder;
	public Transform itemHolder;
	public TextMeshProUGUI titleLbl;

	private CountryData.LabSubSection currentLabSubSection;
	private UIScenarioEditor_CountryCore_WindowParams param;
	private CountryData currentCountry;
		
	/// <summary>
	/// Pending step of -1, 0 or 1, kept in a field because QuickFadeOutComplete applies it later
	/// without an argument.
	/// </summary>
	private int countryChange;

	private List<UIScenarioEditor_CountryMenuButton> menuButtons = new List<UIScenarioEditor_CountryMenuButton>();
	private List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();
	/// <summary>
	/// Maps each shown subsection to its button so Go_onClick can toggle the old and new
	/// selections.
	/// </summary>
	private Dictionary<CountryData.LabSubSection, UIScenarioEditor_CountryMenuButton> menuDict = new Dictionary<CountryData.LabSubSection, UIScenarioEditor_CountryMenuButton>();

	void DrawButtons()
	{
		menuButtons.Clear();
		menuDict.Clear();
		
		CountryData country = ScenarioCreator.instance.currentScenario.worldLab.countries[param.countryIndex];

		for (int i = country.subSections.Count, n = 0; n < i; n++)
		{
			CountryData.LabSubSection s = country.subSections[n];
			if(Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, null, s.showRequirements))
			{
				// The pooled button is taken by subsection position n, not by how many buttons are
				// shown, so hidden subsections leave their buttons unused.
				UIScenarioEditor_CountryMenuButton btn = UIScenarioEditor_CacheManager.instance.countryButtons[n];
				btn.transform.SetParent(buttonHolder);
				btn.transform.localScale = Vector3.one;
				btn.Init(s, s == currentLabSubSection);

				btn.onClick += Go_onClick;

				menuButtons.Add(btn);
				menuDict[s] = btn;
			}
		}
	}

	void Go_onClick(UIScenarioEditor_CountryMenuButton subSection)
	{
		// The current subsection may be hidden by its show requirements, so its button is optional.
		UIScenarioEditor_CountryMenuButton currentButton;
		if (menuDict.TryGetValue(currentLabSubSection, out currentButton)) currentButton.ToggleSelected(false);

		currentLabSubSection = subSection.subSection;

		// The clicked button was added to menuDict by DrawButtons, so this lookup finds it.
		menuDict[currentLabSubSection].ToggleSelected(true);

		RedrawComponents();
	}

	void RedrawComponents()
	{
		int count = components.Count;
		// Unsubscribing before ResetItems stops pooled components from triggering redraws here
		// once they are reused.
		for (int i=0; i < count; i++)
		{
			UIScenarioEditor_CompCore comp = components[i];
			comp.onChange -= Comp_onChange;
		}

		UIScenarioEditor_CacheManager.instance.ResetItems();

		count = currentLabSubSection.properties.Count;
		for (int i=0; i < count; i++)
		{
			Property p = currentLabSubSection.properties[i];

			if(!p.isShow) continue;

			// Requirements are checked against this subsection's own properties, so one property
			// can show or hide another, and Comp_onChange redraws to pick that up.
			if (!Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, p.showRequirements)) continue;

			UIScenarioEditor_CompCore comp = UIScenarioEditor_CacheManager.instance.GetComponentItem(p.type);
			comp.transform.SetParent(itemHolder);
			comp.transform.localScale = Vector3.one;
			comp.Init(p);
			comp.gameObject.SetActive(true);
			comp.onChange += Comp_onChange;

			components.Add(comp);
		}
	}

	void ChangeCountryIndex(int change)
	{
		countryChange = change;

		if(countryChange == 0)
			DoChangeCountry();
		else
			QuickFadeOut();
	}
	
	protected override void QuickFadeOutComplete()
	{
		DoChangeCountry();
		base.QuickFadeOutComplete();
	}

	void DoChangeCountry()
	{
		// Wraps at both ends: with 3 countries, index 2 plus 1 gives 3 and becomes 0, and index 0
		// minus 1 gives -1 and becomes 2.
		param.countryIndex += countryChange;

		if(param.countryIndex < 0)
		{
			param.countryIndex = ScenarioCreator.instance.currentScenario.worldLab.countries.Count - 1;
		}
		if(param.countryIndex >= ScenarioCreator.instance.currentScenario.worldLab.countries.Count)
		{
			param.countryIndex = 0;
		}

		// Detaches from the previous country's title first so only the shown country updates
		// titleLbl.
		if(currentCountry != null) currentCountry.title.onChanged -= Title_onChanged;
		currentCountry = ScenarioCreator.instance.currentScenario.worldLab.countries[param.countryIndex];
		currentCountry.title.onChanged += Title_onChanged;

		// The first open starts on subsection 0, and later country changes look up the subsection
		// with the same id in the new country.
		currentLabSubSection = currentLabSubSection == null ? currentCountry.subSections[0] : currentCountry.subSections.Find(_s => _s.id == currentLabSubSection.id);

		RedrawComponents();
		DrawButtons();
		// Called directly with null to fill the label for the new country without waiting for a
		// title change.
		Title_onChanged(null);
	}

	void Title_onChanged(Property obj)
	{
		titleLbl.text = CLocalisationManager.GetText(currentCountry.title.value, true);
		
		ScenarioCreator.instance.CheckCJKTextField(titleLbl);
	}

	void Comp_onChange(Property prop)
	{
		RedrawComponents();
	}

	internal override void FinaliseDestroy()
	{
		for (int i = 0; i < menuButtons.Count; i++)
		{
			menuButtons[i].onClick -= Go_onClick;
		}

		if(currentCountry != null) currentCountry.title.onChanged -= Title_onChanged;

		UIScenarioEditor_CacheManager.instance.ResetItems();
		UIScenarioEditor_CacheManager.instance.ResetCountryButtons();

		base.FinaliseDestroy();
	}

	protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		param = parameters as UIScenarioEditor_CountryCore_WindowParams;

		ChangeCountryIndex(0);

		return base.ProcessOpen(parameters, dir);
	}

	public void ClickBack()
	{
		// Sorting happens before GetCountryIndex so the index passed back matches the sorted
		// order.
		ScenarioCreator.instance.currentScenario.worldLab.SortCountries();
		WindowManager.instance.OpenWindow<UIScenarioEditor_WorldMap_Window>(new UIScenarioEditor_WorldMap_WindowParams(){
			worldLabSubType = param.subType,
			currentCountryIndex = ScenarioCreator.instance.currentScenario.worldLab.GetCountryIndex(currentCountry),
			viewType = param.viewType
		}, -1);
	}

	public void ClickMenu()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
	}

	public void ClickTooltip()
	{
		// Subtypes other than these three open no tooltip.
		switch(param.subType)
		{
			case WorldLab.SubType.Countries:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams(){message = CLocalisationManager.GetText("Help_SCM_WorldMap_CountryData")});
				break;
			case WorldLab.SubType.AirRoutes:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams(){message = CLocalisationManager.GetText("Help_SCM_WorldMap_AirRoutes")});
				break;
			case WorldLab.SubType.SeaRoutes:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams(){message = CLocalisationManager.GetText("Help_SCM_WorldMap_SeaRoutes")});
				break;
		}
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
