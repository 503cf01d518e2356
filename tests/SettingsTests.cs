/// <summary>The settings switches and the about, flag, merch and terms windows, driven as a user does.</summary>
public class SettingsTests
{
	/// <summary>
	/// Reads the prefs file afresh, so each check sees what the finished run wrote; switches are
	/// stored as "i:0" or "i:1".
	/// </summary>
	static string Prefs(App app) => File.ReadAllText(Path.Combine(app.DataPath, "prefs"));

	[Fact]
	public void SwitchesAreKeptForTheNextStart()
	{
		using var app = new App();
		// Toggles #1, #2 and #3 are sound, music and auto-save, as the three checks below pair
		// them.
		app.Run("call MainMenuWindow.ClickSettings", "call AudioToggle#1.DoClickOff", "call AudioToggle#2.DoClickOff", "call AudioToggle#3.DoClickOff");
		Assert.Contains("\"isSoundOn\":\"i:0\"", Prefs(app));
		Assert.Contains("\"isMusicOn\":\"i:0\"", Prefs(app));
		Assert.Contains("\"isAutoSaveOn\":\"i:0\"", Prefs(app));

		// Off keeps a switch off, and On sets it on, pressed twice too.
		app.Run("call MainMenuWindow.ClickSettings", "call AudioToggle#1.DoClickOff", "call AudioToggle#1.DoClickOn", "call AudioToggle#2.DoClickOn",
			"call AudioToggle#3.DoClickOn", "call AudioToggle#3.DoClickOn");
		Assert.Contains("\"isSoundOn\":\"i:1\"", Prefs(app));
		Assert.Contains("\"isMusicOn\":\"i:1\"", Prefs(app));
		// Off then On ends on, and pressing On twice still leaves the switch on.
		Assert.Contains("\"isAutoSaveOn\":\"i:1\"", Prefs(app));
		Assert.Equal("", app.ErrorLines());
	}

	[Fact]
	public void AutoSaveSwitchDecidesWhetherTheTimedSaveRuns()
	{
		using var app = new App();
		// RunKilled stops the app after the wait instead of closing it, so only a timed save could
		// have made the auto-save folder; with the switch off there is none.
		app.RunKilled("call MainMenuWindow.ClickSettings", "call AudioToggle#3.DoClickOff", "call SettingsWindow.ClickClose", "call MainMenuWindow.ClickCreate",
			"call CreateMenuWindow.ClickCreateNew", "call UIScenarioEditor_Home_Window.ClickEventsLab", "wait 130");
		Assert.False(Directory.Exists(Path.Combine(app.Files, "scenarios", "__autosave__")));
	}

	[Fact]
	public void AboutFlagAndMerchHandTheirLinksToTheDeviceAndTermsShow()
	{
		using var app = new App();
		// Each link is only handed to the device, and the checks find it in OpenURL lines of the
		// output.
		string output = app.Run("call MainMenuWindow.ClickAbout", "call AboutWindow.ClickContact", "call AboutWindow.ClickRateUs", "call AboutWindow.ClickFacebook",
			"call AboutWindow.ClickTwitter", "call AboutWindow.ClickTerms", "call TermsWindow.ClickClose", "call AboutWindow.ClickClose",
			"call MainMenuWindow.ClickFlag", "call FlagWindow.ClickGetItNow", "call FlagWindow.ClickClose", "call MainMenuWindow.ClickMerch", "call MerchWindow.ClickGetIt", "call MerchWindow.ClickClose");
		Assert.Contains("OpenURL: mailto:support@studio.example?subject=Android%20Scenario%20Creator", output);
		Assert.Contains("OpenURL: market://details?id=com.talleria.scenariocreator", output);
		Assert.Contains("OpenURL: https://www.facebook.com/ExampleStudio/", output);
		Assert.Contains("OpenURL: https://twitter.com/ExampleStudio", output);
		// These two are looked up in the step that opened them, tying each link to its own button.
		Assert.Contains("OpenURL: https://studio.example/merch", Step(output, "call MerchWindow.ClickGetIt"));
		Assert.Contains("OpenURL: market://details?id=com.example.scenariogame", Step(output, "call FlagWindow.ClickGetItNow"));
		string terms = Step(output, "call AboutWindow.ClickTerms");
		Assert.Contains("bodyLbl: \"By using the scenario creator you agree to these terms.", terms);
		Assert.Contains("closeBtn: button", terms);
		// Closing the terms leaves no TermsWindow listed in that step's output.
		Assert.DoesNotContain("[TermsWindow", Step(output, "call TermsWindow.ClickClose"));
		Assert.Contains("[MerchWindow", Step(output, "call MainMenuWindow.ClickMerch"));
		Assert.Equal("", app.ErrorLines());
	}
}
