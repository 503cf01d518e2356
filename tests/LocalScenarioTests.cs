/// <summary>The local scenario jobs of the main menu and the editor's options, driven as a user does.</summary>
public class LocalScenarioTests
{
	const string Create = "call MainMenuWindow.ClickCreate";
	const string CreateNew = "call CreateMenuWindow.ClickCreateNew";
	const string Menu = "call UIScenarioEditor_Home_Window.ClickMenu";

	/// <summary>Opens the list of saved scenarios and selects the only one.</summary>
	static readonly string[] SelectOnly = { Create, "call CreateMenuWindow.ClickLoad", "call LoadScenario_ScenarioEntry.Click" };

	/// <summary>
	/// With the default empty file argument, Path.Combine skips it and the result is the scenario's
	/// folder, which the Directory.Exists checks use.
	/// </summary>
	static string Scenario(App app, string name, string file = "") => Path.Combine(app.Files, "scenarios", name, file);

	[Fact]
	public void CreateOpensTheEditorOnANewScenario()
	{
		using var app = new App();
		string output = Step(app.Run(Create, CreateNew), CreateNew);
		Assert.Contains("-- opened UIScenarioEditor_Home_Window", output);
		// A fresh scenario opens the editor home with no lab open, so no disease lab close button
		// is listed.
		Assert.DoesNotContain("closeDiseaseLabBtn", output);
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void SaveOfANewScenarioGoesToSaveAsThenWritesItsFolder()
	{
		using var app = new App();
		// The disease and events labs are opened before the first save and the world lab after it,
		// so the second Save must also write the world lab's files.
		string output = app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickDiseaseLab", "call UIScenarioEditor_Home_Window.ClickEventsLab",
			Menu, "call UIScenarioEditor_Options_Window.ClickSave", "type filenameIpt Alpha", "call UIScenarioEditor_SaveAs_Window.ClickSave",
			"call ScenarioSavedConfirmationWindow.ClickOK", "call UIScenarioEditor_Home_Window.ClickWorldLab", Menu, "call UIScenarioEditor_Options_Window.ClickSave");
		// The scenario has no name yet, so the first Save, read with the index 1, opens Save As
		// instead of saving.
		Assert.Contains("-- opened UIScenarioEditor_SaveAs_Window", Step(output, "call UIScenarioEditor_Options_Window.ClickSave", 1));
		string second = Step(output, "call UIScenarioEditor_Options_Window.ClickSave");
		// The second Save, read with the plain call, saves at once under the name Alpha.
		Assert.DoesNotContain("SaveAs_Window", second);
		Assert.Contains("mainLbl: \"Scenario saved.\"", second);
		// countries.txt and routes.txt must exist even though the world lab was opened only after
		// the first save.
		foreach (var f in new[] { "publish.txt", "scenario.txt", "disease.txt", "events.txt", "countries.txt", "routes.txt", "scenario_DEFAULT.png" })
			Assert.True(File.Exists(Scenario(app, "Alpha", f)), f);
		Assert.False(Directory.Exists(Scenario(app, "__temp__")));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void SaveAsWithAPickedNameOverwritesThatScenarioAndWithItsOwnNameSavesIt()
	{
		using var app = new App();
		// Alpha first holds a world lab. A new scenario with only the government actions lab is
		// then saved over it by picking Alpha from the Save As list.
		app.Run(SaveNew("Alpha", "World"));
		string output = app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickGovActionsLab", Menu, "call UIScenarioEditor_Options_Window.ClickSaveAs",
			"call SaveScenario_ScenarioEntry.Click", "call UIScenarioEditor_SaveAs_Window.ClickSave", "call ScenarioSavedConfirmationWindow.ClickOK",
			"call UIScenarioEditor_Home_Window.ClickBack", "call CreateMenuWindow.ClickLoad");
		// Picking an existing entry fills the name field with that scenario's name.
		Assert.Contains("filenameIpt: input \"Alpha\"", Step(output, "call SaveScenario_ScenarioEntry.Click"));
		Assert.Contains("LoadScenario_ScenarioEntry(Clone)/filenameLbl: \"Alpha\"", Step(output, "call CreateMenuWindow.ClickLoad"));
		Assert.True(File.Exists(Scenario(app, "Alpha", "govactions_standard.txt")));
		// The overwrite replaces the folder's content, so the old world lab's countries.txt is
		// gone.
		Assert.False(File.Exists(Scenario(app, "Alpha", "countries.txt")));

		// Save As keeping the scenario's own name saves its edits there; from a lab, a second Save As returns to that lab too.
		string[] saveAs = { "call UIScenarioEditor_EventsLab_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSaveAs", "call UIScenarioEditor_SaveAs_Window.ClickSave",
			"call ScenarioSavedConfirmationWindow.ClickOK" };
		// The saveAs steps are appended twice, so two full Save As rounds run from the events lab.
		output = app.Run(SelectOnly.Concat(new[] { "call LoadScenarioWindow.ClickLoad", "call UIScenarioEditor_Home_Window.ClickEventsLab", "call UIScenarioEditor_Home_Window.ClickEventsLab" })
			.Concat(saveAs).Concat(saveAs).ToArray());
		Assert.True(File.Exists(Scenario(app, "Alpha", "events.txt")));
		// The plain call reads the last OK, the one that ends the second Save As.
		Assert.Contains("-- opened UIScenarioEditor_EventsLab_Window", Step(output, "call ScenarioSavedConfirmationWindow.ClickOK"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void SaveAsHidesSaveForAnEmptyName()
	{
		using var app = new App();
		// The last two steps first empty the name field and then type Beta.
		string output = app.Run(Create, CreateNew, Menu, "call UIScenarioEditor_Options_Window.ClickSaveAs", "call UIScenarioEditor_SaveAs_Window.ClickTooltip",
			"call TooltipWindow.ClickClose", "type filenameIpt", "type filenameIpt Beta");
		Assert.Contains("messageLbl: \"Help: scenario save as.\"", Step(output, "call UIScenarioEditor_SaveAs_Window.ClickTooltip"));
		// With the field empty, no saveBtn is listed; typing a name brings it back.
		Assert.DoesNotContain("saveBtn", Step(output, "type filenameIpt"));
		Assert.Contains("saveBtn", Step(output, "type filenameIpt Beta"));
	}

	[Fact]
	public void ExitAsksFirstWhenUnsavedAndSaveAndExitGoesToTheMainMenu()
	{
		using var app = new App();
		// Opening the events lab counts as an unsaved change, so Exit asks before closing.
		string output = app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickEventsLab", Menu, "call UIScenarioEditor_Options_Window.ClickExit", "call AlertWindow.ClickYes");
		Assert.Contains("messageLbl: \"Close without saving?\"", Step(output, "call UIScenarioEditor_Options_Window.ClickExit"));
		Assert.Contains("-- opened MainMenuWindow", Step(output, "call AlertWindow.ClickYes"));
		// Leaving without saving also leaves no autosave folder.
		Assert.False(Directory.Exists(Scenario(app, "__autosave__")));

		output = app.Run(SaveNew("Beta", "Events"));
		// Saving a new scenario here ends on the main menu once its confirmation is closed.
		Assert.Contains("[MainMenuWindow", Step(output, "call ScenarioSavedConfirmationWindow.ClickOK"));
		// Save and Exit on the loaded Beta saves the scenario and returns to the main menu after
		// the confirmation.
		output = app.Run(SelectOnly.Concat(new[] { "call LoadScenarioWindow.ClickLoad", Menu, "call UIScenarioEditor_Options_Window.ClickSaveAndExit", "call ScenarioSavedConfirmationWindow.ClickOK" }).ToArray());
		Assert.Contains("-- opened MainMenuWindow", Step(output, "call ScenarioSavedConfirmationWindow.ClickOK"));
		Assert.True(File.Exists(Scenario(app, "Beta", "events.txt")));
	}

	[Fact]
	public void TimerPauseAndQuitWriteTheAutosave()
	{
		// Each case builds its own App, so each case checks the autosave of a single run.
		using (var app = new App())
		{
			// This run is killed after the wait step, so countries.txt must already have been
			// written by the timed autosave.
			app.RunKilled(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickWorldLab", "wait 130");
			Assert.True(File.Exists(Scenario(app, "__autosave__", "countries.txt")));
		}
		using (var app = new App())
		{
			// Turning pause on before the kill writes the events lab's file.
			app.RunKilled(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickEventsLab", "pause on");
			Assert.True(File.Exists(Scenario(app, "__autosave__", "events.txt")));
		}
		using (var app = new App())
		{
			// A normal Run, ending with a quit, writes the disease lab's file.
			app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickDiseaseLab");
			Assert.True(File.Exists(Scenario(app, "__autosave__", "disease.txt")));
		}
	}

	[Fact]
	public void NextStartOffersTheAutosaveYesReopensItNoDeletesIt()
	{
		using var app = new App();
		// The run ends with the world lab open and unsaved, which leaves an autosave for the next
		// start.
		app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickWorldLab");
		string output = app.Run("call RecoverAutoSaveWindow.ClickYes");
		Assert.Contains("-- opened RecoverAutoSaveWindow", output);
		// Answering Yes reopens the recovered scenario with its world lab open.
		Assert.Contains("closeWorldLabBtn", Step(output, "call RecoverAutoSaveWindow.ClickYes"));

		output = app.Run("call RecoverAutoSaveWindow.ClickNo");
		Assert.Contains("-- opened RecoverAutoSaveWindow", output);
		// Answering No deletes the autosave folder, so the following empty Run offers no recovery.
		Assert.False(Directory.Exists(Scenario(app, "__autosave__")));
		Assert.DoesNotContain("RecoverAutoSaveWindow", app.Run());
	}

	[Fact]
	public void OpenListsSavedScenariosAndRestoresEveryLab()
	{
		using var app = new App();
		app.Run(SaveNew("Gamma", "Disease", "World", "GovActions", "Events"));
		// Each reserved folder gets a valid scenario.txt, so only its name can keep it out of the
		// list.
		foreach (var reserved in new[] { "__autosave__", "__temp__", "__tester__" })
		{
			Directory.CreateDirectory(Scenario(app, reserved));
			File.Copy(Scenario(app, "Gamma", "scenario.txt"), Scenario(app, reserved, "scenario.txt"));
		}
		string output = app.Run(SelectOnly.Append("call LoadScenarioWindow.ClickLoad").ToArray());
		Assert.Contains("filenameLbl: \"Gamma\"", Step(output, "call CreateMenuWindow.ClickLoad"));
		// No listed entry may contain the double underscore that these reserved names start with.
		Assert.DoesNotContain("__", Step(output, "call CreateMenuWindow.ClickLoad"));
		string home = Step(output, "call LoadScenarioWindow.ClickLoad");
		// Each of the four labs saved with Gamma comes back open, as its close button shows.
		foreach (var lab in new[] { "Disease", "World", "GovActions", "Events" })
			Assert.Contains("close" + lab + "LabBtn", home);
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void RenameDuplicateAndDeleteFromMoreActions()
	{
		using var app = new App();
		app.Run(SaveNew("Gamma", "World"));
		const string More = "call LoadScenarioWindow.ClickShowMoreActions";
		const string Delete = "call LoadScenario_MoreActions_Window.ClickDelete";
		// The run renames the only scenario to Delta, duplicates it, then cancels and confirms
		// deleting the selected copy. It then selects Delta again, duplicates it again, and
		// renames that copy to Delta with leading spaces.
		string output = app.Run(SelectOnly.Concat(new[] { More, "call LoadScenario_MoreActions_Window.ClickRename", "type filenameIpt Delta", "call LoadScenario_Rename_Window.ClickSave",
			More, "call LoadScenario_MoreActions_Window.ClickDuplicate", More, Delete, "call AlertWindow.ClickNo", More, Delete, "call AlertWindow.ClickYes",
			"call LoadScenario_ScenarioEntry.Click", More, "call LoadScenario_MoreActions_Window.ClickDuplicate", More, "call LoadScenario_MoreActions_Window.ClickRename", "type filenameIpt   Delta", "call LoadScenario_Rename_Window.ClickSave" }).ToArray());
		// The first rename already shows the new name in the list.
		Assert.Contains("filenameLbl: \"Delta\"", Step(output, "call LoadScenario_Rename_Window.ClickSave", 1));
		// The first duplicate gets the _Copy1 suffix.
		Assert.Contains("filenameLbl: \"Delta_Copy1\"", Step(output, "call LoadScenario_MoreActions_Window.ClickDuplicate", 1));
		Assert.Contains("[AlertWindow", Step(output, Delete, 1));
		// Answering No keeps the copy listed; answering Yes removes it.
		Assert.Contains("Delta_Copy1", Step(output, "call AlertWindow.ClickNo"));
		Assert.DoesNotContain("Delta_Copy1", Step(output, "call AlertWindow.ClickYes"));
		// One entry: the copy renamed onto "  Delta" replaces Delta in the list, as on disk.
		Assert.Contains("LoadScenario_ScenarioEntry(Clone)/filenameLbl: \"Delta\"", Step(output, "call LoadScenario_Rename_Window.ClickSave"));
		// The world lab's countries.txt survives both the duplicate and the rename.
		Assert.True(File.Exists(Scenario(app, "Delta", "countries.txt")));
		// Only one folder remains, named Delta without the leading spaces.
		Assert.Equal(new[] { "Delta" }, Directory.GetDirectories(Path.Combine(app.Files, "scenarios")).Select(Path.GetFileName).ToArray());
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void ExportZipsTheScenarioAndSharesIt()
	{
		using var app = new App();
		app.Run(SaveNew("Gamma", "Events"));
		app.Run("call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickExport", "call LoadScenario_ScenarioEntry.Click", "call ExportScenarioWindow.ClickShare");
		// The archive stays in scenarios, and a copy with the same name is in the share folder.
		Assert.True(File.Exists(Path.Combine(app.Files, "scenarios", "Gamma.plagueinc")));
		using var zip = System.IO.Compression.ZipFile.OpenRead(Path.Combine(app.Files, "share", "Gamma.plagueinc"));
		// Entries are matched by Name, the part after the last slash, so events.txt may sit in any
		// folder inside the archive.
		Assert.Contains("events.txt", zip.Entries.Select(e => e.Name));
	}

	[Fact]
	public void TestBuildsTheTestZipAndTellsThatTheGameIsMissing()
	{
		using var app = new App();
		// Test runs with the game absent and shows NoPlagueIncWindow; going back afterwards still
		// asks about unsaved changes.
		string output = app.Run(Create, CreateNew, "call UIScenarioEditor_Home_Window.ClickWorldLab", Menu, "call UIScenarioEditor_Options_Window.ClickTest",
			"call NoPlagueIncWindow.ClickClose", "call UIScenarioEditor_Home_Window.ClickBack", "call AlertWindow.ClickYes", "call CreateMenuWindow.ClickHome");
		Assert.Contains("-- opened NoPlagueIncWindow", Step(output, "call UIScenarioEditor_Options_Window.ClickTest"));
		Assert.Contains("messageLbl: \"Close without saving?\"", Step(output, "call UIScenarioEditor_Home_Window.ClickBack"));
		// After the unsaved scenario is discarded, returning home from the create menu brings no
		// recovery offer.
		Assert.DoesNotContain("RecoverAutoSaveWindow", Step(output, "call CreateMenuWindow.ClickHome"));
		// The test build leaves __tester__.plagueinc in scenarios but removes the __tester__
		// folder.
		Assert.True(File.Exists(Path.Combine(app.Files, "scenarios", "__tester__.plagueinc")));
		Assert.False(Directory.Exists(Scenario(app, "__tester__")));
	}

	[Fact]
	public void ImportedFolderMovesIntoTheScenariosAndIsListed()
	{
		using var app = new App();
		app.Run(SaveNew("Gamma"));
		string incoming = Path.Combine(app.DataPath, "incoming", "Imported");
		Directory.CreateDirectory(Path.GetDirectoryName(incoming));
		// Gamma is moved out to an incoming folder named Imported, so scenarios holds no scenario
		// before the import.
		Directory.Move(Scenario(app, "Gamma"), incoming);
		string import = "call ScenarioCreator.OnScenarioImported " + incoming;
		// The import arrives while the load list is open, and that step's output must list the new
		// entry.
		string output = app.Run(Create, "call CreateMenuWindow.ClickLoad", import);
		Assert.Contains("filenameLbl: \"Imported\"", Step(output, import));
		// The folder is moved, not copied, so nothing is left at the incoming path.
		Assert.False(Directory.Exists(incoming));
		Assert.True(File.Exists(Scenario(app, "Imported", "scenario.txt")));
	}
}
