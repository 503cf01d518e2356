/// <summary>The app's language and a scenario's languages and translations, driven as a user does.</summary>
public class LanguageTests
{
	/// <summary>
	/// It is a constant because it is both a step to run and the key that Step looks up in the
	/// output of the re-export run.
	/// </summary>
	const string Translations = "call UIScenarioEditor_ScenarioData_Window.ClickTranslations";

	/// <summary>A new scenario's translations lab.</summary>
	static readonly string[] NewTranslations = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew", "call UIScenarioEditor_Home_Window.ClickScenarioData", Translations };

	/// <summary>Sets the main language to the N-th of the list and confirms.</summary>
	static string[] MainLanguage(int n) => new[] { "call UIScenarioEditor_Comp_MainLanguage.ClickChange", "call UIScenarioEditor_SelectionItem#" + n + ".Click",
		"call UIScenarioEditor_MainLanguageSelection_Window.ClickSetLanguage", "call AlertWindow.ClickYes" };

	/// <summary>Enables the N-th language entry and confirms.</summary>
	static string[] Enable(int n) => new[] { "call UIScenarioEditor_Comp_LanguageEntry#" + n + ".ClickEnable", "call AlertWindow.ClickYes" };

	/// <summary>Opens the only saved scenario's translations lab.</summary>
	static readonly string[] OpenTranslations = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad", "call LoadScenario_ScenarioEntry.Click",
		"call LoadScenarioWindow.ClickLoad", "call UIScenarioEditor_Home_Window.ClickScenarioData", Translations };

	[Fact]
	public void ChosenAppLanguageShowsInOpenWindowsAndAtTheNextStart()
	{
		using var app = new App();
		// The app language is changed from the editor's settings while the translations lab stays
		// open. Both the settings label and the lab's main-language label must therefore already
		// be French at the selection step.
		string output = app.Run(Steps(NewTranslations, new[] { "call UIScenarioEditor_LabCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSettings",
			"call SettingsWindow.ClickChangeLanguage", "call UIScenarioEditor_SelectionItem#3.Click" }));
		string chosen = Step(output, "call UIScenarioEditor_SelectionItem#3.Click");
		Assert.Contains("currentLanguageLbl: \"Français\"", chosen);
		Assert.Contains("MainLanguage(Clone)/mainLbl: \"Choisir la langue principale\"", chosen);
		// The choice is written to the prefs file under DataPath, and the next Run must show it.
		Assert.Contains("\"appLanguage\":\"s:French\"", File.ReadAllText(Path.Combine(app.DataPath, "prefs")));

		// This Run is the next start: settings first show the saved French, then item 2 switches
		// the language to Deutsch.
		output = app.Run("call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickChangeLanguage", "call UIScenarioEditor_SelectionItem#2.Click");
		Assert.Contains("currentLanguageLbl: \"Français\"", Step(output, "call MainMenuWindow.ClickSettings"));
		Assert.Contains("currentLanguageLbl: \"Deutsch\"", Step(output, "call UIScenarioEditor_SelectionItem#2.Click"));
		// A third start checks that the second change was saved as well.
		Assert.Contains("currentLanguageLbl: \"Deutsch\"", app.Run("call MainMenuWindow.ClickSettings"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void MainAndDefaultLanguageAndTagsAreSavedWithTheScenario()
	{
		using var app = new App();
		// German becomes the main language, the first entry is enabled, the first tag is picked
		// and English becomes the default. The scenario is then saved as Tags, the confirmation is
		// closed, and it is saved once more through the menu.
		string output = app.Run(Steps(NewTranslations, MainLanguage(2), Enable(1), new[] {
			"call UIScenarioEditor_Comp_LanguageTagList.ClickChange", "call UIScenarioEditor_SelectionItem#1.Click", "call UIScenarioEditor_Comp_LanguageTagSelection_Window.ClickClose",
			"call UIScenarioEditor_Comp_DefaultLanguage.ClickChange", "call UIScenarioEditor_SelectionItem#1.Click" }, SaveAs("UIScenarioEditor_LabCore_Window", "Tags"), new[] {
			"call ScenarioSavedConfirmationWindow.ClickOK", "call UIScenarioEditor_LabCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave" }));
		Assert.Contains("MainLanguage(Clone)/selectionLbl: \"Deutsch\"", Step(output, "call AlertWindow.ClickYes"));
		Assert.Contains("LanguageTagList(Clone)/selectionLbl: \"English\"", Step(output, "call UIScenarioEditor_Comp_LanguageTagSelection_Window.ClickClose"));
		Assert.Contains("DefaultLanguage(Clone)/selectionLbl: \"English\"", Step(output, "call UIScenarioEditor_SelectionItem#1.Click"));
		string folder = Path.Combine(app.Files, "scenarios", "Tags");
		// The whole line is compared, leading space included.
		Assert.Contains(" language_tags:English", File.ReadAllLines(Path.Combine(folder, "publish.txt")));
		string scenario = File.ReadAllText(Path.Combine(folder, "scenario.txt"));
		Assert.Contains("scen_main_language:German", scenario);
		Assert.Contains("scen_default_language:English", scenario);
		// One text file exists per language in use: de for the German main language and en for
		// English.
		Assert.True(File.Exists(Path.Combine(folder, "de.txt")));
		Assert.True(File.Exists(Path.Combine(folder, "en.txt")));
	}

	[Fact]
	public void TranslationIsExportedImportedIntoItsLanguageAndKeptAfterSaveAndReopen()
	{
		using var app = new App();
		// English is the main language here, so the scenario title is written to en.txt, and the
		// title's key is read from that file.
		app.Run(Steps(NewTranslations, MainLanguage(1), SaveAs("UIScenarioEditor_LabCore_Window", "Tr")));
		string folder = Path.Combine(app.Files, "scenarios", "Tr");
		// The key is the quoted default title, MyScenario followed by digits; the group captures
		// it without the quotes.
		string title = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(Path.Combine(folder, "en.txt")), "\"(MyScenario\\d+)\"").Groups[1].Value;

		// Enabling entries 1 to 10 shares language files into the share folder, as the de.txt line
		// in the output shows.
		string output = app.Run(Steps(OpenTranslations, Enumerable.Range(1, 10).SelectMany(n => Enable(n))));
		Assert.Contains("Device: shared de.txt", output);
		// No file in the share folder may contain the text Cannot find.
		Assert.DoesNotContain("Cannot find", string.Concat(Directory.GetFiles(Path.Combine(app.Files, "share")).Select(File.ReadAllText)));
		string shared = File.ReadAllText(Path.Combine(app.Files, "share", "fr.txt"));
		Assert.Contains("# Traduisez le texte à droite de chaque ligne.", shared);
		// An untranslated entry pairs the title key with a single space as its value.
		Assert.Contains("\"" + title + "\" = \" \";", shared);

		string file = Path.Combine(app.DataPath, "fr-edited.txt");
		// Every blank value gets the same French text, and the edited copy is written under
		// DataPath and picked from there.
		File.WriteAllText(file, shared.Replace("= \" \";", "= \"Mon scénario\";"));
		string empty = Path.Combine(app.DataPath, "fr-empty.txt");
		File.WriteAllText(empty, "");
		// Entry 2 is French here. The edited file is imported first and the empty file second,
		// each import's alert is closed, and then a plain Save runs.
		output = app.Run(Steps(OpenTranslations, Enable(1), Enable(2), new[] { "call UIScenarioEditor_Comp_LanguageEntry#2.ClickImport", "pick " + file, "call AccountAlertWindow.ClickClose",
			"call UIScenarioEditor_Comp_LanguageEntry#2.ClickImport", "pick " + empty, "call AccountAlertWindow.ClickClose",
			"call UIScenarioEditor_LabCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave" }));
		// Only the first pick is checked for success; the saved fr.txt checked below shows that
		// the later empty import did not erase the French text.
		Assert.Contains("mainLbl: \"Import successful.\"", Step(output, "pick " + file));
		Assert.Contains("[ScenarioSavedConfirmationWindow", Step(output, "call UIScenarioEditor_Options_Window.ClickSave"));
		// The saved key is the lowercased title, while the value keeps its accent.
		Assert.Contains("\"" + title.ToLower() + "\" = \"Mon scénario\";", File.ReadAllText(Path.Combine(folder, "fr.txt")));

		// The share copy held blank values when it was first exported, so after re-export it must
		// carry the imported French text.
		output = app.Run(Steps(OpenTranslations, new[] { "call UIScenarioEditor_Comp_LanguageEntry#2.ClickReExport" }));
		// After opening, the translations lab lists a re-export button for the French entry.
		Assert.Contains("LanguageEntry_French/reExportBtn", Step(output, Translations));
		Assert.Contains("\"" + title.ToLower() + "\" = \"Mon scénario\";", File.ReadAllText(Path.Combine(app.Files, "share", "fr.txt")));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void ImportOfAFileWithNoPairsIsRefused()
	{
		using var app = new App();
		string file = Path.Combine(app.DataPath, "de.txt");
		// A file with only a comment line holds no key-value pairs.
		File.WriteAllText(file, "# only a comment\n");
		string output = app.Run(Steps(NewTranslations, MainLanguage(1), Enable(1), new[] { "call UIScenarioEditor_Comp_LanguageEntry#1.ClickImport", "pick " + file }));
		Assert.Contains("mainLbl: \"Couldn't import text\"", Step(output, "pick " + file));
	}

	[Fact]
	public void LanguageFileOpenedFromOutsideIsCopiedIntoTheChosenScenario()
	{
		using var app = new App();
		app.Run(Steps(NewTranslations, SaveAs("UIScenarioEditor_LabCore_Window", "Out")));
		string file = Path.Combine(app.DataPath, "de.txt");
		File.WriteAllText(file, "\"Title\" = \"Titel\";\n");
		string output = app.Run("call ScenarioCreator.ImportLocalisationFile file://" + file, "call LoadScenario_ScenarioEntry.Click", "call ImportLanguageFileScenarioWindow.ClickImport", "call AccountAlertWindow.ClickClose");
		Assert.Contains("-- opened ImportLanguageFileScenarioWindow", output);
		Assert.Contains("mainLbl: \"Import successful.\"", Step(output, "call ImportLanguageFileScenarioWindow.ClickImport"));
		// Once the alert is closed, the chooser window no longer appears in the output.
		Assert.DoesNotContain("ImportLanguageFileScenarioWindow", Step(output, "call AccountAlertWindow.ClickClose"));
		// The scenario receives an unchanged copy of the file under the same name, de.txt.
		Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(app.Files, "scenarios", "Out", "de.txt")));
	}

	[Fact]
	public void FileNotNamedForALanguageGetsTheUnknownFileAlert()
	{
		using var app = new App();
		string file = Path.Combine(app.DataPath, "notes.txt");
		File.WriteAllText(file, "\"Title\" = \"Titel\";\n");
		// The content is a valid pair, so the refusal comes from the file name alone, and no
		// chooser window opens.
		string output = app.Run("call ScenarioCreator.ImportLocalisationFile " + file);
		Assert.Contains("mainLbl: \"This file is not a known strings file.\"", output);
		Assert.DoesNotContain("ImportLanguageFileScenarioWindow", output);
	}
}
