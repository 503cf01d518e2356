/// <summary>The world lab jobs, from the editor home of a new scenario, through save and reopen.</summary>
public class WorldLabTests
{
	/// <summary>
	/// A new scenario calls ClickWorldLab twice to reach the world lab, where a reopened one calls
	/// it once, as ReopenWorldLab shows.
	/// </summary>
	static readonly string[] NewScenarioWorldLab = {
		"call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
		"call UIScenarioEditor_Home_Window.ClickWorldLab", "call UIScenarioEditor_Home_Window.ClickWorldLab",
	};

	/// <summary>Reopens the only saved scenario and opens its world lab.</summary>
	static readonly string[] ReopenWorldLab = {
		"call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad",
		"call LoadScenario_ScenarioEntry.Click", "call LoadScenarioWindow.ClickLoad",
		"call UIScenarioEditor_Home_Window.ClickWorldLab",
	};

	/// <summary>From a route editor: Exit asks before leaving unsaved work; No, then save.</summary>
	static readonly string[] ExitAsksThenSave = {
		"call UIScenarioEditor_WorldRouteCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickExit",
		"call AlertWindow.ClickNo", "call UIScenarioEditor_Options_Window.ClickSave", "call ScenarioSavedConfirmationWindow.ClickOK",
	};

