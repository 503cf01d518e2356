/*
 * Tests the account windows end to end: each test starts a Server, points a fresh App at it
 * through Hosts, and runs the program with "call" and "type" commands. The printed output is cut
 * per command with Step. The server's state is checked apart from the app with direct HTTP calls
 * to its account routes. Runs of one App share its DataPath, so prefs saved by one run, such as
 * the logged-in email, are seen by the next.
 */
using System.Net.Http;

/// <summary>The account jobs of the settings and log-in windows, each from the start with the server stand-in running.</summary>
public class AccountTests
{
	/// <summary>
	/// One client shared by every test; the helpers block on .Result, so each call finishes before
	/// the next command.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	/// <summary>The server's address, from its Hosts entry.</summary>
	internal static string Url(Server server) => server.Hosts.Substring(server.Hosts.IndexOf('=') + 1);

	/// <summary>
	/// The form pairs go out URL-encoded; the body is returned whatever the status, so refusals
	/// such as "wrong email or password" can be asserted as text.
	/// </summary>
	internal static string Post(string url, params (string, string)[] form) =>
		http.PostAsync(url, new FormUrlEncodedContent(form.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)))).Result.Content.ReadAsStringAsync().Result;

	/// <summary>
	/// GetStringAsync throws on a non-success status, failing the test there.
	/// </summary>
	internal static string Get(string url) => http.GetStringAsync(url).Result;

	/// <summary>A new account on the server (password "secret"); gives its email.</summary>
	internal static string NewAccount(Server server)
	{
		// A "N" Guid is 32 hex digits, so every call yields an address no earlier account has
		// used.
		string email = Guid.NewGuid().ToString("N") + "@test.example";
		// The account is made over HTTP, not through the app, so the tests that use it start
		// logged out.
		Assert.Contains("\"ok\":true", Post(Url(server) + "/account/register", ("email", email), ("username", "tester"), ("password", "secret")));
		return email;
	}

	/// <summary>Logs in from the settings window, then closes it.</summary>
	internal static string[] LogIn(string email, string password = "secret") => new[] {
		"call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickLogIn", "type emailIpt " + email, "type passwordIpt " + password,
		"call LogInWindow.ClickLogIn", "call SettingsWindow.ClickClose" };

	[Fact]
	public void RegisterCreatesTheAccountThenRefusesTheSameEmail()
	{
		// The using declarations dispose in reverse order, so the app's data folder goes before
		// the server.
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = Guid.NewGuid().ToString("N") + "@test.example";
		string[] register = { "call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickRegister", "type emailIpt " + email, "type usernameIpt newbie",
			"type password1Ipt secret", "type password2Ipt secret", "call RegisterWindow.ClickRegister" };
		// Step takes the last run of the command, here the only one.
		string output = Step(app.Run(register), "call RegisterWindow.ClickRegister");
		Assert.Contains("-- opened RegisterConfirmEmailWindow", output);
		// Logging in directly proves the account exists under the username typed into the window.
		Assert.Contains("\"username\":\"newbie\"", Post(Url(server) + "/account/login", ("email", email), ("password", "secret")));

		// The same registration again, in a new run, must be refused; the log-in window is then
		// reached from the register window.
		output = app.Run(register.Concat(new[] { "call AccountAlertWindow.ClickClose", "call RegisterWindow.ClickLogIn", "type emailIpt " + email,
			"type passwordIpt secret", "call LogInWindow.ClickLogIn" }).ToArray());
		Assert.Contains("mainLbl: \"this email is already registered\"", Step(output, "call RegisterWindow.ClickRegister"));
		Assert.DoesNotContain("RegisterConfirmEmailWindow", Step(output, "call RegisterWindow.ClickRegister"));
		// Logged in from the register window, the settings show the user.
		Assert.Contains("profileLbl: \"Logged in as newbie\"", Step(output, "call LogInWindow.ClickLogIn"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void RegisterWindowRefusesAnIncompleteForm()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = Guid.NewGuid().ToString("N") + "@test.example";
		const string register = "call RegisterWindow.ClickRegister", close = "call AccountAlertWindow.ClickClose";
		// Each ClickRegister is followed by closing its alert; the form is filled one field at a
		// time, so each press meets the next check: empty email, empty username, a two-letter
		// password, then "secret" against "secreT". Username "x" passes, as the alerts show.
		string output = app.Run("call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickRegister", register, close,
			"type emailIpt " + email, register, close,
			"type usernameIpt x", "type password1Ipt ab", "type password2Ipt ab", register, close,
			"type password1Ipt secret", "type password2Ipt secreT", register, close);
		// Distinct keeps each alert once in the order first shown, so the assertion checks both
		// which alerts came and their order.
		var alerts = output.Split('\n').Where(l => l.Contains("mainLbl:")).Distinct().ToArray();
		Assert.Equal(new[] { "  mainLbl: \"Invalid email\"", "  mainLbl: \"Invalid username\"", "  mainLbl: \"Password must be at least 3 characters\"", "  mainLbl: \"Passwords do not match!\"" }, alerts);
		Assert.DoesNotContain("RegisteringWindow", output);
		// No account was created, so the server refuses that email.
		Assert.Contains("\"error\":\"wrong email or password\"", Post(Url(server) + "/account/login", ("email", email), ("password", "secret")));
	}

	[Fact]
	public void LogInShowsTheUserAndLogsInAgainAtTheNextStart()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		// Take(5) stops LogIn before it closes the settings: a wrong password, its alert closed,
		// then the right password and a second ClickLogIn, whose output Step gives.
		string output = app.Run(LogIn(email, "wrong").Take(5).Append("call AccountAlertWindow.ClickClose").Concat(new[] { "type passwordIpt secret", "call LogInWindow.ClickLogIn" }).ToArray());
		Assert.Contains("mainLbl: \"wrong email or password\"", output);
		output = Step(output, "call LogInWindow.ClickLogIn");
		Assert.Contains("profileLbl: \"Logged in as tester\"", output);
		Assert.DoesNotContain("[LogInWindow", output);
		// The logged-in email is written to the prefs file in DataPath, which the next run reads.
		Assert.Contains("\"userEmail\":\"s:" + email + "\"", File.ReadAllText(Path.Combine(app.DataPath, "prefs")));

		// A new process with the same DataPath shows the user logged in without any log-in steps.
		output = Step(app.Run("call MainMenuWindow.ClickSettings"), "call MainMenuWindow.ClickSettings");
		Assert.Contains("profileLbl: \"Logged in as tester\"", output);
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void LogInWithTheServerUnreachableSaysSo()
	{
		// No Server is started; Hosts names an address with no server behind it, and the app must
		// answer with an alert, not an error.
		using var app = new App { Hosts = "s.scenarios.example=http://127.0.0.1:1" };
		Assert.Contains("-- opened AccountAlertWindow", Step(app.Run(LogIn("nobody@test.example").Take(5).ToArray()), "call LogInWindow.ClickLogIn"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void ForgotPasswordAndResendConfirmationSendTheirRequest()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		// The unknown email is refused first; after its alert is closed, the real email gets the
		// reset, then the resend confirmation request is sent.
		string output = app.Run("call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickLogIn",
			"call LogInWindow.ClickForgottenPassword", "type ForgotPasswordWindow(Clone)/emailIpt nobody@test.example", "call ForgotPasswordWindow.ClickSubmit",
			"call AccountAlertWindow.ClickClose", "type ForgotPasswordWindow(Clone)/emailIpt " + email, "call ForgotPasswordWindow.ClickSubmit",
			"call ForgotPasswordSubmissionWindow.ClickProceed",
			"call LogInWindow.ClickResendConfirmation", "type ResendConfirmationWindow(Clone)/emailIpt " + email, "call ResendConfirmationWindow.ClickSubmit");
		int refused = output.IndexOf("mainLbl: \"no account with this email\"");
		// refused > 0 also fails a missing message (-1); IndexOf finds the first ClickClose, so
		// the refusal must come before it.
		Assert.True(refused > 0 && refused < output.IndexOf("> call AccountAlertWindow.ClickClose"), output);
		Assert.Contains("mainLbl: \"A password reset email has been sent.\"", Step(output, "call ForgotPasswordWindow.ClickSubmit"));
		Assert.Contains("mainLbl: \"A confirmation email has been sent.\"", Step(output, "call ResendConfirmationWindow.ClickSubmit"));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void LogOutClearsTheSessionAndTellsTheServer()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		// A second session opened directly on the server, to check that the app's logout ends it
		// too.
		string sid = System.Text.Json.JsonDocument.Parse(Post(Url(server) + "/account/login", ("email", email), ("password", "secret"))).RootElement.GetProperty("sid").GetString();
		// LogIn closes the settings, so they are opened again to log out, then once more to see
		// the result, which Step takes as the last ClickSettings.
		string output = app.Run(LogIn(email).Concat(new[] { "call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickLogOut", "call MainMenuWindow.ClickSettings" }).ToArray());
		Assert.Contains("logInBtn: button", Step(output, "call MainMenuWindow.ClickSettings"));
		Assert.DoesNotContain("Logged in as", Step(output, "call MainMenuWindow.ClickSettings"));
		Assert.DoesNotContain("userEmail", File.ReadAllText(Path.Combine(app.DataPath, "prefs")));
		// The logout ends every session of the account, this other one too.
		Assert.Contains("not logged in", Get(Url(server) + "/plague/scenarios/creator/info?sid=" + sid));

		// A later run reads the cleared prefs and is still logged out.
		Assert.DoesNotContain("Logged in as", app.Run("call MainMenuWindow.ClickSettings"));

		// With a scenario open the settings window stays open, and shows the user logged out.
		output = app.Run(LogIn(email).Concat(new[] { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew",
			"call UIScenarioEditor_Home_Window.ClickMenu", "call UIScenarioEditor_Options_Window.ClickSettings", "call SettingsWindow.ClickLogOut" }).ToArray());
		Assert.Contains("logInBtn: button", Step(output, "call SettingsWindow.ClickLogOut"));
		Assert.DoesNotContain("Logged in as", Step(output, "call SettingsWindow.ClickLogOut"));
	}

	[Fact]
	public void TermsAreAskedAtTheFirstPublishAndKeptUntilLogOut()
	{
		using var server = new Server();
		using var app = new App { Hosts = server.Hosts };
		string email = NewAccount(server);
		string[] publish = { "call MainMenuWindow.ClickShare", "call ShareMenuWindow.ClickPublish" };
		// The first publish asks for the terms; after ClickAgree the second opens the publish
		// window, which Step finds as the last ClickPublish.
		string output = app.Run(LogIn(email).Concat(publish).Append("call TermsWindow.ClickAgree").Concat(publish).ToArray());
		Assert.Contains("-- opened TermsWindow", output.Substring(0, output.IndexOf("> call TermsWindow.ClickAgree")));
		Assert.Contains("-- opened PublishScenarioWindow", Step(output, "call ShareMenuWindow.ClickPublish"));

		// A later run, still logged in from prefs, opens the backup window.
		output = app.Run(new[] { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickBackup" });
		Assert.Contains("-- opened BackupScenarioWindow", output);

		// After logging out and in again, the terms are asked for anew.
		output = app.Run(new[] { "call MainMenuWindow.ClickSettings", "call SettingsWindow.ClickLogOut" }.Concat(LogIn(email)).Concat(publish).ToArray());
		Assert.Contains("-- opened TermsWindow", Step(output, "call ShareMenuWindow.ClickPublish"));
		Assert.Equal("", app.ErrorLines());
	}
}
