/// <summary>The disease lab, its starting stats and its trait grids, driven as a user does.</summary>
public class DiseaseLabTests
{
	/// <summary>
	/// Starts a new scenario and opens the disease lab. The Home window's ClickDiseaseLab is called
	/// twice because, as the first test's checks show, the first call only leaves the close-lab
	/// button on screen and the second opens UIScenarioEditor_DiseaseLab_Window.
	/// </summary>
	static readonly string[] NewWithLab = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
		"call UIScenarioEditor_Home_Window.ClickDiseaseLab", "call UIScenarioEditor_Home_Window.ClickDiseaseLab" };

	/// <summary>
	/// Loads a saved scenario from the Create menu and opens its disease lab with a single
	/// ClickDiseaseLab, unlike NewWithLab. The scenario entry is clicked without an index, so each
	/// test that uses it saves its scenario first in the same App.
	/// </summary>
	static readonly string[] ReopenLab = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad", "call LoadScenario_ScenarioEntry.Click",
		"call LoadScenarioWindow.ClickLoad", "call UIScenarioEditor_Home_Window.ClickDiseaseLab" };

	/// <summary>
	/// Opens the starting stats and then the template picker. A DiseaseIconItem click and
	/// ConfirmTemplate must follow for the template to change.
	/// </summary>
	static readonly string[] ToTemplate = { "call UIScenarioEditor_DiseaseLab_Window.ClickStartingStats", "call UIScenarioEditor_Comp_Selection.ClickChange" };

	/// <summary>Confirms the template picked in the open template picker.</summary>
	static readonly string[] ConfirmTemplate = { "call UIScenarioEditor_ChooseDisease_Window.ClickConfirm", "call AlertWindow.ClickYes" };

	/// <summary>
	/// Reads one file of a scenario saved under app.Files/scenarios/name. File.ReadAllText throws
	/// if the scenario or the file was not written. The method is internal so other test classes
	/// can read saved files too.
	/// </summary>
	internal static string Saved(App app, string name, string file) => File.ReadAllText(Path.Combine(app.Files, "scenarios", name, file));

	/// <summary>
	/// Picks the second template, which the confirm step shows as "Virus", and types 33 into the
	/// first integer field of the second lab menu. It then declines to close the lab, saves as
	/// "lab", and reopens to see both values read back.
	/// </summary>
	[Fact]
	public void LabTemplateAndStartingStatsAreSavedAndReopened()
	{
		using var app = new App();
		// The first two arrays spell out NewWithLab split after its first ClickDiseaseLab;
		// flattened, they give the same command list.
		string output = app.Run(Steps(new[] { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew", "call UIScenarioEditor_Home_Window.ClickDiseaseLab" },
			new[] { "call UIScenarioEditor_Home_Window.ClickDiseaseLab" }, ToTemplate, new[] { "call UIScenarioEditor_DiseaseIconItem#2.Click" }, ConfirmTemplate, new[] {
			"call UIScenarioEditor_LabMenuButton#2.Click",
			"type Integer(Clone)#1/textIpt 33",
			"call UIScenarioEditor_LabCore_Window.ClickBack",
			"call UIScenarioEditor_DiseaseLab_Window.ClickBack",
			"call UIScenarioEditor_Home_Window.ClickCloseDiseaseLab",
			"call AlertWindow.ClickNo" }, SaveAs("UIScenarioEditor_Home_Window", "lab")));
		// The occurrence number passed to Step tells the two identical ClickDiseaseLab calls
		// apart: the first leaves the close button, the second opens the lab window.
		Assert.Contains("closeDiseaseLabBtn: button", Step(output, "call UIScenarioEditor_Home_Window.ClickDiseaseLab", 1));
		Assert.Contains("-- opened UIScenarioEditor_DiseaseLab_Window", Step(output, "call UIScenarioEditor_Home_Window.ClickDiseaseLab", 2));
		// Confirming a template raises this reset warning first, and the ClickYes in
		// ConfirmTemplate accepts it.
		Assert.Contains("Changing the disease type resets the disease. Continue?", Step(output, "call UIScenarioEditor_ChooseDisease_Window.ClickConfirm"));
		Assert.Contains("Selection(Clone)/selectionLbl: \"Virus\"", Step(output, "call AlertWindow.ClickYes"));
		Assert.Contains("Turn off the plague editor?", Step(output, "call UIScenarioEditor_Home_Window.ClickCloseDiseaseLab"));
		// Answering No leaves the close button on screen, so the lab is still open when SaveAs
		// runs.
		Assert.Contains("closeDiseaseLabBtn: button", Step(output, "call AlertWindow.ClickNo"));
		Assert.Equal("", app.ErrorLines());
		string disease = Saved(app, "lab", "disease.txt");
		// The leading space and the trailing newline tie the match to the whole key and value, so
		// a value such as 330 or a longer key ending in this name would not match.
		Assert.Contains(" global_infectiousness_max:33\n", disease);
		// Nobody types this description; it comes with the virus template.
		Assert.Contains("description:The virus spreads through the air in cabins.", disease);
		Assert.Contains(" scen_plague_type:VIRUS\n", Saved(app, "lab", "scenario.txt"));

		// The second Run uses the same App and its files, so ReopenLab loads the scenario saved as
		// "lab".
		output = app.Run(Steps(ReopenLab, new[] { "call UIScenarioEditor_DiseaseLab_Window.ClickStartingStats", "call UIScenarioEditor_LabMenuButton#2.Click" }));
		Assert.Contains("Selection(Clone)/selectionLbl: \"Virus\"", Step(output, "call UIScenarioEditor_DiseaseLab_Window.ClickStartingStats"));
		Assert.Contains("Integer(Clone)#1/textIpt: input \"33\"", Step(output, "call UIScenarioEditor_LabMenuButton#2.Click"));
		Assert.Equal("", app.ErrorLines());
	}

	/// <summary>
	/// The eleventh template adds a seventh lab menu, "Active Abilities", whose first header reads
	/// "Blood Rage". A title containing a colon is typed there and checked in aa.txt and again
	/// after reopening.
	/// </summary>
	[Fact]
	public void ActiveAbilitiesShowOnlyForTypesThatHaveThem()
	{
		using var app = new App();
		string output = app.Run(Steps(NewWithLab, ToTemplate, new[] { "call UIScenarioEditor_DiseaseIconItem#11.Click" }, ConfirmTemplate, new[] {
			"call UIScenarioEditor_LabMenuButton#7.Click",
			"type Text(Clone)#1/textIpt Night: Fury" }, SaveAs("UIScenarioEditor_LabCore_Window", "vampire")));
		// This run has only one ClickStartingStats, the one inside ToTemplate, which comes before
		// the template changes. So this checks that the default template has no seventh lab
		// button.
		Assert.DoesNotContain("labButtonPfb(Clone)#7", Step(output, "call UIScenarioEditor_DiseaseLab_Window.ClickStartingStats"));
		string abilities = Step(output, "call UIScenarioEditor_LabMenuButton#7.Click");
		Assert.Contains("labButtonPfb(Clone)#7/mainLbl: \"Active Abilities\"", abilities);
		Assert.Contains("ActiveAbilityHeader(Clone)#1/mainLbl: \"Blood Rage\"", abilities);
		// The title's own colon follows the key's colon on the line, and the reopen check shows
		// the whole title still reads back.
		Assert.Contains("aa_title:Night: Fury", Saved(app, "vampire", "aa.txt"));
		Assert.Equal("", app.ErrorLines());

		output = app.Run(Steps(ReopenLab, new[] { "call UIScenarioEditor_DiseaseLab_Window.ClickStartingStats", "call UIScenarioEditor_LabMenuButton#7.Click" }));
		Assert.Contains("Text(Clone)#1/textIpt: input \"Night: Fury\"", Step(output, "call UIScenarioEditor_LabMenuButton#7.Click"));
		Assert.Equal("", app.ErrorLines());
	}

	/// <summary>
	/// Edits the Symptoms grid: a new trait in slot 10, Water 1 imported, Coughing duplicated, the
	/// new trait renamed "Sneeze: Wet" with a Fever requirement, and Fever's slot deleted. It then
	/// empties the Abilities grid and deletes a Transmissions trait before resetting that tree.
	/// </summary>
	[Fact]
	public void TraitGridsHoldWhatWasMadeAfterSaveAndReopen()
	{
		using var app = new App();
		string output = app.Run(Steps(NewWithLab, new[] {
			"call UIScenarioEditor_DiseaseLab_Window.ClickSymptoms",
			"click techHexPfb(Clone)#10",
			"call UIScenarioEditor_TechGrid_Window.ClickAddNewTech",
			"call UIScenarioEditor_TechGrid_Window.ClickImportTech",
			"call UIScenarioEditor_TechItem#8.Click",
			"call UIScenarioEditor_TechSelection_Window.ClickImport",
			"click techHexPfb(Clone)#1",
			"call UIScenarioEditor_TechGrid_Window.ClickDuplicateTech",
			"click techHexPfb(Clone)#10",
			"call UIScenarioEditor_TechGrid_Window.ClickEdit",
			"type Text(Clone)/textIpt Sneeze: Wet",
			// a hex colour clicked, then Cancel: the trait keeps its own
			"call UIScenarioEditor_TechMenuButton#2.Click",
			"call UIScenarioEditor_Comp_TechIconEdit.ClickChange",
			"call UIScenarioEditor_IconHolder#3.Click",
			"call UIScenarioEditor_ChooseIcon_Window.ClickCancel",
			"call UIScenarioEditor_TechMenuButton#9.Click",
			"call UIScenarioEditor_Comp_TechList#1.ClickChange",
			"call UIScenarioEditor_SelectionItem#6.Click",
			"call UIScenarioEditor_Comp_TechList_Window.ClickClose",
			"call UIScenarioEditor_TechCore_Window.ClickNextTech",
			"call UIScenarioEditor_TechCore_Window.ClickBack",
			"click techHexPfb(Clone)#2",
			"call UIScenarioEditor_TechGrid_Window.ClickDeleteTech",
			"call AlertWindow.ClickYes",
			"call UIScenarioEditor_TechGrid_Window.ClickBack",
			"call UIScenarioEditor_DiseaseLab_Window.ClickAbilities",
			"call UIScenarioEditor_TechGrid_Window.ClickDeleteAllTechs",
			"call AlertWindow.ClickYes",
			"call UIScenarioEditor_TechGrid_Window.ClickBack",
			"call UIScenarioEditor_DiseaseLab_Window.ClickTransmissions",
			"click techHexPfb(Clone)#1",
			"call UIScenarioEditor_TechGrid_Window.ClickDeleteTech",
			"call AlertWindow.ClickYes",
			"call UIScenarioEditor_TechGrid_Window.ClickResetAllTechs",
			"call AlertWindow.ClickYes" }, SaveAs("UIScenarioEditor_TechGrid_Window", "grid")));
		// A trait added to an empty hex starts as "Unnamed Trait".
		Assert.Contains("currentTechLbl: \"Unnamed Trait\"", Step(output, "call UIScenarioEditor_TechGrid_Window.ClickAddNewTech"));
		Assert.Contains("currentTechLbl: \"Water 1\"", Step(output, "call UIScenarioEditor_TechSelection_Window.ClickImport"));
		// Clicking hex 1 before ClickDuplicateTech makes Coughing the trait that is copied.
		Assert.Contains("currentTechLbl: \"Coughing\"", Step(output, "call UIScenarioEditor_TechGrid_Window.ClickDuplicateTech"));
		// The sixth list item is Fever; it is saved as the tech_requirement_and line checked
		// below.
		Assert.Contains("TechList(Clone)#1/selectionLbl: \"Fever\"", Step(output, "call UIScenarioEditor_Comp_TechList_Window.ClickClose"));
		// NextTech moves from the renamed trait to Water 1, the next trait in the grid.
		Assert.Contains("titleLbl: \"Water 1\"", Step(output, "call UIScenarioEditor_TechCore_Window.ClickNextTech"));
		// Occurrence 1 is the Symptoms delete. Slot 2 held Fever, which is why slot 2 reads
		// [Empty] after reopening.
		Assert.Contains("Delete the trait Fever?", Step(output, "call UIScenarioEditor_TechGrid_Window.ClickDeleteTech", 1));
		Assert.Contains("Delete all traits", Step(output, "call UIScenarioEditor_TechGrid_Window.ClickDeleteAllTechs"));
		Assert.Contains("Reset all traits in this tree?", Step(output, "call UIScenarioEditor_TechGrid_Window.ClickResetAllTechs"));
		Assert.Equal("", app.ErrorLines());
		Assert.Contains("tech_requirement_and:fever\n", Saved(app, "grid", "disease.txt"));
		Assert.DoesNotContain("tech_hex_type:NECROA", Saved(app, "grid", "disease.txt"));

		// The slots and names arrays are parallel: slot 3 holds the imported Water 1, slot 6 the
		// copy of Coughing and slot 10 the renamed new trait.
		var slots = new[] { 1, 2, 3, 6, 10 };
		// The Symptoms hex clicks are generated from the slots array, so the two arrays must stay
		// the same length and order.
		output = app.Run(Steps(ReopenLab, new[] { "call UIScenarioEditor_DiseaseLab_Window.ClickSymptoms" }, slots.Select(n => "click techHexPfb(Clone)#" + n), new[] {
			"call UIScenarioEditor_TechGrid_Window.ClickBack", "call UIScenarioEditor_DiseaseLab_Window.ClickAbilities", "click techHexPfb(Clone)#1",
			"call UIScenarioEditor_TechGrid_Window.ClickBack", "call UIScenarioEditor_DiseaseLab_Window.ClickTransmissions", "click techHexPfb(Clone)#1" }));
		var names = new[] { "Coughing", "[Empty]", "Water 1", "Coughing", "Sneeze: Wet" };
		for (int i = 0; i < slots.Length; i++)
			Assert.Contains("currentTechLbl: \"" + names[i] + "\"", Step(output, "click techHexPfb(Clone)#" + slots[i], 1));
		// "click techHexPfb(Clone)#1" occurs three times in this run: in Symptoms, Abilities and
		// Transmissions. Occurrence 2 is the Abilities grid, left empty by Delete All.
		Assert.Contains("currentTechLbl: \"[Empty]\"", Step(output, "click techHexPfb(Clone)#1", 2));
		// Occurrence 3 is Transmissions, where the reset brought back Air 1 after its delete.
		Assert.Contains("currentTechLbl: \"Air 1\"", Step(output, "click techHexPfb(Clone)#1", 3));
		Assert.Equal("", app.ErrorLines());
	}

	/// <summary>
	/// Saves as Delta from the trait editor of Transmissions slot 2, deletes that trait, saves as
	/// Beta from the trait list the Delete leads to, then adds a trait from that list.
	/// </summary>
	[Fact]
	public void TheTraitEditorAndTraitListWorkOnTheScenarioThatSaveAsMade()
	{
		using var app = new App();
		string output = app.Run(Steps(NewWithLab, new[] { "call UIScenarioEditor_DiseaseLab_Window.ClickTransmissions", "click techHexPfb(Clone)#2",
			"call UIScenarioEditor_TechGrid_Window.ClickEdit" }, SaveAs("UIScenarioEditor_TechCore_Window", "Delta"), new[] { "call UIScenarioEditor_TechCore_Window.ClickDelete" },
			SaveAs("UIScenarioEditor_TechList_Window", "Beta"), new[] { "call UIScenarioEditor_TechList_Window.AddNewTech", "call UIScenarioEditor_TechCore_Window.ClickBack" }));
		// The trait open in slot 2, Air 2, is gone from the trait list that the Delete opens.
		Assert.DoesNotContain("Air 2", Step(output, "call UIScenarioEditor_TechCore_Window.ClickDelete"));
		// AddNewTech opens the new trait in the editor, and Back returns to the list, where the
		// new trait is the second item.
		Assert.Contains("techItemPfb(Clone)#2/mainLbl: \"Unnamed Trait\"", Step(output, "call UIScenarioEditor_TechCore_Window.ClickBack"));
	}

	[Fact]
	public void NecroaSpecialStatsFromTheTraitListAreSavedDuplicatedAndReopened()
	{
		using var app = new App();
		// Uses the ninth template, whose trait stats include horde and combat fields. Slot 2 is
		// edited and deleted, and a trait is added from the list. Coughing, item 1 of the list,
		// gets the seventh menu's values 0.3, a switched-on toggle and 0.4, and is then duplicated
		// from the grid.
		string output = app.Run(Steps(NewWithLab, ToTemplate, new[] { "call UIScenarioEditor_DiseaseIconItem#9.Click" }, ConfirmTemplate, new[] {
			"call UIScenarioEditor_LabCore_Window.ClickBack",
			"call UIScenarioEditor_DiseaseLab_Window.ClickSymptoms",
			"click techHexPfb(Clone)#2",
			"call UIScenarioEditor_TechGrid_Window.ClickEdit",
			// the trait editor's Delete leads to the trait list
			"call UIScenarioEditor_TechCore_Window.ClickDelete",
			"call UIScenarioEditor_TechList_Window.AddNewTech",
			"call UIScenarioEditor_TechCore_Window.ClickBack",
			"call UIScenarioEditor_TechItem#1.Click",
			"call UIScenarioEditor_TechMenuButton#7.Click",
			"type Float(Clone)#4/textIpt 0.3",
			"call UIScenarioEditor_Comp_Toggle#4.DoClickOn",
			"type Float(Clone)#5/textIpt 0.4",
			"call UIScenarioEditor_TechCore_Window.ClickBack",
			"call UIScenarioEditor_TechList_Window.ClickBack",
			"call UIScenarioEditor_DiseaseLab_Window.ClickSymptoms",
			"click techHexPfb(Clone)#1",
			"call UIScenarioEditor_TechGrid_Window.ClickDuplicateTech" }, SaveAs("UIScenarioEditor_TechGrid_Window", "necroa")));
		// The list's AddNewTech opens the new trait in the editor.
		Assert.Contains("titleLbl: \"Unnamed Trait\"", Step(output, "call UIScenarioEditor_TechList_Window.AddNewTech"));
		// The first list item is Coughing, which gets the special stats below.
		Assert.Contains("titleLbl: \"Coughing\"", Step(output, "call UIScenarioEditor_TechItem#1.Click"));
		Assert.Equal("", app.ErrorLines());
		// Coughing and its copy hold the horde speed, water speed and combat strength
		string disease = Saved(app, "necroa", "disease.txt");
		// The water speed line reads 1 because Comp_Toggle#4 was switched on.
		foreach (var stat in new[] { "horde_speed_multiplier:0.3\n", "change_to_horde_water_speed:1\n", "change_to_z_combat_strength:0.4\n" })
			Assert.Equal(2, disease.Split(stat).Length - 1);

		// an active ability unlocked marks the scenario changed: Exit asks
		output = app.Run(Steps(ReopenLab, new[] { "call UIScenarioEditor_DiseaseLab_Window.ClickSymptoms", "click techHexPfb(Clone)#1",
			"call UIScenarioEditor_TechGrid_Window.ClickEdit", "call UIScenarioEditor_TechMenuButton#7.Click", "call UIScenarioEditor_Comp_ActiveAbilityList.ClickChange",
			"call UIScenarioEditor_SelectionItem#2.Click", "call UIScenarioEditor_TechCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickExit" }));
		// The reopen run has a single TechMenuButton#7 click, so its screen shows the stored
		// floats read back into Float fields 4 and 5.
		string stats = Step(output, "call UIScenarioEditor_TechMenuButton#7.Click");
		Assert.Contains("Float(Clone)#4/textIpt: input \"0.3\"", stats);
		Assert.Contains("Float(Clone)#5/textIpt: input \"0.4\"", stats);
		Assert.Contains("Close without saving?", Step(output, "call UIScenarioEditor_Options_Window.ClickExit"));
		Assert.Equal("", app.ErrorLines());
	}
}
