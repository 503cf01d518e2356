// Stands in for the scenario server: the account and scenario requests of src/User.cs, with real stored accounts.
// Start: dotnet run --project stubs/ScenarioServer -- --urls http://127.0.0.1:5099 [--data FOLDER]
// Accounts are kept in FOLDER/accounts.json (FOLDER: --data, else SCENARIO_SERVER_DATA, else data/ beside the program).
// It cannot verify a purchase: every request that carries a purchase receipt is refused.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Features;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

string dataDir = app.Configuration["data"] ?? Environment.GetEnvironmentVariable("SCENARIO_SERVER_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
string accountsFile = Path.Combine(dataDir, "accounts.json");
Directory.CreateDirectory(dataDir);
var accounts = File.Exists(accountsFile) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(accountsFile)) : new List<Account>();
var sessions = new Dictionary<string, Account>();
var gate = new object();
const int MaxPublished = 3;
const int MaxBackups = 3;
const string PurchaseRefused = "purchase could not be verified";

void Save() => File.WriteAllText(accountsFile, JsonSerializer.Serialize(accounts, new JsonSerializerOptions { WriteIndented = true }));
string Hash(string salt, string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));
Account ByEmail(string email) => accounts.Find(a => string.Equals(a.email, email, StringComparison.OrdinalIgnoreCase));
Account BySession(string sid) => sid != null && sessions.TryGetValue(sid, out var a) ? a : null;
IResult Error(string text) => Results.Json(new { ok = false, error = text });
bool IsPublic(JsonNode s) => (int?)s?["visibility"] == 0;

app.MapPost("/account/register", async (HttpRequest req) =>
{
	var form = await req.ReadFormAsync();
	string email = form["email"], username = form["username"], password = form["password"];
	lock (gate)
	{
		if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
			return Error("email and password are needed");
		if (ByEmail(email) != null)
			return Error("this email is already registered");
		string salt = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
		var account = new Account { id = accounts.Count == 0 ? 1 : accounts.Max(a => a.id) + 1, email = email, username = username ?? "", salt = salt, hash = Hash(salt, password) };
		accounts.Add(account);
		Save();
		return Results.Json(new { ok = true, username = account.username, uid = account.id });
	}
});

app.MapPost("/account/login", async (HttpRequest req) =>
{
	var form = await req.ReadFormAsync();
	string email = form["email"], password = form["password"];
	lock (gate)
	{
		var account = ByEmail(email);
		if (account == null || account.hash != Hash(account.salt, password ?? ""))
			return Error("wrong email or password");
		string sid = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
		sessions[sid] = account;
		return Results.Json(new { ok = true, username = account.username, uid = account.id, sid });
	}
});

IResult KnownEmail(string email, string message)
{
	lock (gate)
		return ByEmail(email) == null ? Error("no account with this email") : Results.Json(new { ok = true, message });
}
app.MapGet("/account/forgot", (string email) => KnownEmail(email, "a password reset email has been sent"));
app.MapGet("/account/reconfirm", (string email) => KnownEmail(email, "the confirmation email has been sent again"));

app.MapGet("/account/logout", (string email) =>
{
	lock (gate)
	{
		var account = ByEmail(email);
		if (account == null)
			return Error("no account with this email");
		foreach (var sid in sessions.Where(s => s.Value == account).Select(s => s.Key).ToList())
			sessions.Remove(sid);
		return Results.Json(new { ok = true });
	}
});

app.MapGet("/plague/scenarios/creator/info", (string sid) =>
{
	lock (gate)
	{
		var account = BySession(sid);
		if (account == null)
			return Error("not logged in");
		return Results.Json(new
		{
			ok = true,
			maxPublishedScenarios = MaxPublished,
			maxUnpublishedScenarios = MaxBackups,
			numPublishedScenarios = account.scenarios.Count(IsPublic),
			numUnpublishedScenarios = account.scenarios.Count(s => !IsPublic(s)),
		});
	}
});

app.MapGet("/plague/scenarios", (string sid, int? from) =>
{
	lock (gate)
	{
		var account = BySession(sid);
		if (account == null)
			return Results.Json(new { ok = false, error = "not logged in", totalResults = 0, scenarioMetaDataArray = new JsonNode[0] });
		return Results.Json(new { ok = true, totalResults = account.scenarios.Count, scenarioMetaDataArray = account.scenarios.Skip(from ?? 0).Take(10) });
	}
});

// Create (metadata), ?type=data (zip) and ?type=icon: each carries the purchase receipt, so each is refused and nothing is stored.
app.MapPost("/plague/scenarios", (string sid) =>
{
	lock (gate)
		return BySession(sid) == null ? Error("not logged in") : Error(PurchaseRefused);
});

app.MapPost("/plague/scenarios_delete", async (HttpRequest req, string sid) =>
{
	var form = await req.ReadFormAsync();
	lock (gate)
	{
		var account = BySession(sid);
		if (account == null)
			return Error("not logged in");
		var scenario = account.scenarios.Find(s => s?["uniqId"]?.ToString() == form["id"].ToString());
		if (scenario == null)
			return Error("no scenario with this id");
		account.scenarios.Remove(scenario);
		Save();
		return Results.Json(new { ok = true, updated = 1 });
	}
});

// Download carries the purchase receipt: always refused. User.cs reads only www.error here, so the refusal is an HTTP error.
app.MapPost("/plague/scenarios_download", (HttpContext ctx) =>
{
	ctx.Response.StatusCode = 403;
	ctx.Features.Get<IHttpResponseFeature>().ReasonPhrase = PurchaseRefused;
	return Error(PurchaseRefused);
});

app.Run();

class Account
{
	public int id { get; set; }
	public string email { get; set; }
	public string username { get; set; }
	public string salt { get; set; }
	public string hash { get; set; }
	public List<JsonNode> scenarios { get; set; } = new List<JsonNode>();
}
