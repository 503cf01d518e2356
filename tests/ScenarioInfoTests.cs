/*
 * Drives the scenario data lab through app runs made of step strings, then checks both the saved
 * scenario.txt and what a second run shows after reopening. OpenInfo starts from a new scenario
 * and ReopenInfo from the first saved one, so each test saves before it reopens. The value kinds
 * covered are text, long text, disease list, selection, integer, float, difficulty, toggles and
 * date, then an uploaded and a built-in icon, then bounding of text typed into a number box. Every
 * run must leave ErrorLines empty.
 */
using static DiseaseLabTests;

/// <summary>The scenario information lab and its icons, driven as a user does.</summary>
public class ScenarioInfoTests
{
	/// <summary>
	/// Reaches the scenario data lab of a new, unsaved scenario from the main menu.
	/// </summary>
	static readonly string[] OpenInfo = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
		"call UIScenarioEditor_Home_Window.ClickScenarioData", "call UIScenarioEditor_ScenarioData_Window.ClickScenarioData" };

	/// <summary>
	/// Reopens through the load list's first entry; each test using it has saved exactly one
	/// scenario in the same app, so that entry is its own.
	/// </summary>
	static readonly string[] ReopenInfo = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad", "call LoadScenario_ScenarioEntry.Click",
		"call LoadScenarioWindow.ClickLoad", "call UIScenarioEditor_Home_Window.ClickScenarioData", "call UIScenarioEditor_ScenarioData_Window.ClickScenarioData" };

	[Fact]
	public void EachKindOfValueIsEditedSavedAndReopened()
	{
		using var app = new App();
		// Day 31 is typed before month 2, so the month, set last, has to bound a day already in
		// place.
		app.Run(Steps(OpenInfo, new[] {
			"type Text(Clone)#1/textIpt Ward 9: Lockdown",
			"type LongText(Clone)/textIpt First line",
			"call UIScenarioEditor_LabMenuButton#2.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"call UIScenarioEditor_Comp_DiseaseList.ClickChange",
			"call UIScenarioEditor_DiseaseIconItem#2.Click",
			"call UIScenarioEditor_ChooseDisease_Window.ClickConfirm",
			"call UIScenarioEditor_LabMenuButton#4.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"call UIScenarioEditor_Comp_Selection.ClickChange",
			"call UIScenarioEditor_SelectionItem#2.Click",
			"type Integer(Clone)#1/textIpt 10",
			"call UIScenarioEditor_LabMenuButton#6.Click",
			"type Float(Clone)/textIpt -0.15",
			"call UIScenarioEditor_Comp_Toggle#2.DoClickOn",
			"call UIScenarioEditor_Comp_DifficultyList.ClickChange",
			"call UIScenarioEditor_SelectionItem#3.Click",
			"call UIScenarioEditor_Comp_DifficultyList_Window.ClickClose",
			"call UIScenarioEditor_Comp_Toggle#4.DoClickOff",
			"call UIScenarioEditor_Comp_Toggle#5.DoClickOn",
			"type yearIpt 2030", "type dayIpt 31", "type monthIpt 2" }, SaveAs("UIScenarioEditor_LabCore_Window", "info")));
		Assert.Equal("", app.ErrorLines());
		// Each line is trimmed, dropping any leading space and a trailing \r, so the Contains
		// checks below compare whole lines exactly.
		var lines = Saved(app, "info", "scenario.txt").Split('\n').Select(l => l.Trim()).ToList();
		Assert.Contains("scen_title:Ward 9: Lockdown", lines);
		Assert.Contains("scen_description:First line", lines);
		Assert.Contains("scen_plague_type:BACTERIA,FUNGUS,PARASITE,PRION,NANO_VIRUS,BIO_WEAPON,NEURAX,NECROA,SIMIAN_FLU,VAMPIRE", lines);
		Assert.Contains("scen_nexus:belmora", lines);
		// The 10 typed into the first integer box is saved as 1800000, while the reopen below
		// shows 10 again: the box and the file hold this value in different forms.
		Assert.Contains("scen_nexus_pop_infected:1800000", lines);
		Assert.Contains("scen_score_multiplier:-0.15", lines);
		Assert.Contains("scen_difficulty:brutal", lines);
		Assert.Contains("scen_cheats:0", lines);
		// Day 31 in February is stored as 28, the month's last day in that year, and the file
		// keeps the date as DateTime ticks rather than as text.
		Assert.Contains("scen_start_date:" + new DateTime(2030, 2, 28).Ticks, lines);

		// a day and the difficulty list each mark the scenario changed: Exit asks
		string[] exit = { "call UIScenarioEditor_LabCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickExit" };
		// The second Exit follows a re-pick of difficulty item #3, the value already saved, so its
		// prompt comes from the pick itself, not from a changed value. The first Exit's No leads
		// to Save, which clears the day change before the second change is made.
		string output = app.Run(Steps(ReopenInfo, new[] { "call UIScenarioEditor_LabMenuButton#4.Click", "call UIScenarioEditor_LabMenuButton#6.Click", "type dayIpt 5" }, exit,
			new[] { "call AlertWindow.ClickNo", "call UIScenarioEditor_Options_Window.ClickSave", "call ScenarioSavedConfirmationWindow.ClickOK", "call UIScenarioEditor_LabMenuButton#6.Click",
			"call UIScenarioEditor_Comp_DifficultyList.ClickChange", "call UIScenarioEditor_SelectionItem#3.Click", "call UIScenarioEditor_Comp_DifficultyList_Window.ClickClose" }, exit));
		Assert.Contains("Text(Clone)#1/textIpt: input \"Ward 9: Lockdown\"", Step(output, "call UIScenarioEditor_ScenarioData_Window.ClickScenarioData"));
		string country = Step(output, "call UIScenarioEditor_LabMenuButton#4.Click");
		Assert.Contains("Selection(Clone)/selectionLbl: \"Belmora\"", country);
		Assert.Contains("Integer(Clone)#1/textIpt: input \"10\"", country);
		// The last number picks an occurrence counted from 1, as the two Exit checks use 1 and 2;
		// here it takes the advanced tab before day 5 is typed, so the saved 28 still shows.
		string advanced = Step(output, "call UIScenarioEditor_LabMenuButton#6.Click", 1);
		Assert.Contains("Float(Clone)/textIpt: input \"-0.15\"", advanced);
		Assert.Contains("DifficultyList(Clone)/selectionLbl: \"Brutal\"", advanced);
		Assert.Contains("DateTime(Clone)/dayIpt: input \"28\"", advanced);
		Assert.Contains("DateTime(Clone)/monthIpt: input \"2\"", advanced);
		Assert.Contains("DateTime(Clone)/yearIpt: input \"2030\"", advanced);
		Assert.Contains("Close without saving?", Step(output, "call UIScenarioEditor_Options_Window.ClickExit", 1));
		Assert.Contains("Close without saving?", Step(output, "call UIScenarioEditor_Options_Window.ClickExit", 2));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void UploadedImageThenBuiltInIconAreSavedInTheScenarioFolder()
	{
		using var app = new App();
		string picked = Path.Combine(app.DataPath, "myicon.png");
		// an 8x6 red image
		File.WriteAllBytes(picked, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAYAAAD+Bd/7AAAAEklEQVR4nGP4z8DwHx9mGAoKAP3CX6FlCOtUAAAAAElFTkSuQmCC"));
		string output = app.Run(Steps(OpenInfo, new[] {
			"call UIScenarioEditor_Comp_IconSelect.ClickChange",
			"call UIScenarioEditor_ChooseIcon_Window.ClickUpload",
			"pick " + picked }, SaveAs("UIScenarioEditor_LabCore_Window", "icons")));
		Assert.Contains("-- opened UploadImageLoadingWindow", Step(output, "pick " + picked));
		Assert.Contains("mainLbl: \"Scenario saved.\"", Step(output, "call UIScenarioEditor_SaveAs_Window.ClickSave"));
		Assert.Equal("", app.ErrorLines());
		Assert.Contains(" scen_icon:myicon.png", Saved(app, "icons", "scenario.txt"));
		string folder = Path.Combine(app.Files, "scenarios", "icons");
		// the IHDR size: scaled to the scenario icon's 184 x 184
		var uploaded = new byte[] { 0, 0, 0, 184, 0, 0, 0, 184 };
		// In a PNG, bytes 16 to 23 are the IHDR width and height, four big-endian bytes each, so
		// this compares the saved size with 184 by 184.
		Assert.Equal(uploaded, File.ReadAllBytes(Path.Combine(folder, "myicon.png")).Skip(16).Take(8).ToArray());
		Assert.False(File.Exists(picked));

		// The scenario already has a folder name here, so the menu's Save writes to it without a
		// SaveAs step.
		app.Run(Steps(ReopenInfo, new[] {
			"call UIScenarioEditor_Comp_IconSelect.ClickChange",
			"call UIScenarioEditor_IconHolder#3.Click",
			"call UIScenarioEditor_ChooseIcon_Window.ClickConfirm",
			"call UIScenarioEditor_LabCore_Window.ClickMenu",
			"call UIScenarioEditor_Options_Window.ClickSave" }));
		Assert.Equal("", app.ErrorLines());
		Assert.Contains(" scen_icon:scenario_icon_2", Saved(app, "icons", "scenario.txt"));
		// the built-in icon's own picture, not the uploaded one
		Assert.NotEqual(uploaded, File.ReadAllBytes(Path.Combine(folder, "scenario_icon_2.png")).Skip(16).Take(8).ToArray());
	}

	[Fact]
	public void TextInANumberFieldIsTakenAsTheLargestThenBoundedAndTheHelpOpens()
	{
		using var app = new App();
		// The dead share of 30 is typed first, so the bound is already in place when the text
		// arrives in the infected box.
		string output = app.Run(Steps(OpenInfo, new[] {
			"call UIScenarioEditor_LabMenuButton#4.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOn",
			"type Integer(Clone)#2/textIpt 30",
			"type Integer(Clone)#1/textIpt abc",
			"call UIScenarioEditor_Comp_Integer#1.ClickInfo" }));
		// infected, dead and zombie share 100 percent: 30 dead leaves 70
		Assert.Contains("Integer(Clone)#1/textIpt: input \"70\"", Step(output, "type Integer(Clone)#1/textIpt abc"));
		Assert.Contains("[CompInfoWindow(Clone)]\n  mainLbl: \"Help: country infected.\"", Step(output, "call UIScenarioEditor_Comp_Integer#1.ClickInfo"));
	}
}
