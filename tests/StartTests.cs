/// <summary>
/// Checks that a start shows the loading window before the main menu, and that Settings then opens
/// while the main menu is still listed, with no error lines.
/// </summary>
public class StartTests
{
	[Fact]
	public void StartShowsLoadingThenMainMenuAndSettings()
	{
		using var app = new App();
		string output = app.Run("call MainMenuWindow.ClickSettings");
		int loading = output.IndexOf("-- opened InitialLoadingWindow");
		int menu = output.IndexOf("-- opened MainMenuWindow");
		Assert.True(loading >= 0 && menu > loading, output);
		string afterClick = output.Substring(output.IndexOf("> call MainMenuWindow.ClickSettings"));
		Assert.Contains("[SettingsWindow", afterClick);
		Assert.Contains("[MainMenuWindow", afterClick);
		Assert.Equal("", app.ErrorLines());
	}
}