	[Fact]
	public void WorldLabOpensEachSubTypeOnTheMapAndAsksBeforeTurningOff()
	{
		using var app = new App();
		// Each sub-type is opened and left with Back in turn; closing the lab is then tried with
		// No, then Yes.
		string screen = app.Run(NewScenarioWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickCountries",
			"call UIScenarioEditor_WorldMap_Window.ClickScrollCountryPrev",
			"call UIScenarioEditor_WorldMap_Window.ClickListView",
			"call UIScenarioEditor_WorldMap_Window.ClickMapView",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickAirRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickBack",
			"call UIScenarioEditor_Home_Window.ClickCloseWorldLab", "call AlertWindow.ClickNo",
			"call UIScenarioEditor_Home_Window.ClickCloseWorldLab", "call AlertWindow.ClickYes",
		}).ToArray());
		Assert.Equal("", app.ErrorLines());
		// Scrolling back from the first country wraps to the last, Corvia, and the list and map
		// views keep it current.
		Assert.Contains("currentCountryLbl: \"Corvia\"", After(screen, "call UIScenarioEditor_WorldMap_Window.ClickMapView"));
		Assert.Contains("currentCountryLbl: \"Arvania (2)\"", After(screen, "call UIScenarioEditor_WorldLab_Window.ClickAirRoutes"));
		Assert.Contains("listItemHolder/countryItemPfb(Clone)#3/mainLbl: \"Corvia (2)\"", After(screen, "call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes"));
		// No keeps the lab on, so its close button is still shown; Yes turns it off and the button
		// goes.
		Assert.Contains("closeWorldLabBtn", After(screen, "call AlertWindow.ClickNo"));
		Assert.DoesNotContain("closeWorldLabBtn", After(screen, "call AlertWindow.ClickYes"));
	}

	[Fact]
	public void TappingACountryOnTheMapShowsIt()
	{
		using var app = new App();
		// The start's placeholders lie in a row from the screen's centre rightwards, 300 pixels apart: arvania, belmora, corvia.
		string screen = app.Run(NewScenarioWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickCountries", "click mapGrp 1560 540", "click mapGrp 1260 540", "click mapGrp 960 900",
		}).ToArray());
		Assert.Equal("", app.ErrorLines());
		// 1560 is 600 pixels right of the centre at 960, two steps of 300, so the tap lands on the
		// third placeholder, Corvia.
		Assert.Contains("currentCountryLbl: \"Corvia\"", After(screen, "click mapGrp 1560 540"));
		// The tap at 960, 900 is below the row and selects no placeholder, so Belmora from the tap
		// at 1260 stays current.
		Assert.Contains("currentCountryLbl: \"Belmora\"", After(screen, "click mapGrp 960 900"));
		Assert.DoesNotContain("\n! ", After(screen, "click mapGrp 1560 540"));
	}

	[Fact]
	public void CountryEditsAreSavedAndComeBack()
	{
		using var app = new App();
		// The name contains a colon, and the checks below show it saved as typed after the name:
		// key.
		app.Run(NewScenarioWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickCountries",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"type itemHolder/Text(Clone)/textIpt Arvland: North",
			"type itemHolder/Long(Clone)/textIpt 43000000",
			"call UIScenarioEditor_CountryCore_Window.ClickNextCountry",
			"type itemHolder/Integer(Clone)/textIpt 350",
			"call UIScenarioEditor_CountryMenuButton#3.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"type itemHolder/LongText(Clone)#2/textIpt Harbour city...",
		}).Concat(SaveAs("UIScenarioEditor_CountryCore_Window", "Countries")).ToArray());
		Assert.Equal("", app.ErrorLines());
		string countries = File.ReadAllText(Path.Combine(app.Files, "scenarios/Countries/countries.txt"));
		// Line endings are reduced to \n before comparing; airport:1 sits between name and
		// population although it was never typed.
		Assert.Contains("arvania:\n name:Arvland: North\n airport:1\n original_population:43000000\n", countries.Replace("\r", ""));
		// Belmora's part runs from its key onward, so Arvania's lines before it cannot satisfy the
		// two checks below.
		string belmoraSaved = countries.Substring(countries.IndexOf("belmora:")).Replace("\r", "");
		// 350 was typed after ClickNextCountry, so it belongs to Belmora, the country after
		// Arvania.
		Assert.Contains(" medical_budget:350\n", belmoraSaved);
		Assert.Contains(" country_description_extended:Harbour city...\n", belmoraSaved);

		// Belmora's own extended description shows with its toggle on, switching it on keeps it, and it is saved again unchanged.
		string screen = app.Run(ReopenWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickCountries",
			"call UIScenarioEditor_WorldMap_Window.ClickScrollCountryNext",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"call UIScenarioEditor_CountryMenuButton#3.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"call UIScenarioEditor_CountryCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave",
		}).ToArray());
		Assert.Equal("", app.ErrorLines());
		// The renamed country's list entry shows the saved name.
		Assert.Contains("countryItemPfb(Clone)#1/mainLbl: \"Arvland: North\"", screen);
		string belmora = Step(screen, "call UIScenarioEditor_WorldMap_Window.ClickEdit");
		Assert.Contains("titleLbl: \"Belmora\"", belmora);
		Assert.Contains("itemHolder/Integer(Clone)/textIpt: input \"350\"", belmora);
		Assert.Contains("LongText(Clone)#2/textIpt: input \"Harbour city...\"", Step(screen, "call UIScenarioEditor_CountryMenuButton#3.Click"));
		Assert.Contains("LongText(Clone)#2/textIpt: input \"Harbour city...\"", Step(screen, "call UIScenarioEditor_Comp_Toggle.DoClickOn"));
		// The raw text, carriage returns included, must equal the first save: turning the toggle
		// on again and re-saving changes nothing.
		Assert.Equal(countries, File.ReadAllText(Path.Combine(app.Files, "scenarios/Countries/countries.txt")));
	}

	[Fact]
	public void ARenamedCountryStaysCurrentAndShowsItsNewNameInRoutesAndAsStartCountry()
	{
		using var app = new App();
		string screen = app.Run(NewScenarioWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickCountries",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"type itemHolder/Text(Clone)/textIpt Zentia",
			"call UIScenarioEditor_CountryCore_Window.ClickBack",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			// Corvia's air routes, then its sea routes.
			"call UIScenarioEditor_WorldLab_Window.ClickAirRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickScrollCountryNext",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"call UIScenarioEditor_WorldRouteCore_Window.ClickBack",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickScrollCountryNext",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"call UIScenarioEditor_WorldRouteCore_Window.ClickBack",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickBack",
			"call UIScenarioEditor_Home_Window.ClickScenarioData", "call UIScenarioEditor_ScenarioData_Window.ClickScenarioData",
			"call UIScenarioEditor_LabMenuButton#4.Click", "call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"call UIScenarioEditor_Comp_Selection.ClickChange", "call UIScenarioEditor_SelectionItem#3.Click",
		}).ToArray());
		Assert.Equal("", app.ErrorLines());
		// Back from the country editor leaves the renamed Arvania current, now shown as Zentia.
		Assert.Contains("currentCountryLbl: \"Zentia\"", Step(screen, "call UIScenarioEditor_CountryCore_Window.ClickBack"));
		// Occurrences 2 and 3 of ClickEdit are the air and sea route editors; occurrence 1 is the
		// country edit.
		Assert.Contains("AirRoute(Clone)/selectionLbl: \"Zentia\"", Step(screen, "call UIScenarioEditor_WorldMap_Window.ClickEdit", 2));
		Assert.Contains("SeaRoute(Clone)#1/titleLbl: \"Zentia\"", Step(screen, "call UIScenarioEditor_WorldMap_Window.ClickEdit", 3));
		// Item #3 shows Zentia: with Arvania renamed, the names read Belmora, Corvia, Zentia,
		// while the start-country pick in ScenarioInfoTests gets Belmora from item #2, so the list
		// follows the current names.
		Assert.Contains("Selection(Clone)/selectionLbl: \"Zentia\"", Step(screen, "call UIScenarioEditor_SelectionItem#3.Click"));
	}

	[Fact]
	public void RouteEditsAreSavedAndComeBack()
	{
		using var app = new App();
		// The air edits are made on Corvia, reached by scrolling back from the first country; the
		// sea edits are made on Arvania, then on Belmora.
		string screen = app.Run(NewScenarioWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickAirRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickScrollCountryPrev",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			// Corvia: its route to Arvania deleted; a new route, its destination changed to Belmora, 4 days.
			"call UIScenarioEditor_Comp_AirRoute.ClickDelete",
			"call UIScenarioEditor_WorldRouteCore_Window.ClickAdd",
			"call UIScenarioEditor_Comp_AirRoute.ClickChange",
			"call UIScenarioEditor_SelectionItem#3.Click",
			"type itemHolder/AirRoute(Clone)/daysIpt 4",
			"call UIScenarioEditor_WorldRouteCore_Window.ClickBack",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			// Arvania's sea route off; Belmora's off, on again with 5 days.
			"call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"call UIScenarioEditor_Comp_SeaRoute.DoClickOff",
			"call UIScenarioEditor_WorldRouteCore_Window.ClickNextCountry",
			"call UIScenarioEditor_Comp_SeaRoute.DoClickOff",
			"call UIScenarioEditor_Comp_SeaRoute.DoClickOn",
			"type itemHolder/SeaRoute(Clone)/daysIpt 5",
		}).Concat(SaveAs("UIScenarioEditor_WorldRouteCore_Window", "Routes")).ToArray());
		Assert.Equal("", app.ErrorLines());
		// After ClickChange the destination list shows Belmora at item #3, the item then picked.
		string picker = After(screen, "call UIScenarioEditor_Comp_AirRoute.ClickChange");
		Assert.Contains("itemHolder/selectionItemPfb(Clone)#3/mainLbl: \"Belmora\"", picker);
		Assert.Contains("itemHolder/AirRoute(Clone)/selectionLbl: \"Belmora\"", After(screen, "call UIScenarioEditor_SelectionItem#3.Click"));
		// Each route stores one over its days: 4 days gives corvia,belmora 0.25 and 5 days gives
		// belmora,corvia 0.2. Arvania's sea route is off, so no sea line names arvania, and
		// Corvia's deleted route to Arvania is gone from air_routes.
		Assert.Equal("\nland_routes_mult:11\n\nair_routes:\n arvania,belmora:0.1\n corvia,belmora:0.25\n\nocean_routes:\n belmora,corvia:0.2\n\nape_migration_ocean_routes:\n belmora,corvia:0.05\n",
			File.ReadAllText(Path.Combine(app.Files, "scenarios/Routes/routes.txt")).Replace("\r", ""));

		screen = app.Run(ReopenWorldLab.Concat(new[] {
			"call UIScenarioEditor_WorldLab_Window.ClickAirRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickBack",
			"call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes",
			"call UIScenarioEditor_WorldMap_Window.ClickEdit",
		}).ToArray());
		Assert.Equal("", app.ErrorLines());
		// Both air pairs end at Belmora, which gives the 2 shown after its name.
		Assert.Contains("countryItemPfb(Clone)#2/mainLbl: \"Belmora (2)\"", After(screen, "call UIScenarioEditor_WorldLab_Window.ClickAirRoutes"));
		// Editing sea routes opens the first country, Arvania, whose route to Corvia was switched
		// off.
		string arvaniaSea = After(screen, "call UIScenarioEditor_WorldMap_Window.ClickEdit");
		Assert.Contains("itemHolder/SeaRoute(Clone)/titleLbl: \"Corvia\"", arvaniaSea);
		// A switched-off sea route keeps its title but has no days input.
		Assert.DoesNotContain("daysIpt", arvaniaSea);

		// Each route edit asks before Exit leaves it unsaved.
		screen = app.Run(Steps(ReopenWorldLab, new[] { "call UIScenarioEditor_WorldLab_Window.ClickSeaRoutes", "call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"call UIScenarioEditor_Comp_SeaRoute.DoClickOn" }, ExitAsksThenSave, new[] { "type itemHolder/SeaRoute(Clone)/daysIpt 6" }, ExitAsksThenSave,
			new[] { "call UIScenarioEditor_Comp_SeaRoute.DoClickOff" }, ExitAsksThenSave, new[] { "call UIScenarioEditor_WorldRouteCore_Window.ClickBack",
			"call UIScenarioEditor_WorldMap_Window.ClickBack", "call UIScenarioEditor_WorldLab_Window.ClickAirRoutes", "call UIScenarioEditor_WorldMap_Window.ClickEdit",
			"type itemHolder/AirRoute(Clone)/daysIpt 3" }, ExitAsksThenSave, new[] { "call UIScenarioEditor_Comp_AirRoute.ClickChange",
			"call UIScenarioEditor_SelectionItem#3.Click" }, ExitAsksThenSave, new[] { "call UIScenarioEditor_WorldRouteCore_Window.ClickAdd" }, ExitAsksThenSave,
			new[] { "call UIScenarioEditor_Comp_AirRoute#1.ClickDelete" }, ExitAsksThenSave));
		Assert.Equal("", app.ErrorLines());
		// Seven edits each come before an ExitAsksThenSave: sea on, sea days, sea off, air days,
		// air destination, air add and air delete. Each block saves, so every prompt answers only
		// the one edit before it.
		for (int n = 1; n <= 7; n++)
			Assert.Contains("messageLbl: \"Close without saving?\"", Step(screen, "call UIScenarioEditor_Options_Window.ClickExit", n));
	}
}
