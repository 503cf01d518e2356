/// <summary>The events lab jobs: the list of custom events, an event's settings, its conditions and outcomes, edited
/// through the windows as a user does, saved in events.txt and read back on reopen.</summary>
public class EventsTests
{
	/// <summary>
	/// As in the disease lab, the Home window's ClickEventsLab is called twice before Custom Events
	/// opens the event list.
	/// </summary>
	static readonly string[] NewScenarioEventsLab = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
		"call UIScenarioEditor_Home_Window.ClickEventsLab", "call UIScenarioEditor_Home_Window.ClickEventsLab", "call UIScenarioEditor_EventsLab_Window.ClickCustomEvents" };

	/// <summary>
	/// Loads the first scenario entry and opens its custom events list with one ClickEventsLab, so
	/// each test saves before using it.
	/// </summary>
	static readonly string[] ReopenEventsList = { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickLoad", "call LoadScenario_ScenarioEntry.Click",
		"call LoadScenarioWindow.ClickLoad", "call UIScenarioEditor_Home_Window.ClickEventsLab", "call UIScenarioEditor_EventsLab_Window.ClickCustomEvents" };

	const string Add = "call UIScenarioEditor_EventsList_Window.ClickAddNewEvent";
	const string Edit = "call UIScenarioEditor_EventsList_Window.ClickEdit";
	const string Back = "call UIScenarioEditor_EventCore_Window.ClickBack";
	/// <summary>
	/// Event menu button #2 shows the conditions and #4 the outcomes. Tests call #3 inline for a
	/// condition on the country, and #5 for the event's settings.
	/// </summary>
	const string Conditions = "call UIScenarioEditor_EventMenuButton#2.Click";
	const string Outcomes = "call UIScenarioEditor_EventMenuButton#4.Click";
	/// <summary>
	/// Add and Edit act on the panel shown at the time. Edit works on the block whose selection
	/// handle a preceding toggle command switched on.
	/// </summary>
	const string AddBlock = "call UIScenarioEditor_EventCore_Window.ClickAdd";
	const string EditBlock = "call UIScenarioEditor_EventCore_Window.ClickEdit";

	/// <summary>Picks the first variable of the variable picker (Infectivity) and applies it.</summary>
	static readonly string[] PickInfectivity = { "call UIScenarioEditor_TreeCategoryItem#1.Click", "call UIScenarioEditor_TreeItem#1.Click", "call UIScenarioEditor_Comp_Event_Select_Variable_Window.ClickedApply" };

	/// <summary>
	/// Flattens its arguments in order: each string[] is spread and any other part is cast to
	/// string. So Commands(A, "x", B) gives A's items, then "x", then B's items. A part of another
	/// type, such as an int or a List, throws InvalidCastException.
	/// </summary>
	static string[] Commands(params object[] parts) => parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

	/// <summary>
	/// File.ReadAllText throws if the scenario was never saved under that name.
	/// </summary>
	static string EventsFile(App app, string name) => File.ReadAllText(Path.Combine(app.Files, "scenarios", name, "events.txt"));

	/// <summary>Edits the selected effect into an assignment of Infectivity: the N-th operator (=, +=, -=, *=, /=) and a value.</summary>
	static string[] Assign(int op, string value) => Commands(EditBlock, "call UIScenarioEditor_SelectionItem#1.Click", "call VariableHandleFixed.ClickedDropdown", PickInfectivity,
		"call ExpressionEditorRow.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type literalEditor/input " + value,
		"call UIScenarioEditor_Comp_Event_Comparison.ClickChange", "call UIScenarioEditor_SelectionItem#" + op + ".Click", "call UIScenarioEditor_Event_Outcome_Expression_Window.ClickApply");

	/// <summary>Turns the open event's advanced editing on.</summary>
	static readonly string[] Advanced = { "call UIScenarioEditor_Comp_Toggle.DoClickOn", "call AlertWindow.ClickYes" };

	/// <summary>
	/// Adds two events and names the second Spread. Spread gets the condition Infectivity &gt; 5
	/// and the effect Infectivity += 3. The file is then loaded with the game's GameEventManager,
	/// and the scenario is reopened to check the editor's summaries.
	/// </summary>
	[Fact]
	public void AConditionAndAnOutcomeAreSavedInEventsTxtThatTheGameReadsBack()
	{
		using var app = new App();
		// In the condition, choosing item 3 for row 1's variable opens the variable picker, item 1
		// for row 2 gives a literal, and item 4 of the comparison picker is the greater-than shown
		// below.
		app.Run(Commands(NewScenarioEventsLab, Add, Add, Edit, "type textIpt Spread",
			Conditions, AddBlock, "toggle container/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"call ExpressionEditorRow#1.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#3.Click", PickInfectivity,
			"call ExpressionEditorRow#2.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type literalEditor/input 5",
			"call UIScenarioEditor_Comp_Event_Comparison.ClickChange", "call UIScenarioEditor_SelectionItem#4.Click",
			"call UIScenarioEditor_Event_Condition_Expression_Window.ClickApply",
			Outcomes, AddBlock, "toggle effects/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"call VariableHandleFixed.ClickedDropdown", PickInfectivity,
			"call ExpressionEditorRow.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type literalEditor/input 3",
			"call UIScenarioEditor_Comp_Event_Comparison.ClickChange", "call UIScenarioEditor_SelectionItem#2.Click",
			"call UIScenarioEditor_Event_Outcome_Expression_Window.ClickApply", SaveAs("UIScenarioEditor_EventCore_Window", "Spread")));
		Assert.Equal("", app.ErrorLines());

		// The events are loaded straight from events.txt, the same text the editor wrote, without
		// the UI.
		var manager = new GameEventManager();
		manager.LoadEvents(EventsFile(app, "Spread"), GameEvent.EEventDiseaseType.STANDARD, false);
		// Both events load, the unnamed first one as well as Spread.
		Assert.Equal(2, manager.events.Count);
		var spread = manager.events.Single(e => e.name == "Spread");
		var condition = spread.diseaseCondition.parameterConditions.Single();
		Assert.Equal(ParameterCondition.ECombinationOp.GREATER_THAN, condition.combinationOperation);
		// The picker's Infectivity is stored under the field name globalInfectiousness.
		Assert.Equal("globalInfectiousness", condition.parameterConditions[0].field.fieldName);
		Assert.Equal("5", condition.parameterConditions[1].literal.val);
		var outcome = spread.eventOutcomes.Single();
		// The event was never switched to advanced mode, so its one outcome is ALWAYS.
		Assert.Equal(EventOutcome.ELogicalOp.ALWAYS, outcome.logicalOp);
		var effect = outcome.localEffect.parameterEffects.Single();
		// Comparing a tuple checks the field, the operator and the literal in one assert; the
		// second operator item is PLUS.
		Assert.Equal(("globalInfectiousness", ParameterEffect.EOperator.PLUS, "3"), (effect.fieldName, effect.op, effect.parameters[0].literal.val));

		// The reopen selects EventItem#2, the second event added, which was Spread.
		string output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#2.Click", Edit, Conditions, Outcomes));
		Assert.Contains("inlineCondition/summary: \"Infectivity > 5\"", Step(output, Conditions));
		Assert.Contains("effect/summary: \"Infectivity += 3\"", Step(output, Outcomes));
	}

	/// <summary>
	/// Makes Alpha, with one condition block and one outcome block, and Beta. It duplicates Alpha,
	/// deletes Beta, cancels Delete All and switches several default events on and off before
	/// saving as "Lab". It then checks the file and that a reopen and save keep it all.
	/// </summary>
	[Fact]
	public void EventsLabSwitchesDefaultEventsAndAddsDuplicatesAndDeletesEvents()
	{
		using var app = new App();
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Edit, "type textIpt Alpha", Conditions, AddBlock, Outcomes, AddBlock, Back, Add, Edit, "type textIpt Beta", Back,
			"call UIScenarioEditor_EventItem#1.Click", "call UIScenarioEditor_EventsList_Window.ClickDuplicateEvent",
			"call UIScenarioEditor_EventItem#3.Click", "call UIScenarioEditor_EventsList_Window.ClickDeleteEvent", "call AlertWindow.ClickYes",
			"call UIScenarioEditor_EventsList_Window.ClickDeleteAllEvents", "call AlertWindow.ClickNo",
			"call UIScenarioEditor_EventsList_Window.ClickBack", "call UIScenarioEditor_EventsLab_Window.ClickDefaultEvents",
			"call UIScenarioEditor_Comp_Toggle#1.DoClickOn", "call UIScenarioEditor_Comp_Toggle#1.DoClickOff",
			"call UIScenarioEditor_Comp_Toggle#2.DoClickOff", "call UIScenarioEditor_Comp_Toggle#4.DoClickOff", "call UIScenarioEditor_Comp_Toggle#4.DoClickOn",
			SaveAs("UIScenarioEditor_LabCore_Window", "Lab")));
		// The copy is inserted right after its source as item 2, which pushes Beta to item 3, the
		// item then deleted.
		Assert.Contains("UIScenarioEditor_EventItem(Clone)#2/mainLbl: \"Alpha Copy\"", Step(output, "call UIScenarioEditor_EventsList_Window.ClickDuplicateEvent"));
		Assert.DoesNotContain("Beta", Step(output, "call AlertWindow.ClickYes"));
		// Answering No to Delete All leaves the events in place.
		Assert.Contains("UIScenarioEditor_EventItem(Clone)#2", Step(output, "call AlertWindow.ClickNo"));
		Assert.Contains("scen_default_events:tutorial,nature,human,disease,transmission,symptom_combos,cure", File.ReadAllText(Path.Combine(app.Files, "scenarios", "Lab", "scenario.txt")));
		// The copy has its own name and the original's condition and outcome.
		string Event(string name) => EventsFile(app, "Lab").Split("<GameEvent Name=\"" + name + "\"")[1].Split("</GameEvent>")[0];
		Assert.Contains("<Conditions>", Event("Alpha Copy"));
		Assert.Contains("<Outcome LogicalOp=\"ALWAYS\">", Event("Alpha Copy"));
		// Everything after the name is equal, so the copy carries the same settings, condition and
		// outcome.
		Assert.Equal(Event("Alpha"), Event("Alpha Copy"));

		// Reopened and saved again, the scenario keeps both.
		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventsList_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave"));
		// These checks search the whole output, since the list is drawn by the reopen steps, not
		// by a single command.
		Assert.Contains("UIScenarioEditor_EventItem(Clone)#1/mainLbl: \"Alpha\"", output);
		Assert.Contains("UIScenarioEditor_EventItem(Clone)#2/mainLbl: \"Alpha Copy\"", output);
		Assert.Contains("mainLbl: \"Scenario saved.\"", Step(output, "call UIScenarioEditor_Options_Window.ClickSave"));
		Assert.Contains("scen_default_events:tutorial,nature,human,disease,transmission,symptom_combos,cure", File.ReadAllText(Path.Combine(app.Files, "scenarios", "Lab", "scenario.txt")));
		// Event reads events.txt again, so this checks the file written by the second save.
		Assert.Equal(Event("Alpha"), Event("Alpha Copy"));
		Assert.Equal("", app.ErrorLines());
	}

	/// <summary>
	/// The Simple event gets settings from menu button #5: a switched-off toggle, floats 3 and -1,
	/// and one plague type deselected. The Tricky event only turns advanced mode on and keeps the
	/// default settings. Saving, then reopening, shows how Add behaves in each mode.
	/// </summary>
	[Fact]
	public void AnEventKeepsItsSettingsAndItsSimpleOrAdvancedMode()
	{
		using var app = new App();
		app.Run(Commands(NewScenarioEventsLab, Add, Edit, "type textIpt Simple", "call UIScenarioEditor_EventMenuButton#5.Click",
			"call UIScenarioEditor_Comp_Toggle.DoClickOff", "type Float(Clone)#1/textIpt 3", "type Float(Clone)#2/textIpt -1",
			"call UIScenarioEditor_Comp_DiseaseList.ClickChange", "call UIScenarioEditor_DiseaseIconItem#2.Click", "call UIScenarioEditor_ChooseDisease_Window.ClickConfirm",
			Back, Add, Edit, "type textIpt Tricky", "call UIScenarioEditor_Comp_Toggle.DoClickOn", "call AlertWindow.ClickYes",
			SaveAs("UIScenarioEditor_EventCore_Window", "Modes")));
		string events = EventsFile(app, "Modes");
		// Float 1 is saved as RecentEventCounter and Float 2 as Limit. The settings toggle
		// switched off gives ResetRecentEventCounter="false".
		Assert.Contains("<GameEvent Name=\"Simple\" Limit=\"-1\" RecentEventCounter=\"3\" ResetRecentEventCounter=\"false\" Advanced=\"false\">", events);
		// Tricky shows the defaults, Limit 1, counter 7 and reset true, with Advanced set by its
		// toggle.
		Assert.Contains("<GameEvent Name=\"Tricky\" Limit=\"1\" RecentEventCounter=\"7\" ResetRecentEventCounter=\"true\" Advanced=\"true\">", events);
		// one plague type left out of the first event's eleven
		Assert.Equal(10 + 11, events.Split("<Type>").Length - 1);

		// In advanced mode Add asks which block to add; in simple mode it adds an always outcome at once.
		string output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#2.Click", Edit, Outcomes, AddBlock, "call UIScenarioEditor_Comp_Event_SelectConditionType_Window.ClickClose",
			Back, "call UIScenarioEditor_EventItem#1.Click", Edit, "call UIScenarioEditor_EventMenuButton#5.Click", Outcomes, AddBlock));
		// This searches the whole output, because the chooser opens in Tricky's part of the run.
		Assert.Contains("-- opened UIScenarioEditor_Comp_Event_SelectConditionType_Window", output);
		Assert.Contains("Float(Clone)#1/textIpt: input \"3\"", Step(output, "call UIScenarioEditor_EventMenuButton#5.Click"));
		Assert.Contains("Float(Clone)#2/textIpt: input \"-1\"", Step(output, "call UIScenarioEditor_EventMenuButton#5.Click"));
		string simpleAdd = Step(output, AddBlock);
		// No "-- opened" marker means Simple's Add opened no window.
		Assert.DoesNotContain("-- opened", simpleAdd);
		Assert.Contains("effects/table/000. Statement 1/effect/summary: \"Empty\"", simpleAdd);
		Assert.Equal("", app.ErrorLines());
	}

	/// <summary>
	/// The left side is built with three rows: Infectivity; + 2 with a closing bracket; * 3.
	/// Operator items 1 and 3 give + and *, and the right side is the literal 10 with comparison
	/// item 4, &gt;. The result reads (Infectivity + 2) * 3 &gt; 10. A second statement, random(1,
	/// 9) &lt; 4, uses comparison item 3.
	/// </summary>
	[Fact]
	public void AndAndOrConditionsAreEditedInTheExpressionEditorWithOperatorsBracketsAndNumbers()
	{
		using var app = new App();
		// The two ClickedNewRow calls add rows 2 and 3 on the left, so ExpressionEditorRow#4 is
		// the right side's only row.
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Add, Edit, Advanced, Conditions,
			AddBlock, "toggle container/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"call ExpressionEditorSubpanel#1.ToggleAdvanced true", "call ExpressionEditorSubpanel#1.ClickedNewRow", "call ExpressionEditorSubpanel#1.ClickedNewRow",
			"call ExpressionEditorRow#1.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#3.Click", PickInfectivity,
			"call ExpressionEditorRow#2.ClickChangeOperator", "call UIScenarioEditor_SelectionItem#1.Click",
			"call ExpressionEditorRow#2.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type 2. Expression Row/literalEditor/input 2",
			"call ExpressionEditorRow#2.ClickChangeClosedBracket", "call UIScenarioEditor_SelectionItem#2.Click",
			"call ExpressionEditorRow#3.ClickChangeOperator", "call UIScenarioEditor_SelectionItem#3.Click",
			"call ExpressionEditorRow#3.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type 3. Expression Row/literalEditor/input 3",
			"call ExpressionEditorRow#4.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type rightExpression/table/1. Expression Row/literalEditor/input 10",
			"call UIScenarioEditor_Comp_Event_Comparison.ClickChange", "call UIScenarioEditor_SelectionItem#4.Click", "show",
			"call UIScenarioEditor_Event_Condition_Expression_Window.ClickApply",
			// an or into the selected and, then its second expression: a random number
			AddBlock, "call UIScenarioEditor_SelectionItem#2.Click", AddBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"toggle subconditions/table/001. Statement 2/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"call ExpressionEditorRow#1.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#2.Click", "type randomEditor/minimum 1", "type randomEditor/maximum 9",
			"call ExpressionEditorRow#2.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type literalEditor/input 4",
			"call UIScenarioEditor_Comp_Event_Comparison.ClickChange", "call UIScenarioEditor_SelectionItem#3.Click",
			"call UIScenarioEditor_Event_Condition_Expression_Window.ClickApply", SaveAs("UIScenarioEditor_EventCore_Window", "Expr")));
		// "show" is a command here only so the preview label can be read before Apply.
		Assert.Contains("equationPreviewLbl: \"(Infectivity + 2) * 3 > 10\"", Step(output, "show"));
		Assert.Equal("", app.ErrorLines());
		string events = EventsFile(app, "Expr");
		// Every operator used, including the or that joins the two statements, is saved as a
		// CombineOp attribute.
		foreach (var op in new[] { "OR", "GREATER_THAN", "MULTIPLY", "PLUS", "LESS_THAN" })
			Assert.Contains("<Cond CombineOp=\"" + op + "\"", events);
		// Item 2 of row 1's variable picker gives the random value, saved as whole numbers from 1
		// to 9.
		Assert.Contains("<RandomVal IsFloat=\"false\" Min=\"1\" Max=\"9\" />", events);

		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#1.Click", Edit, Conditions));
		string conditions = Step(output, Conditions);
		Assert.Contains("Statement 1/expressions/subconditions/table/000. Statement 1/condition/summary: \"(Infectivity + 2) * 3 > 10\"", conditions);
		Assert.Contains("Statement 1/expressions/subconditions/table/001. Statement 2/condition/summary: \"random(1, 9) < 4\"", conditions);
		Assert.Contains("001. Statement 2/description: \"And\"", conditions);
	}

	/// <summary>
	/// Opens the disease lab first; Skip(2) drops the Create and CreateNew steps that were already
	/// done. Event "Later" is made first, then the second event gets a tech trigger condition
	/// (items 1 and 2 triggered, item 3 untriggered) and an event trigger condition with Later
	/// untriggered.
	/// </summary>
	[Fact]
	public void TraitAndEventTriggersAreChosenFromTheirLists()
	{
		using var app = new App();
		string output = app.Run(Commands("call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew", "call UIScenarioEditor_Home_Window.ClickDiseaseLab",
			NewScenarioEventsLab.Skip(2).ToArray(), Add, Edit, "type textIpt Later", Back, Add, Edit, Conditions,
			AddBlock, "toggle container/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#2.Click",
			"call UIScenarioEditor_Event_Condition_TechTriggers_Window.ClickOpenTriggeredList", "call UIScenarioEditor_SelectionItem#1.Click", "call UIScenarioEditor_SelectionItem#2.Click",
			"call UIScenarioEditor_Event_Condition_SelectTechTriggers_Window.ClickClose",
			"call UIScenarioEditor_Event_Condition_TechTriggers_Window.ClickOpenUntriggeredList", "call UIScenarioEditor_SelectionItem#3.Click",
			"call UIScenarioEditor_Event_Condition_SelectTechTriggers_Window.ClickClose", "call UIScenarioEditor_Event_Condition_TechTriggers_Window.ClickApply",
			AddBlock, "toggle container/table/001. Statement 2/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#3.Click",
			"call UIScenarioEditor_Event_Condition_EventTriggers_Window.ClickOpenUntriggeredList", "call UIScenarioEditor_SelectionItem#1.Click",
			"call UIScenarioEditor_Event_Condition_SelectEventTriggers_Window.ClickClose", "call UIScenarioEditor_Event_Condition_EventTriggers_Window.ClickApply",
			SaveAs("UIScenarioEditor_EventCore_Window", "Triggers")));
		// By the time the untriggered list opens, the triggered label lists the two display names
		// picked.
		Assert.Contains("triggeredLbl: \"Air 1, Air 2\"", Step(output, "call UIScenarioEditor_Event_Condition_TechTriggers_Window.ClickOpenUntriggeredList"));
		Assert.Equal("", app.ErrorLines());
		string events = EventsFile(app, "Triggers");
		// The file stores tech ids, not display names: "Air 1" is saved as air_1.
		Assert.Contains("<TechVal isTriggered=\"true\" tech=\"air_1\" />", events);
		Assert.Contains("<TechVal isTriggered=\"false\" tech=\"cold_resistance_1\" />", events);
		Assert.Contains("<EventVal isTriggered=\"false\" event=\"Later\" />", events);

		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#2.Click", Edit, Conditions));
		string conditions = Step(output, Conditions);
		// Reopened, the summaries show the stored ids rather than the display names.
		Assert.Contains("000. Statement 1/expressions/subconditions/inlineCondition/summary: \"tech: triggered(air_1, air_2) untriggered(cold_resistance_1)\"", conditions);
		Assert.Contains("001. Statement 2/expressions/subconditions/inlineCondition/summary: \"event: triggered() untriggered(Later)\"", conditions);
	}

	[Fact]
	public void IfElseIfElseAndAlwaysOutcomesWithAConditionAndANewsPopupWithItsImage()
	{
		using var app = new App();
		string picked = Path.Combine(app.DataPath, "outbreak.png");
		// Puts an image file in app.DataPath so that the later "pick" command can choose it as the
		// upload.
		File.WriteAllBytes(picked, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAYAAAD+Bd/7AAAAEklEQVR4nGP4z8DwHx9mGAoKAP3CX6FlCOtUAAAAAElFTkSuQmCC"));
		// The condition window's Add and Delete are named once, since the checks below look them
		// up by occurrence.
		const string ConditionAdd = "call UIScenarioEditor_Event_Outcome_Condition_Window.ClickAdd", ConditionDelete = "call UIScenarioEditor_Event_Outcome_Condition_Window.ClickDelete";
		// the second event of the list, not the first (a simple one)
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Add, "call UIScenarioEditor_EventItem#2.Click", Edit, Advanced, Outcomes,
			AddBlock, "call UIScenarioEditor_SelectionItem#2.Click", AddBlock, "call UIScenarioEditor_SelectionItem#3.Click",
			AddBlock, "call UIScenarioEditor_SelectionItem#4.Click", AddBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			// the if's condition, in the condition window: two rows, an or joined to the selected first, which is deleted; a local row added and deleted
			"toggle container/table/000. Statement 1/condition/handle on", EditBlock, ConditionAdd, ConditionAdd, "call UIScenarioEditor_SelectionItem#1.Click",
			"toggle globalConditionsPanel/container/table/000. Statement 1/selectionHandle/handle on", ConditionAdd, "call UIScenarioEditor_SelectionItem#2.Click",
			ConditionDelete, "call AlertWindow.ClickYes", "call UIScenarioEditor_EventSubMenuButton#2.Click", ConditionAdd,
			"toggle localConditionsPanel/container/table/000. Statement 1/selectionHandle/handle on", ConditionDelete, "call AlertWindow.ClickYes",
			"call UIScenarioEditor_EventSubMenuButton#1.Click",
			"toggle globalConditionsPanel/container/table/000. Statement 1/selectionHandle/handle on", "call UIScenarioEditor_Event_Outcome_Condition_Window.ClickEdit",
			"call UIScenarioEditor_SelectionItem#1.Click", "call ExpressionEditorRow#1.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#3.Click", PickInfectivity,
			"call ExpressionEditorRow#2.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#1.Click", "type literalEditor/input 7",
			"call UIScenarioEditor_Event_Condition_Expression_Window.ClickApply", "call UIScenarioEditor_Event_Outcome_Condition_Window.ClickApply",
			// the if's news popup with an uploaded image
			"toggle container/table/000. Statement 1/effects/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#2.Click",
			"type Text(Clone)/textIpt Outbreak", "call UIScenarioEditor_Comp_IconSelect.ClickChange", "call UIScenarioEditor_ChooseIcon_Window.ClickUpload", "pick " + picked,
			"call UIScenarioEditor_Comp_Toggle#1.DoClickOff", "call UIScenarioEditor_Comp_Toggle#1.DoClickOn", "call UIScenarioEditor_LabMenuButton#2.Click",
			"type LongText(Clone)/textIpt Spreading", "call UIScenarioEditor_Comp_Toggle#1.DoClickOff", "call UIScenarioEditor_Comp_Toggle#1.DoClickOn",
			"call UIScenarioEditor_Event_Outcome_NewsTrigger_Window.ClickApply",
			"toggle elses/table/000. Statement 2/effects/table/000. Statement 1/selectionHandle/handle on", Assign(3, "2"),
			"toggle elses/table/001. Statement 3/effects/table/000. Statement 1/selectionHandle/handle on", Assign(1, "0"),
			"toggle container/table/003. Statement 4/effects/table/000. Statement 1/selectionHandle/handle on", Assign(2, "1"),
			SaveAs("UIScenarioEditor_EventCore_Window", "Outcomes")));
		Assert.Equal("", app.ErrorLines());
		// the event's own advanced mode asks the second row's type; the or joins the selected row; the local add needs no choice
		Assert.Contains("-- opened UIScenarioEditor_Comp_Event_SelectConditionType_Window", Step(output, ConditionAdd, 2));
		Assert.Contains("globalConditionsPanel/container/table/000. Statement 1/expressions/subconditions/table/001. Statement 2/description: \"Or\"",
			Step(output, "call UIScenarioEditor_SelectionItem#2.Click", 2));
		// Without an index, this is the last ConditionAdd, the one in the local panel.
		Assert.DoesNotContain("-- opened", Step(output, ConditionAdd));
		// a deleted row leaves this window with no selection and the event editor with its own
		string deleted = Step(output, "call AlertWindow.ClickYes");
		// The screen text is cut at the condition window's header: the part before it belongs to
		// the event editor, the part after it to the condition window.
		int conditionWindow = deleted.IndexOf("[UIScenarioEditor_Event_Outcome_Condition_Window");
		Assert.Contains("editBtn: button\n", deleted.Substring(0, conditionWindow));
		Assert.Contains("deleteBtn: button (off)", deleted.Substring(conditionWindow));
		// the global panel's picker offers the global variables
		Assert.Contains("mainLbl: \"Population (3)\"", Step(output, "call UIScenarioEditor_SelectionItem#3.Click", 2));
		string events = EventsFile(app, "Outcomes");
		// Reads every LogicalOp value in file order: the text before the first match is skipped,
		// and each piece is cut at its next quote.
		Assert.Equal(new[] { "IF", "ELSEIF", "ELSE", "ALWAYS" }, events.Split("LogicalOp=\"").Skip(1).Select(p => p.Substring(0, p.IndexOf('"'))));
		Assert.Contains("<PopupIcon>outbreak.png</PopupIcon>", events);
		Assert.Contains("<NewsMessage OnlyIfNotNoticed=\"false\">Spreading<", events);
		// The uploaded image is copied into the saved scenario's folder under its own file name.
		Assert.True(File.Exists(Path.Combine(app.Files, "scenarios", "Outcomes", "outbreak.png")));

		// Reopened, the if already has its else: another is refused.
		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#2.Click", Edit, Outcomes,
			"toggle container/table/000. Statement 1/selectionHandle/handle on", AddBlock, "call UIScenarioEditor_SelectionItem#4.Click",
			"call UIScenarioEditor_EventCore_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave"));
		// After an else is refused and the scenario saved again, the file still has exactly the
		// four outcomes in the same order.
		Assert.Equal(new[] { "IF", "ELSEIF", "ELSE", "ALWAYS" }, EventsFile(app, "Outcomes").Split("LogicalOp=\"").Skip(1).Select(p => p.Substring(0, p.IndexOf('"'))));
		string outcomes = Step(output, Outcomes);
		Assert.Contains("000. Statement 1/condition/summary: \"Infectivity = 7 and \"", outcomes);
		Assert.Contains("000. Statement 1/effects/table/000. Statement 1/effect/summary: \"Outbreak\"", outcomes);
		Assert.Contains("elses/table/000. Statement 2/effects/table/000. Statement 1/effect/summary: \"Infectivity -= 2\"", outcomes);
		Assert.Contains("elses/table/001. Statement 3/effects/table/000. Statement 1/effect/summary: \"Infectivity = 0\"", outcomes);
		Assert.Contains("003. Statement 4/effects/table/000. Statement 1/effect/summary: \"Infectivity += 1\"", outcomes);
	}

	/// <summary>
	/// Two always outcomes get news popups titled First and Second. With block 1 selected,
	/// MoveDown, Duplicate, MoveUp and Delete are each checked by the titles in screen order, and
	/// the final order is checked again after reopening.
	/// </summary>
	[Fact]
	public void BlocksMoveUpAndDownAndAreDuplicatedAndDeleted()
	{
		using var app = new App();
		// Builds the effect path from the block index, so "00" + block is right only for blocks 0
		// to 9. For example, News(1, "Second") targets "container/table/001. Statement 2".
		string[] News(int block, string title) => new[] { "toggle container/table/00" + block + ". Statement " + (block + 1) + "/effects/table/000. Statement 1/selectionHandle/handle on",
			EditBlock, "call UIScenarioEditor_SelectionItem#2.Click", "type Text(Clone)/textIpt " + title, "call UIScenarioEditor_Event_Outcome_NewsTrigger_Window.ClickApply" };
		// each looked at a frame later, when the panel has relabelled its blocks
		string[] Op(string button) => new[] { "call UIScenarioEditor_EventCore_Window.Click" + button, "wait 0.1" };
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Add, Edit, Outcomes, AddBlock, AddBlock, News(0, "First"), News(1, "Second"),
			"toggle container/table/000. Statement 1/selectionHandle/handle on", Op("MoveDown"), Op("Duplicate"), Op("MoveUp"),
			"call UIScenarioEditor_EventCore_Window.ClickDelete", "call AlertWindow.ClickYes", "wait 0.1",
			SaveAs("UIScenarioEditor_EventCore_Window", "Blocks")));
		// Collects each line holding effect/summary and joins the text inside its first pair of
		// quotes, in screen order.
		string Titles(string screen) => string.Join(",", screen.Split('\n').Where(l => l.Contains("effect/summary")).Select(l => l.Split('"')[1]));
		// The first wait follows MoveDown: First has moved below Second.
		Assert.Equal("Second,First", Titles(Step(output, "wait 0.1", 1)));
		// Duplicate puts the copy right after the selected First.
		Assert.Equal("Second,First,First", Titles(Step(output, "wait 0.1", 2)));
		// MoveUp took the selected First back to the top, and the selection followed it there.
		Assert.Contains("000. Statement 1/selectionHandle/handle: toggle on", Step(output, "wait 0.1", 3));
		Assert.Equal("First,Second,First", Titles(Step(output, "wait 0.1", 3)));
		// Without an index, this is the wait after Delete, which removed the selected top block.
		Assert.Equal("Second,First", Titles(Step(output, "wait 0.1")));
		Assert.Equal("", app.ErrorLines());

		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#1.Click", Edit, Outcomes));
		// The order left by the moves and the delete is what was saved and reopened.
		Assert.Equal("Second,First", Titles(Step(output, Outcomes)));
	}

	[Fact]
	public void AYesOrNoConditionOnTheCountryKeepsItsVariableWhenReopenedAndSavedAgain()
	{
		using var app = new App();
		// Item 4 of the first category in the variable picker is a yes/no country variable;
		// switching the expression toggle on stores True.
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Add, Edit, "call UIScenarioEditor_EventMenuButton#3.Click",
			AddBlock, "toggle container/table/000. Statement 1/selectionHandle/handle on", EditBlock, "call UIScenarioEditor_SelectionItem#1.Click",
			"call ExpressionEditorRow#1.ClickChangeVariable", "call UIScenarioEditor_SelectionItem#3.Click",
			"call UIScenarioEditor_TreeCategoryItem#1.Click", "call UIScenarioEditor_TreeItem#4.Click", "call UIScenarioEditor_Comp_Event_Select_Variable_Window.ClickedApply",
			"call UIScenarioEditor_Comp_Event_Expression_Toggle.DoClickOn", "call UIScenarioEditor_Event_Condition_Expression_Window.ClickApply",
			SaveAs("UIScenarioEditor_EventCore_Window", "Wealth")));
		// For a yes/no variable, the value shows as a switch with labels, and its off label reads
		// "Not Wealthy".
		Assert.Contains("off_onLbl: \"Not Wealthy\"", Step(output, "call UIScenarioEditor_Comp_Event_Select_Variable_Window.ClickedApply"));
		// The exact saved line is kept so that the same text can be checked after the first save
		// and after the reopen and save.
		const string saved = "<Cond Target=\"COUNTRY\" Field=\"wealthy\" Comp=\"EQUALS\" MapOp=\"NONE\" SumOp=\"NONE\" Val=\"True\" />";
		Assert.Contains(saved, EventsFile(app, "Wealth"));

		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#1.Click", Edit, "call UIScenarioEditor_EventMenuButton#3.Click", Back,
			"call UIScenarioEditor_EventsList_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSave"));
		Assert.Contains("inlineCondition/summary: \"Wealthy Country = True\"", Step(output, "call UIScenarioEditor_EventMenuButton#3.Click"));
		Assert.Contains(saved, EventsFile(app, "Wealth"));
		Assert.Equal("", app.ErrorLines());

		// A stored not-equal condition opens in the editor with its own comparator.
		File.WriteAllText(Path.Combine(app.Files, "scenarios", "Wealth", "events.txt"), EventsFile(app, "Wealth").Replace("Comp=\"EQUALS\"", "Comp=\"NOT_EQUAL\""));
		output = app.Run(Commands(ReopenEventsList, "call UIScenarioEditor_EventItem#1.Click", Edit, "call UIScenarioEditor_EventMenuButton#3.Click",
			"toggle container/table/000. Statement 1/selectionHandle/handle on", EditBlock));
		Assert.Contains("comparatorLabelNonNumeric: \"≠\"", Step(output, EditBlock));
	}

	[Fact]
	public void AnEditedEventADeletedEventAndDeleteAllAskBeforeClosingUnsaved()
	{
		using var app = new App();
		// Exit opens the options menu and chooses Exit; SaveAgain answers No to the question, then
		// saves and closes the confirmation.
		string[] Exit = { "call UIScenarioEditor_EventsList_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickExit" };
		string[] SaveAgain = { "call AlertWindow.ClickNo", "call UIScenarioEditor_Options_Window.ClickSave", "call ScenarioSavedConfirmationWindow.ClickOK" };
		// Three changes follow the first save: an added outcome block, a deleted event, and Delete
		// All. Exit runs after each one, and SaveAgain saves in between, so each question comes
		// from one change only.
		string output = app.Run(Commands(NewScenarioEventsLab, Add, Add, SaveAs("UIScenarioEditor_EventsList_Window", "Edits"), Edit, Outcomes, AddBlock, Back, Exit, SaveAgain,
			"call UIScenarioEditor_EventItem#1.Click", "call UIScenarioEditor_EventsList_Window.ClickDeleteEvent", "call AlertWindow.ClickYes", Exit, SaveAgain,
			"call UIScenarioEditor_EventsList_Window.ClickDeleteAllEvents", "call AlertWindow.ClickYes", Exit));
		// Exit[1] occurs three times: occurrences 1 and 2 follow the added block and the deleted
		// event, and no index gives the last one, after Delete All.
		Assert.Contains("messageLbl: \"Close without saving?\"", Step(output, Exit[1], 1));
		Assert.Contains("messageLbl: \"Close without saving?\"", Step(output, Exit[1], 2));
		Assert.Contains("messageLbl: \"Close without saving?\"", Step(output, Exit[1]));
	}
}
