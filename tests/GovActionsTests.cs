/// <summary>The government actions job, from the editor home of a new scenario, through save and reopen.</summary>
public class GovActionsTests
{
	[Fact]
	public void ActionsAddedImportedDuplicatedEditedAndDeletedAreSavedAndComeBack()
	{
		using var app = new App();
		// In order, the run adds a new unnamed action, imports the second entry of the import
		// selection and duplicates the first list item. Later it deletes the fourth list item
		// after confirming the alert, then saves the scenario as GovActions.
		string screen = app.Run(
			"call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
			"call UIScenarioEditor_Home_Window.ClickGovActionsLab", "call UIScenarioEditor_Home_Window.ClickGovActionsLab",
			"call UIScenarioEditor_GovActionsLab_Window.ClickNeuraxGovActions",
			"call UIScenarioEditor_GovActionsList_Window.ClickAddNewGovAction",
			"call UIScenarioEditor_GovActionsList_Window.ClickImportGovActions",
			"call UIScenarioEditor_GovActionItem#2.Click",
			"call UIScenarioEditor_GovActionSelection_Window.ClickImport",
			"call UIScenarioEditor_GovActionItem#1.Click",
			"call UIScenarioEditor_GovActionsList_Window.ClickDuplicateGovAction",
			// The copy is selected: renamed; then the next action gets a trigger priority of 30.
			"call UIScenarioEditor_GovActionsList_Window.ClickEdit",
			"type itemHolder/Text(Clone)/textIpt Brain Scans: Phase 2",
			"call UIScenarioEditor_GovActionCore_Window.ClickNextGovAction",
			"call UIScenarioEditor_GovActionMenuButton#2.Click",
			"type itemHolder/Integer(Clone)#1/textIpt 30",
			"call UIScenarioEditor_GovActionCore_Window.ClickBack",
			"call UIScenarioEditor_GovActionItem#4.Click",
			"call UIScenarioEditor_GovActionsList_Window.ClickDeleteGovAction", "call AlertWindow.ClickYes",
			"call UIScenarioEditor_GovActionsList_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave",
			"type filenameIpt GovActions", "call UIScenarioEditor_SaveAs_Window.ClickSave");
		Assert.Equal("", app.ErrorLines());
		// The window shown after ClickNextGovAction is titled City Lockdown Copy, so the priority
		// of 30 typed next belongs to that action, which the last file check reads from the third
		// saved block.
		Assert.Contains("titleLbl: \"City Lockdown Copy\"", After(screen, "call UIScenarioEditor_GovActionCore_Window.ClickNextGovAction"));
		Assert.Contains("Delete the government action Quarantine Wards?", screen);
		string[] expected = { "Brain Scan Checks", "Brain Scans: Phase 2", "City Lockdown Copy", "Unnamed Government Action" };
		// Carriage returns are dropped so the blank-line split also works on CRLF files. Only
		// blocks holding action_name: count as actions, which keeps other blocks out of the index
		// used below.
		var actions = File.ReadAllText(Path.Combine(app.Files, "scenarios/GovActions/govactions_neurax.txt")).Replace("\r", "")
			.Split("\n\n", StringSplitOptions.RemoveEmptyEntries).Where(a => a.Contains("action_name:")).ToList();
		// Each name is the text after action_name: up to its line end, so the four names must
		// appear in the file in exactly this order.
		Assert.Equal(expected, actions.Select(a => a.Split("action_name:")[1].Split('\n')[0]));
		Assert.Contains("\n  trigger_local_priority:30\n", actions[2]);

		// A second Run on the same App loads the saved scenario from the load list and opens the
		// same actions lab.
		screen = app.Run(
			"call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad",
			"call LoadScenario_ScenarioEntry.Click", "call LoadScenarioWindow.ClickLoad",
			"call UIScenarioEditor_Home_Window.ClickGovActionsLab",
			"call UIScenarioEditor_GovActionsLab_Window.ClickNeuraxGovActions");
		Assert.Equal("", app.ErrorLines());
		string list = After(screen, "call UIScenarioEditor_GovActionsLab_Window.ClickNeuraxGovActions");
		// List items are numbered from 1, so item i+1 must show the i-th expected name, which
		// matches the saved order.
		for (int i = 0; i < expected.Length; i++)
			Assert.Contains("itemHolder/govActionItemPfb(Clone)#" + (i + 1) + "/mainLbl: \"" + expected[i] + "\"", list);
		Assert.DoesNotContain("Quarantine Wards", list);
	}
}
