/*
 * Runs the account-bound scenario jobs against a scenario server from Server, logging in with the
 * AccountTests helpers and agreeing to the terms first. Publish, backup and download go through
 * the app's windows, and the server turns each upload or download down; Stored then asks the
 * server directly for the account's scenarios. Tests that seed accounts get a server process of
 * their own, whose data folder they also read. Logged-out and offline runs check which window each
 * job opens instead.
 */
using static AccountTests;

/// <summary>The server scenario jobs of a logged-in user who has agreed to the terms: publish, back up, download, unpublish, delete, and the debug scenario manager.</summary>
public class ServerScenarioTests
{
	/// <summary>
	/// The label the app shows when the server turns an upload down; publish and backup both expect
	/// it.
	/// </summary>
	const string Refused = "mainLbl: \"purchase could not be verified\"";

	/// <summary>
	/// Agrees through the publish path, so the later publish and backup steps of the same run go
	/// past the terms window.
	/// </summary>
	static readonly string[] AgreeToTerms = { "call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish", "call TermsWindow.ClickAgree" };

	/// <summary>The scenarios that the server stores for that account.</summary>
	static string Stored(string url, string email)
	{
		// Logs in by form post and takes the session id from the JSON reply's sid; Seeded's
		// account stores the hex SHA-256 of its salt "00" followed by "secret", so this log-in
		// matches it.
		string sid = System.Text.Json.JsonDocument.Parse(Post(url + "/account/login", ("email", email), ("password", "secret"))).RootElement.GetProperty("sid").GetString();
		return Get(url + "/plague/scenarios?sid=" + sid);
	}

