using System.Diagnostics;

/// <summary>Runs the program as a user does: the start command, with commands typed on standard input.</summary>
public sealed class App : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "sc-test-" + Guid.NewGuid().ToString("N"));

	/// <summary>Where the code's hosts point (a Server's Hosts), or null.</summary>
	public string Hosts;

	/// <summary>More of the device's environment for the runs (UNITY_OFFLINE, say).</summary>
	public readonly Dictionary<string, string> Env = new();

	public App() { Directory.CreateDirectory(DataPath); }

	/// <summary>Starts the program, types the commands and quit, and gives what it printed.</summary>
	public string Run(params string[] commands) => Launch(commands.Append("quit"));

	/// <summary>Runs the program and ends it without quit, as Android ends an app (OnApplicationQuit does not run).</summary>
	public string RunKilled(params string[] commands) => Launch(commands);

	string Launch(IEnumerable<string> commands)
	{
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "ScenarioCreator.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		psi.Environment["UNITY_DATA_PATH"] = DataPath;
		if (Hosts != null) psi.Environment["UNITY_HOSTS"] = Hosts;
		foreach (var e in Env) psi.Environment[e.Key] = e.Value;
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		foreach (var c in commands) p.StandardInput.WriteLine(c);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		Assert.True(p.WaitForExit(120000), "the program did not end");
		Errors = err.Result;
		Assert.True(p.ExitCode == 0, "exit code " + p.ExitCode + "\n" + Errors);
		return output;
	}

	/// <summary>What the last run wrote to standard error.</summary>
	public string Errors { get; private set; }

	/// <summary>The errors and exceptions that the last run logged.</summary>
	public string ErrorLines() => string.Join("\n", Errors.Split('\n').Where(l => l.StartsWith("Error") || l.StartsWith("Exception")));

	public string Files => Path.Combine(DataPath, "files");

	/// <summary>What the program printed for a run of that command: its n-th (from 1), else its last.</summary>
	public static string Step(string output, string command, int n = 0)
	{
		string head = "> " + command + "\n";
		int i = n == 0 ? output.LastIndexOf(head) : -1;
		for (int k = 0; k < n && (k == 0 || i >= 0); k++) i = output.IndexOf(head, i + 1);
		Assert.True(i >= 0, command + " was not run" + (n > 0 ? " " + n + " times" : "") + "\n" + output);
		int end = output.IndexOf("\n> ", i + 1);
		return end < 0 ? output.Substring(i) : output.Substring(i, end - i);
	}

	/// <summary>What the program printed from the last run of that command on.</summary>
	public static string After(string screen, string command) => screen.Substring(screen.LastIndexOf("> " + command));

	public static string[] Steps(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();

	/// <summary>From an editor window with a menu: saves the open scenario under that name.</summary>
	public static string[] SaveAs(string window, string name) => new[] { "call " + window + ".ClickMenu", "call UIScenarioEditor_Options_Window.ClickSaveAs",
		"type filenameIpt " + name, "call UIScenarioEditor_SaveAs_Window.ClickSave", "call ScenarioSavedConfirmationWindow.ClickOK" };

	/// <summary>Creates a scenario with those labs on and saves it under that name with Save &amp; Exit, back to the main menu.</summary>
	public static string[] SaveNew(string name, params string[] labs) => Steps(new[] { "call MainMenuWindow.ClickCreate", "call CreateMenuWindow.ClickCreateNew" },
		labs.Select(l => "call UIScenarioEditor_Home_Window.Click" + l + "Lab"), new[] { "call UIScenarioEditor_Home_Window.ClickMenu",
		"call UIScenarioEditor_Options_Window.ClickSaveAndExit", "type filenameIpt " + name, "call UIScenarioEditor_SaveAs_Window.ClickSave",
		"call ScenarioSavedConfirmationWindow.ClickOK" });

	public void Dispose() { try { Directory.Delete(DataPath, true); } catch (IOException) { } }
}
