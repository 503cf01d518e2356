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
	public string Run(params string[] commands)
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
		p.StandardInput.WriteLine("quit");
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

	public void Dispose() { try { Directory.Delete(DataPath, true); } catch (IOException) { } }
}