	/// <summary>A server stand-in of the test's own, seeded with an account (password "secret") holding a published and a backed-up scenario.</summary>
	static Server Seeded(string email) => new Server("[{\"id\":1,\"email\":\"" + email + "\",\"username\":\"tester\",\"salt\":\"00\",\"hash\":\"" +
		Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes("00secret"))) + "\",\"scenarios\":[" +
		"{\"uniqId\":101,\"filename\":\"Pub1\",\"title\":\"Published One\",\"visibility\":0,\"dateUpdated\":\"01/03/2026 10:00:00\"}," +
		"{\"uniqId\":102,\"filename\":\"Back1\",\"title\":\"Backup One\",\"visibility\":2,\"dateUpdated\":\"01/04/2026 10:00:00\"}]}]");

	[Fact]
	public void PublishAndBackupShowTheSlotsAndTheUploadIsRefused()
	{
		// With no accounts given, Server uses the host named in UNITY_HOSTS when set, else starts
		// its own on a free loopback port and waits until it accepts connections.
		using var server = new Server();
		// Setting Hosts from the server routes the app's requests to it.
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		// Saving Plague1 first gives the publish and backup pickers a local scenario to choose.
		string output = app.Run(SaveNew("Plague1").Concat(LogIn(email)).Concat(AgreeToTerms).Concat(new[] {
			"call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish", "call PublishScenario_ScenarioEntry#2.Click",
			"call LoadScenario_ScenarioEntry.Click", "call SelectPublishScenarioWindow.ClickPublish", "call AccountAlertWindow.ClickClose",
			"call PublishScenarioWindow.ClickBack", "call ShareMenuWindow.ClickHome", "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup",
			"call PublishScenario_ScenarioEntry.Click", "call LoadScenario_ScenarioEntry.Click", "call SelectBackupScenarioWindow.ClickBackup" }).ToArray());
		// Three slots on one page: the third is empty and there is no fourth.
		string slots = Step(output, "call ShareMenuWindow.ClickPublish");
		Assert.Contains("pageTxt: \"Page 1/1\"", slots);
		Assert.Contains("scenarioEntry#3/nameLbl: \"Empty Slot\"", slots);
		Assert.DoesNotContain("scenarioEntry#4", slots);
		Assert.Contains("filenameLbl: \"Plague1\"", Step(output, "call PublishScenario_ScenarioEntry#2.Click"));
		// The same step opens the publishing window and then shows the refusal, so the upload
		// reaches the server before it is turned down.
		Assert.Contains("-- opened PublishingWindow", Step(output, "call SelectPublishScenarioWindow.ClickPublish"));
		Assert.Contains(Refused, Step(output, "call SelectPublishScenarioWindow.ClickPublish"));
		Assert.Contains("-- opened SelectBackupScenarioWindow", Step(output, "call PublishScenario_ScenarioEntry.Click"));
		Assert.Contains("-- opened BackupWindow", Step(output, "call SelectBackupScenarioWindow.ClickBackup"));
		Assert.Contains(Refused, Step(output, "call SelectBackupScenarioWindow.ClickBackup"));
		// Neither refused upload left a scenario stored for the account.
		Assert.Contains("\"totalResults\":0", Stored(Url(server), email));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void DownloadOfABackupIsRefused()
	{
		string email = Guid.NewGuid().ToString("N") + "@test.example";
		// With accounts given, Server ignores UNITY_HOSTS and starts its own process on its own
		// data folder, holding one published and one backed-up scenario.
		using var server = Seeded(email);
		using var app = new App { Hosts = server.Hosts };
		string output = app.Run(LogIn(email).Concat(AgreeToTerms).Concat(new[] {
			"call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup", "call PublishScenario_ScenarioEntry.Click",
			"call BackupScenarioInfoWindow.ClickManage", "call UIScenarioEditor_Backup_Manage_Window.ClickDownload" }).ToArray());
		// Only the visibility-2 entry, Backup One, is listed as a backup.
		Assert.Contains("scenarioEntry#1/nameLbl: \"Backup One\"", Step(output, "call CreateMenuWindow.ClickBackup"));
		output = Step(output, "call UIScenarioEditor_Backup_Manage_Window.ClickDownload");
		Assert.Contains("-- opened DownloadingWindow", output);
		// The refusal shows the 403 status ahead of the message.
		Assert.Contains("mainLbl: \"403 purchase could not be verified\"", output);
		// The refused download creates no local folder under the backup's filename.
		Assert.False(Directory.Exists(Path.Combine(app.Files, "scenarios", "Back1")));
	}

	[Fact]
	public void UnpublishAndDeleteRemoveTheStoredScenarios()
	{
		string email = Guid.NewGuid().ToString("N") + "@test.example";
		using var server = Seeded(email);
		using var app = new App { Hosts = server.Hosts };
		string output = app.Run(LogIn(email).Concat(AgreeToTerms).Concat(new[] {
			"call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish", "call AlertWindow.ClickNo", "call PublishScenario_ScenarioEntry.Click",
			"call PublishedScenarioInfoWindow.ClickUnpublish", "call AlertWindow.ClickYes",
			"call PublishScenarioWindow.ClickBack", "call ShareMenuWindow.ClickHome", "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup",
			"call PublishScenario_ScenarioEntry.Click", "call BackupScenarioInfoWindow.ClickManage", "call UIScenarioEditor_Backup_Manage_Window.ClickDelete",
			"call AlertWindow.ClickYes" }).ToArray());
		// Occurrence 1 is the publish list's entry; the lookup below without a number finds the
		// backup list's entry, Backup One.
		Assert.Contains("titleLbl: \"Published One\"", Step(output, "call PublishScenario_ScenarioEntry.Click", 1));
		string unpublish = Step(output, "call AlertWindow.ClickYes", 1);
		Assert.Contains("-- opened UnpublishingWindow", unpublish);
		// After unpublishing, the slot the scenario held shows Empty Slot.
		Assert.Contains("scenarioEntry#1/nameLbl: \"Empty Slot\"", unpublish);
		Assert.Contains("titleLbl: \"Backup One\"", Step(output, "call PublishScenario_ScenarioEntry.Click"));
		string delete = Step(output, "call AlertWindow.ClickYes");
		Assert.Contains("-- opened DeleteWindow", delete);
		Assert.Contains("scenarioEntry#1/nameLbl: \"Empty Slot\"", delete);
		Assert.Contains("\"totalResults\":0", Stored(Url(server), email));
		// The server's own accounts.json, read from its data folder, ends with an empty scenario
		// list; the match depends on that file's spacing.
		Assert.Contains("\"scenarios\": []", File.ReadAllText(Path.Combine(server.Data, "accounts.json")));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void DebugScenarioManagerRunsItsActions()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		string output = app.Run(SaveNew("Plague1").Concat(LogIn(email)).Concat(new[] {
			"call MainMenuWindow.ClickDebugScenarios", "call UIScenarioManager_ScenarioEntry.ClickMore", "call UIScenarioManagerWindow.ClickCopy",
			"call UIScenarioManager_ScenarioEntry#2.ClickMore", "call UIScenarioManagerWindow.ClickRename", "type scenarioEntryPrefab(Clone)#2/filenameIpt Renamed",
			"call UIScenarioManager_ScenarioEntry#2.ClickMore", "call UIScenarioManagerWindow.ClickSave",
			"call UIScenarioManager_ScenarioEntry#2.ClickMore", "call UIScenarioManagerWindow.ClickShare",
			"call UIScenarioManager_ScenarioEntry#2.ClickMore", "call UIScenarioManagerWindow.ClickDelete",
			"call UIScenarioManager_ScenarioEntry.ClickEdit" }).ToArray());
		Assert.Contains("filenameLbl: \"[0] Plague1\"", Step(output, "call MainMenuWindow.ClickDebugScenarios"));
		// Copy adds an entry #2 whose name carries the suffix _Copy1.
		Assert.Contains("#2/filenameLbl: \"[0] Plague1_Copy1\"", Step(output, "call UIScenarioManagerWindow.ClickCopy"));
		Assert.Contains("#2/filenameLbl: \"Renamed\"", Step(output, "type scenarioEntryPrefab(Clone)#2/filenameIpt Renamed"));
		// After Save and Share on the renamed entry, its file sits in the share folder under the
		// new name.
		Assert.True(File.Exists(Path.Combine(app.Files, "share", "Renamed.plagueinc")));
		Assert.DoesNotContain("Renamed", Step(output, "call UIScenarioManagerWindow.ClickDelete"));
		// Deleting the renamed copy removes its folder too, leaving only Plague1's.
		Assert.Equal(new[] { "Plague1" }, Directory.GetDirectories(Path.Combine(app.Files, "scenarios")).Select(Path.GetFileName));
		Assert.Contains("-- opened UIScenarioEditor_Home_Window", Step(output, "call UIScenarioManager_ScenarioEntry.ClickEdit"));
		// None of the manager's actions left a scenario stored on the server.
		Assert.Contains("\"totalResults\":0", Stored(Url(server), email));
		Assert.Equal("", app.ErrorLines());

		// More scenarios than the list's first pool of twenty entries are all listed.
		for (int i = 2; i <= 21; i++)
			foreach (string file in Directory.GetFiles(Path.Combine(app.Files, "scenarios", "Plague1")))
				File.Copy(file, Path.Combine(Directory.CreateDirectory(Path.Combine(app.Files, "scenarios", "Plague" + i)).FullName, Path.GetFileName(file)));
		// Plague2 to Plague21 are twenty copies, so with Plague1 the list has 21 entries and an
		// entry #21 must appear; this run reuses the first run's files.
		Assert.Contains("#21/filenameLbl: \"[0] Plague", app.Run("call MainMenuWindow.ClickDebugScenarios"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void LoggedOutPublishAndBackupSendToRegisterThenLogIn()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		// Terms agreed on this device, logged out (as when the log-in at start failed).
		File.WriteAllText(Path.Combine(app.DataPath, "prefs"), "{\"hasAgreedToTerms\":\"i:1\"}");
		string output = app.Run("call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish", "call RegisterWindow.ClickLogIn",
			"call LogInWindow.ClickBack", "call ShareMenuWindow.ClickHome", "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup",
			"call RegisterWindow.ClickLogIn", "type emailIpt " + email, "type passwordIpt secret", "call LogInWindow.ClickLogIn");
		Assert.Contains("-- opened RegisterWindow", Step(output, "call ShareMenuWindow.ClickPublish"));
		// Occurrence 1 is the log-in reached from publish, which Back then leaves.
		Assert.Contains("-- opened LogInWindow", Step(output, "call RegisterWindow.ClickLogIn", 1));
		Assert.Contains("-- opened RegisterWindow", Step(output, "call CreateMenuWindow.ClickBackup"));
		// Logging in from the backup path goes on to the backup window the user asked for.
		Assert.Contains("-- opened BackupScenarioWindow", Step(output, "call LogInWindow.ClickLogIn"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void OfflinePublishAndBackupSayThereIsNoInternet()
	{
		using var app = new App();
		// Set before Run so the app starts without a network; no Server is needed.
		app.Env["UNITY_OFFLINE"] = "1";
		string output = app.Run("call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish", "call NoInternetWindow.ClickClose",
			"call ShareMenuWindow.ClickHome", "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup");
		Assert.Contains("-- opened NoInternetWindow", Step(output, "call ShareMenuWindow.ClickPublish"));
		Assert.Contains("-- opened NoInternetWindow", Step(output, "call CreateMenuWindow.ClickBackup"));
	}
}
