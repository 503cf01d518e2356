/*
 * Keeps the signed-in account and the local and server scenario lists, and talks to a web service
 * through Unity's WWW to handle accounts and to upload, list, download and delete scenarios. Init
 * builds one shared instance on first use of me. It loads scenarios from disk and, if PlayerPrefs
 * holds saved credentials, starts LogIn. Requests run as coroutines on ScenarioCreator.instance
 * and report back through static events, not return values. Login must come first, because it sets
 * the sessionId that the scenario requests send. Uploads are chained: metadata first, then the
 * zip, then an optional icon, and only then are the published or backup lists updated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;

public class User
{

	private const string BASE_URL = "https://s.scenarios.example/";

	//User Info
	public string email { get; private set; }
	public string username { get; private set; }
	public int userId { get; private set; }
	/// <summary>
	/// A null sessionId means logged out. isLoggedIn reads only this field, and LogOutCo sets it
	/// back to null.
	/// </summary>
	public string sessionId { get; private set; }

	private static User _me;
	/// <summary>
	/// The first read calls Init, which also loads local scenarios and may start a login coroutine,
	/// so ScenarioCreator.instance must already exist when me is first touched.
	/// </summary>
	public static User me
	{
		get
		{
			if (_me == null)
			{
				Init();
			}
			return _me;
		}
	}

	/// <summary>
	/// Adds User-Agent to the given dictionary, or to a new one when given null, and returns that
	/// same dictionary. Dictionary.Add throws if the key is already there, so a dictionary must not
	/// pass through here twice.
	/// </summary>
	public static Dictionary<string, string> GetHeaders(Dictionary<string, string> headers)
	{
		if (headers == null)
			headers = new Dictionary<string, string>();

		headers.Add("User-Agent", "scenario creator android");
		return headers;
	}

	public bool isLoggedIn { get { return sessionId != null; } }
	/// <summary>
	/// Filled by GetScenarioInfoCo. FetchScenariosCo reads its counts to work out paging, which is
	/// why LogIn waits for the info request before fetching.
	/// </summary>
	private ScenarioInfoResponse scenarioInfoResp;

	//Actions
	public static event System.Action<string> onError;
	public static event System.Action<User> onLogIn;
	public static event System.Action<string> onForgotPassword;
	public static event System.Action<string> onForgotPasswordError;
	public static event System.Action<string> onRegister;
	/// <summary>
	/// Listeners get the list object itself: sometimes the live scenarios or publishedScenarios
	/// list, sometimes a new one-item list. The update type tells them which case it is.
	/// </summary>
	public static event System.Action<List<CustomScenario>, CustomScenario.UpdateType> onScenariosUpdated;
	public static event System.Action<User> onUserStatusChange;

	/// <summary>
	/// _me is assigned before me is read, so the getter does not call Init again. Calling Init a
	/// second time replaces the instance and drops its login state.
	/// </summary>
	public static void Init()
	{
		Debug.Log("Init!");
		_me = new User();
		me.LoadLocalScenarios();

		// Auto-login depends only on the saved email key. A missing password is sent as an empty
		// string.
		if (PlayerPrefs.HasKey("userEmail"))
		{
			ScenarioCreator.instance.StartCoroutine(me.LogIn(PlayerPrefs.GetString("userEmail", string.Empty), PlayerPrefs.GetString("userPassword", string.Empty)));
		}
	}

	//Logging In & Out
	public IEnumerator Register(string email, string username, string password)
	{
		WWWForm postData = new WWWForm();
		postData.AddField("email", email);
		postData.AddField("username", username);
		postData.AddField("password", password);

		// Passing a body makes this a POST. The form's own headers go through GetHeaders so that
		// User-Agent is added to them.
		WWW www = new WWW(BASE_URL + "account/register", postData.data, GetHeaders(postData.headers));
		Debug.Log("www.url:" + www.url);
		yield return www;
		Debug.Log("www.text:" + www.text);
		if (www.text != null)
		{
			RegisterResponse response = JsonUtility.FromJson<RegisterResponse>(www.text);

			// A null parse result falls back to the transport error text, which may itself be
			// null.
			if (response == null) {
				if (onError != null)
					onError(www.error);
			}
			else if (!response.ok) {
				if (onError != null)
					onError(response.error);
			}
			else {
				// Success only shows a message. No session is stored, so the user still has to
				// call LogIn after activating.
				if (onRegister != null)
					onRegister("Please check your email for activation!");
			}
		}
		else
		{
			Debug.LogError("www.error:" + www.error);
		}
	}

	public IEnumerator LogIn(string email, string password)
	{
		WWWForm postData = new WWWForm();
		postData.AddField("email", email);
		postData.AddField("password", password);
		
		WWW www = new WWW(BASE_URL + "account/login", postData.data, GetHeaders(postData.headers));
		yield return www;
		if (www.text != null)
		{
			LogInResponse response = JsonUtility.FromJson<LogInResponse>(www.text);
			
			if (response == null) {
				if (onError != null)
					onError(www.error);
			}
			else if (!response.ok) {
				if (onError != null)
					onError(response.error);
			}
			else {
				// The account fields are set before the credentials are saved, so the next Init
				// logs in again on its own.
				this.email = email;
				username = response.username;
				userId = response.uid;
				sessionId = response.sid;
				PlayerPrefs.SetString("userEmail", email);
				PlayerPrefs.SetString("userPassword", password);
				// Waits for the info request so scenarioInfoResp is filled before paging starts.
				// The fetch itself is not awaited, so onLogIn fires while pages may still be
				// loading.
				yield return ScenarioCreator.instance.StartCoroutine(GetScenarioInfoCo());
				ScenarioCreator.instance.StartCoroutine(FetchScenariosCo());
				if (onLogIn != null)
					onLogIn(me);
				if (onUserStatusChange != null)
					onUserStatusChange(me);
			}
		}
		else
		{
			// A null body counts as a failed request and is reported with the transport error.
			if (onError != null)
				onError(www.error);
			Debug.LogError("www.error:" + www.error);
		}
	}

	public void GetScenarioInfo()
	{
		ScenarioCreator.instance.StartCoroutine(GetScenarioInfoCo());
	}

	private IEnumerator GetScenarioInfoCo()
	{
		// This GET sends no extra headers. Its result replaces the default scenarioServerLimit of
		// 3 with the server's maxPublishedScenarios.
		WWW www = new WWW(BASE_URL + "plague/scenarios/creator/info?sid=" + sessionId);
		yield return www;
		if (www.text != null)
		{
			scenarioInfoResp = JsonUtility.FromJson<ScenarioInfoResponse>(www.text);
			scenarioServerLimit = scenarioInfoResp.maxPublishedScenarios;
		}
	}

	public IEnumerator ForgotPassword(string email)
	{
		WWW www = new WWW(BASE_URL + "account/forgot?email=" + email, null, GetHeaders(null));
		yield return www;
		if (www.text != null)
		{
			// Only ok and error are read from the LogInResponse shape. On success, the text of the
			// error field is what gets passed to onForgotPassword.
			LogInResponse response = JsonUtility.FromJson<LogInResponse>(www.text);

            if (response == null) {
                if (onForgotPasswordError != null)
					onForgotPasswordError(www.error);
			}
			else if (!response.ok) {
				if (onForgotPasswordError != null)
					onForgotPasswordError(response.error);
			}
			else {
				if (onForgotPassword != null)
					onForgotPassword(response.error);
			}
		}
		else {
			if (onForgotPasswordError != null)
				onForgotPasswordError(www.error);
		}
	}

	/// <summary>
	/// StartCoroutine runs LogOutCo up to its first yield right away, so the state is already
	/// cleared and the events already raised before the window check below.
	/// </summary>
	public void LogOut()
	{
		ScenarioCreator.instance.StartCoroutine(LogOutCo());
		if (ScenarioCreator.instance.currentScenario == null)
		{
			Window window = WindowManager.instance.GetCurrentWindow();

			//dirty but works for now
			if (window is SettingsWindow)
			{
				(window as SettingsWindow).CloseToMainMenu();
			}
		}
	}

	private IEnumerator LogOutCo()
	{
		// The request is built while email still holds the old value, so the logout call carries
		// it. The local state is then cleared without waiting for the server's reply, and that
		// reply is never read.
		WWW www = new WWW("https://s.scenarios.example/account/logout?email=" + email, null, GetHeaders(null));
		email = null;
		username = null;
		sessionId = null;
		PlayerPrefs.DeleteKey("userEmail");
		PlayerPrefs.DeleteKey("userPassword");
		// Clears the terms flag, so the next account has to accept the terms again.
		UnagreeToTerms();

		if (onUserStatusChange != null)
			onUserStatusChange(me);

		// An empty list with UpdateType.None tells listeners to drop any scenarios they show.
		if (onScenariosUpdated != null)
			onScenariosUpdated(new List<CustomScenario>(), CustomScenario.UpdateType.None);

		yield return www;
	}

	public void ResendConfirmation(string _email)
	{
		ScenarioCreator.instance.StartCoroutine(ResendConfirmationCo(_email));	
	}

	/// <summary>
	/// Uses the same success and error events as ForgotPassword, so listeners can't tell the two
	/// requests apart.
	/// </summary>
	private IEnumerator ResendConfirmationCo(string _email)
	{
		WWW www = new WWW(BASE_URL + "account/reconfirm?email=" + _email, null, GetHeaders(null));
		yield return www;
		if (www.text != null)
		{
			LogInResponse response = JsonUtility.FromJson<LogInResponse>(www.text);
			
			if (response == null) {
				if (onForgotPasswordError != null)
					onForgotPasswordError(www.error);
			}
			else if (!response.ok) {
				if (onForgotPasswordError != null)
					onForgotPasswordError(response.error);
			}
			else {
				if (onForgotPassword != null)
					onForgotPassword(response.error);
			}
		}
		else {
			if (onForgotPasswordError != null)
				onForgotPasswordError(www.error);
		}
	}

	//misc
	public const string TERMS_KEY = "hasAgreedToTerms";
	/// <summary>
	/// Only whether the key exists matters; the stored value 1 is never read.
	/// </summary>
	public bool HasAgreedToTerms() { return PlayerPrefs.HasKey( TERMS_KEY ); }

	public void AgreeToTerms() { PlayerPrefs.SetInt(TERMS_KEY,  1); }
	public void UnagreeToTerms() { PlayerPrefs.DeleteKey(TERMS_KEY); }

	public const string RATING_PROMPT = "hasSeenRatingPrompt";
	public bool HasSeenRatingPrompt() { return PlayerPrefs.HasKey( RATING_PROMPT ); }

	public void SeenRatingPrompt() { PlayerPrefs.SetInt(RATING_PROMPT,  1); }
	public void UnseeRatingPrompt() { PlayerPrefs.DeleteKey(RATING_PROMPT); }

	public void ShowRatingPrompt()
	{
		// Marks the prompt as seen before opening it, so it counts as shown whether the user says
		// yes or no.
		SeenRatingPrompt();
		WindowManager.instance.OpenWindowOverlay<AlertWindow>( new AlertWindowParams()
		{
			message = CLocalisationManager.GetText("UI_Rating_Prompt_Description"),
			yesText = CLocalisationManager.GetText("UI_Rating_Prompt_Yes"),
			noText = CLocalisationManager.GetText("UI_Rating_Prompt_No"),
			yesFunc = ScenarioCreator.instance.RateApp
		} );
	}

	//Scenarios
	public int scenarioServerLimit = 3;
	/// <summary>
	/// scenarios holds what is stored locally. publishedScenarios and backupScenarios hold shells
	/// built from server metadata and are split by visibility. allServerIds gathers every id seen
	/// by FetchScenarioSet, and FetchScenariosCo does not clear it.
	/// </summary>
	public List<CustomScenario> scenarios = new List<CustomScenario>();
	public List<CustomScenario> publishedScenarios = new List<CustomScenario>();
	public List<CustomScenario> backupScenarios = new List<CustomScenario>();
	public List<string> allServerIds = new List<string>();

	/// <summary>
	/// The new scenario is not added to any list. The caller must pass it to AddScenario or
	/// SaveScenario.
	/// </summary>
	public CustomScenario CreateNewScenario()
	{
		CustomScenario scenario = new CustomScenario();
		scenario.OnCreate();
		return scenario;
	}

	public void AddScenario(CustomScenario scenario, CustomScenario.UpdateType additionType)
	{
		scenarios.Add(scenario);

		// UpdateType.None adds without raising an event, which lets LoadLocalScenarios raise one
		// event for the whole batch.
		if (additionType != CustomScenario.UpdateType.None && onScenariosUpdated != null)
			onScenariosUpdated(new List<CustomScenario>() { scenario }, additionType);
	}

	public void RenameScenario(CustomScenario scenario, string newName)
	{
		// Other entries that already use newName are taken out of the list (not off disk), so the
		// list ends up with one scenario for that filename.
		scenarios.RemoveAll(_scenario => _scenario != scenario && _scenario.metaData.filename == newName);
		scenario.SetFilename(newName);

		if (onScenariosUpdated != null)
			onScenariosUpdated(new List<CustomScenario>() { scenario }, CustomScenario.UpdateType.Rename);
	}

	public CustomScenario DuplicateScenario(CustomScenario scenario, string presetFilename = "")
	{
		CustomScenario newScenario = scenario.Clone();

		string newFilename = presetFilename;
		// An empty preset picks a free name. For example, "Flu" becomes "Flu_Copy1", or
		// "Flu_Copy2" if a Flu_Copy1 folder already exists, and so on. A given preset skips this
		// search.
		if (newFilename.Length == 0)
		{
			newFilename = scenario.metaData.filename + "_Copy";
			int count = 1;
			while (Directory.Exists(CustomScenario.GetScenarioLocalStoragePath() + newFilename + count))
				++count;

			newFilename += count;
		}

		newScenario.SetFilename(newFilename, false);
		// Any scenario already stored or listed under the chosen name is deleted from disk and
		// from the list before the copy is made.
		if (CustomScenario.DoesScenarioExist(newFilename))
			CustomScenario.DeleteScenario(newFilename);
		scenarios.RemoveAll(_scenario => _scenario.metaData.filename == newFilename);

		string myPath = newScenario.GetMyStoragePath();
		Directory.CreateDirectory(myPath);

		// Copies only the top-level files of the source folder. Joining myPath with the file name
		// depends on GetMyStoragePath ending in a separator.
		string[] txtFiles = Directory.GetFiles(scenario.GetMyStoragePath());
		foreach (string filePath in txtFiles)
		{
			File.Copy(filePath, myPath+ Path.GetFileName(filePath));
		}

		AddScenario(newScenario, CustomScenario.UpdateType.Duplicate);

		return newScenario;
	}

	public void SaveScenario(CustomScenario scenario)
	{
		// Writes to disk first, then adds the scenario to the list only if it is not already
		// there. No event is raised.
		scenario.Save();

		if (!scenarios.Contains(scenario))
			scenarios.Add(scenario);
	}

	public void ImportScenario(string filePath)
	{
		CustomScenario newScenario = CustomScenario.Load(filePath);

		// A failed Load returns null and is ignored without any report.
		if (newScenario != null)
			AddScenario(newScenario, CustomScenario.UpdateType.New);
	}

	public void DeleteScenario(CustomScenario scenario)
	{
		// A scenario on the server that is not the same object as a backup entry is deleted on the
		// server first. The local delete then happens only if that request succeeds. Any other
		// scenario is deleted locally only.
		if (scenario.isOnServer && !backupScenarios.Contains(scenario))
			ScenarioCreator.instance.StartCoroutine(RemoveScenarioFromServerCo(scenario, true));
		else
			DeleteLocally(scenario);
	}

	public void DeleteLocally(CustomScenario scenario)
	{
		scenario.Delete();
		scenarios.Remove(scenario);

		if (onScenariosUpdated != null)
			onScenariosUpdated(new List<CustomScenario>() { scenario }, CustomScenario.UpdateType.Delete);
	}

	public bool CanStoreAnotherScenarioOnServer()
	{
		// Counts local scenarios flagged as on the server against the limit from the info request.
		// For example, with a limit of 3, two such scenarios return true and three return false.
		return GetScenariosOnServer().Count < scenarioServerLimit;
	}

	public List<CustomScenario> GetScenariosOnServer()
	{
		return scenarios.FindAll(_scenario => _scenario.isOnServer);
	}

	public List<CustomScenario> GetPublishedScenarios()
	{
		return publishedScenarios;
	}

	public List<CustomScenario> GetBackedupScenarios()
	{
		return backupScenarios;
	}

	public List<CustomScenario> GetUnpublishedScenarios()
	{
		// Returns every local scenario except the three reserved working filenames. It does not
		// look at publish state.
		return scenarios.FindAll(_scenario => _scenario.metaData.filename != "__autosave__" && _scenario.metaData.filename != "__temp__" && _scenario.metaData.filename != "__tester__");
	}

	public List<CustomScenario> GetUnpublishedScenariosByUniqueScenarioId(long uniqScenarioId)
	{
		// Same filter as above, but also requires the scenario's family id to match.
		return scenarios.FindAll(_scenario => _scenario.metaData.scenarioFamilyId == uniqScenarioId && _scenario.metaData.filename != "__autosave__" && _scenario.metaData.filename != "__temp__" && _scenario.metaData.filename != "__tester__");
	}

	public void LoadLocalScenarios()
	{
		// Rebuilds the list from each subfolder of the scenarios folder. Folders that fail to load
		// are skipped, and one Load event then carries the live list.
		scenarios.Clear();
		string[] files = Directory.GetDirectories(CustomScenario.GetScenarioLocalStoragePath());

		for (int i = 0; i < files.Length; i++)
		{
			CustomScenario scenario = CustomScenario.Load(files[i]);
			if (scenario != null)
				AddScenario(scenario, CustomScenario.UpdateType.None);
		}

		if (onScenariosUpdated != null)
			onScenariosUpdated(scenarios, CustomScenario.UpdateType.Load);
	}

	public IEnumerator FetchScenariosCo()
	{			
		publishedScenarios.Clear();
		backupScenarios.Clear();
		// Pages hold 10 items, and the loop runs fetches + 1 times. For example, 7 published plus
		// 16 unpublished is 23, and 23/10 is 2, so requests go out from 0, 10 and 20. A total of
		// exactly 20 also makes three requests, and the last one may come back empty.
		int fetches = (scenarioInfoResp.numPublishedScenarios + scenarioInfoResp.numUnpublishedScenarios) / 10;
		for (int i = 0; i <= fetches; i++)
		{
			// Each page is awaited, so pages are requested one after another and arrive in order.
			yield return ScenarioCreator.instance.StartCoroutine(FetchScenarioSet(i * 10));
		}
	}

	public IEnumerator FetchScenarioSet(int from)
	{			
		// Fetch all of our scenarios
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios?uid=" + userId + "&sid=" + sessionId + "&full=1&from=" + from, null, GetHeaders(null));
		yield return www;
		if (www.text != null)
		{
			// Each metadata entry becomes a shell CustomScenario with fresh ScenarioData that
			// holds only the title. Scenario content is not downloaded here.
			GetScenariosResponse response = JsonUtility.FromJson<GetScenariosResponse>(www.text);
			{
				foreach (CustomScenario.MetaData meta in response.scenarioMetaDataArray)
				{
					allServerIds.Add(meta.uniqId.ToString());
					CustomScenario scenario = new CustomScenario();
					scenario.scenarioData = new ScenarioData();
					scenario.scenarioData.Init(scenario);

					scenario.metaData = meta;
					scenario.scenarioData.title.ImportValue(scenario.metaData.title);
					// The icon loads in its own coroutine, so it may arrive after the event below
					// has fired.
					if (scenario.metaData.iconUrl.Length > 0)
						ScenarioCreator.instance.StartCoroutine(scenario.metaData.LoadIconCo());
					// Public goes to publishedScenarios; every other visibility goes to
					// backupScenarios.
					if (scenario.metaData.visibility == CustomScenario.Visibility.Public)
						publishedScenarios.Add(scenario);
					else
						backupScenarios.Add(scenario);
				}
			}
			// Fires once per page, and passes the local scenarios list rather than the fetched
			// lists.
			if (onScenariosUpdated != null)
				onScenariosUpdated(scenarios, CustomScenario.UpdateType.Populate);			
		}
	}

	public void StoreScenarioOnServer(CustomScenario scenario, CustomScenario replaceScenario)
	{
		ScenarioCreator.instance.StartCoroutine(StoreScenarioOnServerCo(scenario, replaceScenario));
	}

	public IEnumerator StoreScenarioOnServerCo(CustomScenario scenario, CustomScenario replaceScenario)
	{
		// A null replaceScenario means a new upload. Otherwise the server id is taken from the
		// replaced scenario, and its metadata is kept in existingMetaData so that
		// OnScenarioUploadComplete can restore the download, play and score counts.
		bool isNew = replaceScenario == null;
		// existingMetaData is one shared field, so it holds the snapshot from the most recently
		// started upload.
		existingMetaData = null;
		if (!isNew)
		{
			existingMetaData = replaceScenario.metaData.Clone();
			scenario.metaData.uniqId = replaceScenario.metaData.uniqId;
		}

		// An id of 0 makes the server create a new entry instead of updating one.
		if (isNew)
			if (scenario.metaData.uniqId > 0)
				scenario.metaData.uniqId = 0; // clear it just in case

		CustomScenario.MetaDataList metaDataList = new CustomScenario.MetaDataList();
		// Dates are filled only when empty, using local time in month/day/year form.
		if (scenario.metaData.dateCreated == null || scenario.metaData.dateCreated.Length == 0)
			scenario.metaData.dateCreated = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
		if (scenario.metaData.dateUpdated == null || scenario.metaData.dateUpdated.Length == 0)
			scenario.metaData.dateUpdated = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");

		// Sends a clone, so the author override below does not change the local metadata.
		metaDataList.ScenarioMetaDataArray = new CustomScenario.MetaData[]{ scenario.metaData.Clone() };
		// replace username with server's username just to make sure it matches
		metaDataList.ScenarioMetaDataArray[0].author = me.username;
		string json = JsonUtility.ToJson(metaDataList);

		WWWForm postData = new WWWForm();
		postData.AddBinaryData("data", Encoding.UTF8.GetBytes(json));
		postData.AddField("android_receipt", ScenarioCreator.instance.appReceiptSigData);
		postData.AddField("android_signature", ScenarioCreator.instance.appReceiptSignature);
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios?sid=" + sessionId, postData.data, GetHeaders(postData.headers));
		yield return www;
		// Success requires both a body and no transport error. The else branch reports only when
		// an error string exists.
		if (www.text != null && www.error == null)
		{
			CreateScenarioResponse response = JsonUtility.FromJson<CreateScenarioResponse>(www.text);
			{
				if (response == null || response.ok == false) {
					if (onError != null)
					{
						if (response != null)
							onError(response.error);
						else
							onError(CLocalisationManager.GetText("Please try again"));
					}
				} else {
					// When something was created, the first createdIds entry becomes the
					// scenario's id. If nothing was created or updated, the file upload is skipped
					// but the event still fires.
					if (response.created > 0 || response.updated > 0)
					{
						if (response.created > 0)
						{
							scenario.metaData.uniqId = response.createdIds[0];
						}
						yield return ScenarioCreator.instance.StartCoroutine(StoreScenarioZipFileOnServerCo(scenario, scenario.metaData.uniqId, isNew));
					}

					// The zip step, and the icon step inside it, are awaited, so this fires after
					// OnScenarioUploadComplete has raised its own event.
					if (onScenariosUpdated != null)
						onScenariosUpdated(scenarios, CustomScenario.UpdateType.Update);
				}
			}
		}
		else
		{
			if (onError != null && www.error != null)
				onError(www.error);
		}
	}

	public IEnumerator StoreScenarioZipFileOnServerCo(CustomScenario scenario, long uniqId, bool isNew)
	{
		// The zip is rebuilt from the current local files and then read back whole into memory for
		// the upload.
		scenario.CreateZip(false);
		byte[] data = File.ReadAllBytes(scenario.GetZipPath());

		WWWForm postData = new WWWForm();
		postData.AddBinaryData("data", data, "data.zip", "application/zip");
		postData.AddField("android_receipt", ScenarioCreator.instance.appReceiptSigData);
		postData.AddField("android_signature", ScenarioCreator.instance.appReceiptSignature);
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios?type=data&sid=" + sessionId + "&id=" + uniqId, postData.data, GetHeaders(postData.headers));
		yield return www;
		if (www.text != null)
		{
			CreateScenarioResponse response = JsonUtility.FromJson<CreateScenarioResponse>(www.text);
			{
				if (response == null || response.ok == false) {
					if (onError != null)
					{
						if (response != null)
							onError(response.error);
						else
							onError(CLocalisationManager.GetText("Please try again"));
					}
				} else {
					// Uploads the icon only when the custom icon has a name. Otherwise the upload
					// is finished right away. A null body ends the chain without any report.
					if (scenario.scenarioData.customIcon.value.Length > 0)
						yield return ScenarioCreator.instance.StartCoroutine(StoreScenarioIconOnServerCo(scenario, uniqId, isNew));
					else
						OnScenarioUploadComplete(scenario, uniqId, isNew);
				}
			}
		}
	}

	public IEnumerator StoreScenarioIconOnServerCo(CustomScenario scenario, long uniqId, bool isNew)
	{
		scenario.CreateZip(false);
		// Encodes the texture as PNG and uses the icon's name as the file name of the upload part.
		byte[] data = scenario.scenarioData.customIcon.texture.EncodeToPNG();

		WWWForm postData = new WWWForm();
		postData.AddBinaryData("data", data, scenario.scenarioData.customIcon.value, "image/png");
		postData.AddField("android_receipt", ScenarioCreator.instance.appReceiptSigData);
		postData.AddField("android_signature", ScenarioCreator.instance.appReceiptSignature);
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios?type=icon&sid=" + sessionId + "&id=" + uniqId, postData.data, GetHeaders(postData.headers));
		yield return www;
		if (www.text != null)
		{
			CreateScenarioResponse response = JsonUtility.FromJson<CreateScenarioResponse>(www.text);
			{
				if (response == null || response.ok == false) {
					if (onError != null)
					{
						if (response != null)
							onError(response.error);
						else
							onError(CLocalisationManager.GetText("Please try again"));
					}
				} else {
					OnScenarioUploadComplete(scenario, uniqId, isNew);
				}
			}
		}
	}

	CustomScenario.MetaData existingMetaData = null;

	/// <summary>
	/// A new upload adds a clone to the list that matches its visibility. An update replaces the
	/// entry with the same id with a clone that keeps the old download, play and score counts.
	/// </summary>
	void OnScenarioUploadComplete(CustomScenario scenario, long uniqId, bool isNew)
	{
		if (isNew)
		{
			CustomScenario newScenario = scenario.Clone();
			newScenario.metaData.uniqId = uniqId;
			if (newScenario.metaData.visibility == CustomScenario.Visibility.Public)
				publishedScenarios.Add(newScenario);
			else
				backupScenarios.Add(newScenario);
		}
		else
		{
			// Private selects backupScenarios and any other visibility selects publishedScenarios.
			// i-->0 walks from Count-1 down to 0; for example, a count of 3 visits 2, 1 and 0.
			for (int i = scenario.metaData.visibility == CustomScenario.Visibility.Private ? backupScenarios.Count : publishedScenarios.Count; i-->0; )
			{
				if (scenario.metaData.visibility == CustomScenario.Visibility.Private)
				{
					CustomScenario cScenario = backupScenarios[i];
					if (cScenario.metaData.uniqId == uniqId)
					{
						CustomScenario newScenario = scenario.Clone();
						// existingMetaData must have been set by StoreScenarioOnServerCo. Only the
						// update path reads it.
						newScenario.metaData.numDownloaded = existingMetaData.numDownloaded;
						newScenario.metaData.numPlayed = existingMetaData.numPlayed;
						newScenario.metaData.score = existingMetaData.score;
						backupScenarios.RemoveAt(i);
						backupScenarios.Insert(i, newScenario);
					}
				}
				else
				{
					CustomScenario cScenario = publishedScenarios[i];
					if (cScenario.metaData.uniqId == uniqId)
					{
						CustomScenario newScenario = scenario.Clone();
						newScenario.metaData.numDownloaded = existingMetaData.numDownloaded;
						newScenario.metaData.numPlayed = existingMetaData.numPlayed;
						newScenario.metaData.score = existingMetaData.score;
						publishedScenarios.RemoveAt(i);
						publishedScenarios.Insert(i, newScenario);
					}
				}
			}
		}

		// Passes the live publishedScenarios list, even when the change was made to
		// backupScenarios.
		if (onScenariosUpdated != null)
			onScenariosUpdated(publishedScenarios, CustomScenario.UpdateType.Update);
	}
	public void RemoveScenarioFromServer(CustomScenario scenario)
	{		
		ScenarioCreator.instance.StartCoroutine(RemoveScenarioFromServerCo(scenario));
	}

	/// <summary>
	/// Deletes the scenario by id on the server. On success it can also delete the local copy, then
	/// removes the object from the list that matches its visibility and resets its id to 0, so it
	/// no longer counts as on the server.
	/// </summary>
	public IEnumerator RemoveScenarioFromServerCo(CustomScenario scenario, bool isDeleteLocally = false)
	{		
		WWWForm postData = new WWWForm();
		postData.AddField("id", scenario.metaData.uniqId.ToString());
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios_delete?sid=" + sessionId, postData.data, GetHeaders(postData.headers));
		yield return www;
		if (www.text != null)
		{
			DeleteScenarioResponse response = JsonUtility.FromJson<DeleteScenarioResponse>(www.text);

			if (response == null || response.ok == false) {
				if (onError != null)
				{
					if (response != null)
						onError(response.error);
					else
						onError(CLocalisationManager.GetText("Please try again"));
				}
			} else {
				if (isDeleteLocally)
					DeleteLocally(scenario);
				if (scenario.metaData.visibility == CustomScenario.Visibility.Public)
				{
					publishedScenarios.Remove(scenario);
					scenario.metaData.uniqId = 0;
				}
				else
				{
					backupScenarios.Remove(scenario);
					scenario.metaData.uniqId = 0;
				}

				if (onScenariosUpdated != null)
					onScenariosUpdated(new List<CustomScenario>() { scenario }, CustomScenario.UpdateType.Update);
			}
		}
	}

	public void ForceRemoveAllMyScenariosFromServer()
	{
	}

	private IEnumerator ForceRemoveAllScenariosFromServerCo()
	{
		// Deletes ids one at a time. Each id is removed from the list only after its request ends,
		// whether or not that request succeeded.
		while (allServerIds.Count > 0)
		{
			string uniqId = allServerIds[0];
			yield return ScenarioCreator.instance.StartCoroutine(ForceRemoveScenarioFromServerCo(uniqId));
			allServerIds.RemoveAt(0);
		}
	}

	public void ForceRemoveScenarioFromServer(string uniqId)
	{		
		ScenarioCreator.instance.StartCoroutine(ForceRemoveScenarioFromServerCo(uniqId));
	}

	public IEnumerator ForceRemoveScenarioFromServerCo(string uniqId, bool isDeleteLocally = false)
	{		
		WWWForm postData = new WWWForm();
		postData.AddField("id", uniqId);
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios_delete?sid=" + sessionId, postData.data, GetHeaders(postData.headers));
		yield return www;
		if (www.text != null)
		{
			DeleteScenarioResponse response = JsonUtility.FromJson<DeleteScenarioResponse>(www.text);
			{
				// Only failures are reported; a success changes no local state.
				if (response == null || response.ok == false) {
					if (onError != null)
					{
						if (response != null)
							onError(response.error);
						else
							onError(CLocalisationManager.GetText("Please try again"));
					}
				}
			}
		}
	}

	public void DownloadScenario(CustomScenario scenario)
	{
		ScenarioCreator.instance.StartCoroutine(DownloadScenarioCo(scenario.metaData.uniqId, scenario.metaData.filename));
	}

	/// <summary>
	/// Works in two steps. A POST with the session sends back JSON holding a downloadUrl, and a GET
	/// on that URL returns the zip. The zip is unpacked into the scenarios folder, then renamed to
	/// the title, and the local list is reloaded.
	/// </summary>
	public IEnumerator DownloadScenarioCo(long uniqId, string title)
	{
		string scenarioName = title+".zip";

		// Rejects a title that resolves outside the scenarios folder, such as one starting with
		// "..". This check runs before any request is made.
		if (!IsWithinScenariosFolder(title) || !IsWithinScenariosFolder(scenarioName))
		{
			if (onError != null)
				onError(CLocalisationManager.GetText("Please try again"));
			yield break;
		}

		WWWForm postData = new WWWForm();
		postData.AddField("sid", me.sessionId);
		postData.AddField("android_receipt", ScenarioCreator.instance.appReceiptSigData);
		postData.AddField("android_signature", ScenarioCreator.instance.appReceiptSignature);
		WWW www = new WWW("https://s.scenarios.example/plague/scenarios_download?id="+uniqId, postData.data, GetHeaders(postData.headers));
		yield return www;
		// Transport errors are reported here, and the step below is skipped on the same condition.
		if (onError != null && www.error != null)
			onError(www.error);
		if (www.text != null && www.error == null)
		{
			DownloadResponse resp = JsonUtility.FromJson<DownloadResponse>(www.text);
			// No body makes this a GET. GetHeaders is given a fresh dictionary so that only
			// User-Agent is sent.
			www = new WWW(resp.downloadUrl, null, GetHeaders(new Dictionary<string, string>()));
			yield return www;
			if (onError != null && www.error != null)
				onError(www.error);
			if (www.text != null && www.error == null)
			{
				FileStream zipFile = new FileStream(CustomScenario.GetDeviceStoragePath() + scenariosPath + scenarioName, FileMode.Create, FileAccess.Write);
				zipFile.Write(www.bytes, 0, www.bytes.Length);
				zipFile.Close();
				// The zip is deleted after unpacking. The code depends on it unpacking to a
				// top-level folder named scenario, which the moves below rename.
				ZipUtil.Unzip(CustomScenario.GetDeviceStoragePath() + scenariosPath + scenarioName, CustomScenario.GetDeviceStoragePath() + scenariosPath);
				File.Delete(CustomScenario.GetDeviceStoragePath() + scenariosPath + scenarioName);

				// If a folder with the title already exists, the new download is stored as "title
				// - yyyyMMddHHmmss" so the existing folder is kept.
				if (Directory.Exists(CustomScenario.GetDeviceStoragePath() + scenariosPath + title))
				{
					var moveFilename = CustomScenario.GetDeviceStoragePath() + scenariosPath + title + " - " + System.DateTime.Now.ToString("yyyyMMddHHmmss");
					Directory.Move(CustomScenario.GetDeviceStoragePath() + "/scenarios/scenario", moveFilename);
				}
				else
				{
					Directory.Move(CustomScenario.GetDeviceStoragePath() + "/scenarios/scenario", CustomScenario.GetDeviceStoragePath() + scenariosPath + title);
				}

				// The reload rebuilds scenarios from disk and raises a Load event, which makes the
				// download visible.
				LoadLocalScenarios();
			}
		}
	}

	private const string scenariosPath = "/scenarios/";

	/// <summary>
	/// Resolves both paths, makes sure the base ends in a separator, and requires the target to be
	/// strictly longer than the base and to start with it (ordinal compare). For example, name "a"
	/// gives "&lt;storage&gt;/scenarios/a", which passes. Name "../x" leaves the folder and fails,
	/// and "." resolves to the folder itself, which is too short.
	/// </summary>
	private static bool IsWithinScenariosFolder(string name)
	{
		if (string.IsNullOrEmpty(name))
			return false;
		string baseDir = Path.GetFullPath(CustomScenario.GetDeviceStoragePath() + scenariosPath);
		if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseDir.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			baseDir += Path.DirectorySeparatorChar;
		string target = Path.GetFullPath(CustomScenario.GetDeviceStoragePath() + scenariosPath + name);
		return target.Length > baseDir.Length && target.StartsWith(baseDir, StringComparison.Ordinal);
	}

	/// <summary>
	/// Fields are matched by name when JsonUtility parses server replies. ok and error are read by
	/// every request above.
	/// </summary>
	class Response
	{
		public bool ok;
		public string error;
	}

	class RegisterResponse : Response
	{
		public string username;
		public int uid;
		public string sid;
	}
	class DownloadResponse : Response
	{
		public string downloadUrl;
		public string dateUpdated;
	}


	class LogInResponse : Response
	{
		public string username;
		public int uid;
		public string sid;
	}

	/// <summary>
	/// The two num counts set how many pages FetchScenariosCo requests. maxPublishedScenarios
	/// becomes scenarioServerLimit.
	/// </summary>
	class ScenarioInfoResponse : Response
	{
		public int maxPublishedScenarios;
		public int maxUnpublishedScenarios;
		public int numPublishedScenarios;
		public int numUnpublishedScenarios;
	}

	class ForgotPasswordResponse : Response
	{
		public string message;
	}

	class GetScenariosResponse : Response
	{
		public int totalResults;
		public CustomScenario.MetaData[] scenarioMetaDataArray;
	}

	/// <summary>
	/// createdIds[0] is read only when created is above 0.
	/// </summary>
	class CreateScenarioResponse : Response
	{
		public int updated;
		public int created;
		public int[] createdIds;
	}

	class DeleteScenarioResponse : Response
	{
		public int updated;
		public int created;
		public int[] createdIds;
	}

}
