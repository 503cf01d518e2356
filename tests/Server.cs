using System.Diagnostics;
using System.Net.Sockets;
using System.Reflection;

/// <summary>The scenario server stand-in for the tests that need it: the one that UNITY_HOSTS names (.ci/run starts it), else one started here;
/// one started here on its own data folder when the test seeds its accounts.</summary>
public sealed class Server : IDisposable
{
	Process process;
	public readonly string Hosts;

	/// <summary>The data folder of a server started here.</summary>
	public readonly string Data = Path.Combine(Path.GetTempPath(), "sc-server-" + Guid.NewGuid().ToString("N"));

	/// <summary>accounts: the accounts.json that the server starts with.</summary>
	public Server(string accounts = null)
	{
		Hosts = accounts == null ? Environment.GetEnvironmentVariable("UNITY_HOSTS") : null;
		if (!string.IsNullOrEmpty(Hosts)) return;
		if (accounts != null)
		{
			Directory.CreateDirectory(Data);
			File.WriteAllText(Path.Combine(Data, "accounts.json"), accounts);
		}
		var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
		listener.Start();
		int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		string root = typeof(Server).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value;
		var psi = new ProcessStartInfo("dotnet", $"run --no-build --project \"{root}/stubs/ScenarioServer\" -- --urls http://127.0.0.1:{port} --data \"{Data}\"")
		{ RedirectStandardOutput = true, RedirectStandardError = true };
		process = Process.Start(psi);
		Hosts = "s.scenarios.example=http://127.0.0.1:" + port;
		for (int i = 0; i < 100; i++)
		{
			try { using var c = new TcpClient("127.0.0.1", port); return; }
			catch (SocketException) { Thread.Sleep(200); }
		}
		throw new Exception("the server stand-in did not start");
	}

	public void Dispose()
	{
		if (process != null && !process.HasExited) process.Kill(true);
	}
}
