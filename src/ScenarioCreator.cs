/*
 * Runs the app as a scene-wide singleton. On start it connects to the Android activity, picks and
 * stores the UI language, opens the loading window and then the main menu, asks the activity for
 * receipt data, and begins a timed autosave loop. EditScenario and FinishEditing bracket an
 * editing session through currentScenario, which autosave, pause and quit all read. Autosave
 * writes the current scenario under a reserved filename and then restores its real name in memory.
 * Other members import language files and scenario folders, route to the publish and backup
 * screens through a terms check, and adjust TextMeshPro fields for CJK languages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Debug = UnityEngine.Debug;

public class ScenarioCreator : MonoBehaviour {
	public enum ReleaseType {
		Development,
		Release,
	}

	[Header("Main")]
	public ReleaseType releaseType = ReleaseType.Development;
	/// <summary>
	/// Assigned in Awake, so other scripts can only use it once this object has woken.
	/// </summary>
	public static ScenarioCreator instance;

	[HideInInspector] public string lastSaveErrorMessage = string.Empty;

	// AUTO SAVE
	public bool isAutoSaveOn { get; private set; }
	/// <summary>
	/// Seconds between checks of the autosave loop, which is two minutes.
	/// </summary>
	const float AUTOSAVE_INTERVAL = 120f;
	const string PP_AUTOSAVE_KEY = "isAutoSaveOn";
	/// <summary>
	/// PlayerPrefs key that holds the chosen language name across launches.
	/// </summary>
	public const string PP_KEY_LANGAUGE = "appLanguage";

	public CustomScenario currentScenario { get; private set; }

	// In-App Purchase
	public string appReceiptSigData;
	/// <summary>
	/// Both receipt fields are filled by OnReceiptSigDataLoaded and OnReceiptSignatureLoaded after
	/// LoadReceiptData asks the activity for them.
	/// </summary>
	public string appReceiptSignature;

	public string testAppReceiptSigData = "0|-2027188755|com.talleria.scenariocreator|7|ANlOHQNVGc6Q2z6j3ODKn/lwNXfFi4JHrw==|1485879295148:GR=10&VT=1485882155793&GT=1486400555793";
	public string testAppReceiptSignature = "ehkUHsZUlbF7R1z9Hutajdv8kXaTKL6zSxnHrUsn0SDIc/zMaLBAkbqVJHyUrI0ytEVh/VJotqcI1GtylQCk+fagWIfCimXpFPlEqTWJLWPS4k5tT7Ol5STvOIilaJpVfrgHbGgUWNEI5oOw+5L1kNdJINQTEYRATyWfCctkssfDr8++peHzq6dEeJhXZKjWwbrYDZq6PpBowlJd1X3wt4PunD0k8qyGgkpKQnLjVdzbWdfWdNt4jLmsPlxYCUadgWMtxN7csCICLcul821tITExm7/boRnphSCpMapq2sOk1qG9T9+HrfYlcvHbNT3GylDe9k64UZ4lMlc2HzEt8w==";

	public Texture2D testTexture = null;
    public void ImportLocalisationFile(string filename)
    {
      // The incoming name may be URL-escaped, so it is unescaped before the extension is stripped
      // for the language-code check.
      filename = WWW.UnEscapeURL(filename);
      string filename1 = Path.GetFileNameWithoutExtension(filename);
      // Are we trying to import a translation of the English language file?
      string language = null;

      // Some languages listed there do start with the same code, but if those are the ones that failed, then our user probably deserved to have their file rejected
      foreach (string language1 in CLocalisationManager.GetLanguages())
      {
        // The first language whose code starts the file name is used, so the order of GetLanguages
        // decides which of two codes with a shared prefix wins.
        string languageCode = CLocalisationManager.GetLanguageCode(language1);
        // Does this filename appear to begin with that language code?
        if (filename1.StartsWith(languageCode))
        {
          language = languageCode;
          break;
        }
      }
      if (language != null)
      {
        string prefix = "file://";
        if (filename.StartsWith(prefix))
        {
          filename = filename.Substring(prefix.Length);
        }

        // Is the file there?
        if (File.Exists(filename))
        {
          Debug.Log("File exist on disc: " + filename);
          // The text read here is only logged. The import window gets the path and the language
          // code, not the contents.
          string fileText = System.IO.File.ReadAllText(filename);
          Debug.Log(fileText);
          // Throw it at the Import window, it'll confirm with the player
          // if they're happy with this choice too and then finish the import.
          WindowManager.instance.OpenWindowOverlay<ImportLanguageFileScenarioWindow>(new ImportLanguageFileScenarioWindowParams()
          {
            language = language,
            filePath = filename
          });
        }
        else
        {
          Debug.Log(("File does not exist on disc: " + filename));
        }
      }
      else
      {
        // Alert the player
        string alertMessageLoc = CLocalisationManager.GetText("UI_Unknown_Strings_File");
        // No language code matched, so the user sees a localised alert and nothing is imported.
        WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams()
        {
          message = alertMessageLoc
        });
      }
    }

    public AndroidJavaClass unity {get; private set;}
	public AndroidJavaObject currentActivity {get; private set;}

	/// <summary>
	/// Caps rendering at 60 frames per second and leaves screen dimming to the system setting.
	/// </summary>
	void Awake() {
		instance = this;
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	// Use this for initialization
	void Start() {
		// Start needs the Android player activity for the Java calls made later. Creating the
		// AndroidJavaClass is expected to fail off Android.
		unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// initialize localisation manager
		CLocalisationManager.Initialise();
		// English is set before the stored preference is read, so it applies if nothing below
		// changes it.
		CLocalisationManager.ActiveLanguage = "English"; // default



        // INIT LANGUAGE DATA
        string lang = PlayerPrefs.GetString(PP_KEY_LANGAUGE, "English");
		// A stored language other than English is used as is. A stored "English" or no stored
		// value maps the device language to a supported name, keeps English for any unlisted
		// language, and saves the result. A user who chose English therefore gets the device
		// language again on the next launch.
		if (lang != "English") {
			// not English, so use prefs setting
			CLocalisationManager.ActiveLanguage = lang;
		}
		else {
			// English or unsaved value, so get language from settings
			switch (Application.systemLanguage) {
				case SystemLanguage.ChineseSimplified:
					CLocalisationManager.ActiveLanguage = "Chinese Simplified";
					break;
				case SystemLanguage.ChineseTraditional:
					CLocalisationManager.ActiveLanguage = "Chinese Traditional";
					break;
				case SystemLanguage.French:
					CLocalisationManager.ActiveLanguage = "French";
					break;
				case SystemLanguage.German:
					CLocalisationManager.ActiveLanguage = "German";
					break;
				case SystemLanguage.Spanish:
					CLocalisationManager.ActiveLanguage = "Spanish";
					break;
				case SystemLanguage.Italian:
					CLocalisationManager.ActiveLanguage = "Italian";
					break;
				case SystemLanguage.Japanese:
					CLocalisationManager.ActiveLanguage = "Japanese";
					break;
				case SystemLanguage.Korean:
					CLocalisationManager.ActiveLanguage = "Korean";
					break;
				case SystemLanguage.Russian:
					CLocalisationManager.ActiveLanguage = "Russian";
					break;
				case SystemLanguage.Portuguese:
					CLocalisationManager.ActiveLanguage = "Portuguese";
					break;
			}

		// also save back to player prefs
		PlayerPrefs.SetString(PP_KEY_LANGAUGE, CLocalisationManager.ActiveLanguage);
		}


		// show initial loading window
		WindowManager.instance.OpenWindow<InitialLoadingWindow>(new InitialLoadingWindowParams() {
			closeFunc = delegate() {
				// show the main menu
				WindowManager.instance.OpenWindow<MainMenuWindow>();
			}
		});

		// Requests the receipt data. The results arrive later through the two Loaded methods, not
		// from this call.
		LoadReceiptData();

		// Autosave defaults to on when no preference has been stored.
		isAutoSaveOn = PlayerPrefs.GetInt(PP_AUTOSAVE_KEY, 1) == 1;

		// The coroutine runs for the life of this object.
		StartCoroutine(DoTimedAutoSaveCo());
	}

	// --------------------------------------------------------------------------------
	// NAVIGATION
	// --------------------------------------------------------------------------------

	public void CreateNewScenario() {
		EditScenario(User.me.CreateNewScenario());
	}

	public void EditScenario(CustomScenario scenario) {
		// The scenario is fully loaded before it becomes current. The loading window then opens
		// the editor home when it closes.
		scenario.LoadFull();
		currentScenario = scenario;

		// show initial loading window
		WindowManager.instance.OpenWindow<LoadingWindow>(new WindowParams() {
			closeFunc = delegate() {
				WindowManager.instance.OpenWindow<UIScenarioEditor_Home_Window>();
			}
		});

		AudioManager.instance.SwitchMusic(AudioManager.MusicMode.Scenario);

	}

	public void SetEditScenario(CustomScenario scenario) {
		// Only swaps the current scenario, with no loading, window change or music change.
		currentScenario = scenario;
	}

	public void FinishEditing() {
		// Session cleanup runs only when a scenario was open. Reloading local scenarios and
		// switching to menu music always happen.
		if (currentScenario != null) {
			currentScenario = null;
			ClearAutoSaveScenario();
			// clear all static platform related data
			IconProperty.allScenarioIconProperties.Clear();

			CLocalisationManager.Clear();
		}

		User.me.LoadLocalScenarios();

		AudioManager.instance.SwitchMusic(AudioManager.MusicMode.Menu);
	}

	// --------------------------------------------------------------------------------
	// AUTO SAVE
	// --------------------------------------------------------------------------------

	public CustomScenario GetAutosaveScenario() {
		// List.Find returns null when no scenario in the user's list has the reserved autosave
		// filename.
		return User.me.scenarios.Find(_scenario => _scenario.metaData.filename == "__autosave__");
	}

	public void CheckIfAutoSaveExists() {
		// check if save scenario is available
		if (CustomScenario.DoesScenarioExist("__autosave__")) {
			WindowManager.instance.OpenWindowOverlay<RecoverAutoSaveWindow>();
		}
	}

	public void AutoSaveScenario(bool isForce = false) {
		Debug.Log("AutoSaveScenario()");
		Debug.Log("----currentScenario:" + currentScenario + ", isDirty:" + (currentScenario != null ? currentScenario.isDirty + "" : "-"));
		if (currentScenario != null) {
			// Saves only when there are unsaved changes or when forced. Any previous autosave is
			// deleted first, the scenario is renamed to the reserved name, saved, and the real
			// filename is put back in memory so later normal saves go to the original name.
			if (currentScenario.isDirty || isForce) {
				ClearAutoSaveScenario();
				string originalFilename = currentScenario.metaData.filename;
				// blindly rename scenario to auto save name
				currentScenario.SetFilename("__autosave__", false);
				currentScenario.Save(true);
				// restore scenario filename in memory
				currentScenario.metaData.filename = originalFilename;
			}
		}
	}

	public void ClearAutoSaveScenario() {
		Debug.Log("ClearAutoSaveScenario()");
		CustomScenario.DeleteScenario("__autosave__");
	}

	/// <summary>
	/// Every 120 seconds the flag is checked. AutoSaveScenario still skips scenarios with no
	/// unsaved changes.
	/// </summary>
	IEnumerator DoTimedAutoSaveCo() {
		while (true) {
			yield return new WaitForSeconds(AUTOSAVE_INTERVAL);
			if (isAutoSaveOn) {
				AutoSaveScenario();
			}
		}
	}

	public void UpdateAutoSave(bool isOn) {
		isAutoSaveOn = isOn;
		// Stored as 1 or 0 to match the default that Start reads.
		PlayerPrefs.SetInt(PP_AUTOSAVE_KEY, isAutoSaveOn ? 1 : 0);
	}

	public void OnScenarioImported(string tempPath) {
		Debug.Log("ScenarioCreator.OnScenarioImported - filename:" + tempPath);
		// The last path segment becomes the scenario id, so the folder keeps its name when moved
		// into local storage.
		string scenarioId = Path.GetFileName(tempPath);
		Debug.Log("ScenarioCreator.OnScenarioImported - scenarioId:" + scenarioId);
		string destinationPath = CustomScenario.GetScenarioLocalStoragePath() + scenarioId;
		Debug.Log("ScenarioCreator.OnScenarioImported - destinationPath:" + destinationPath);
		// Directory.Move throws an IOException if the destination already exists.
		Directory.Move(tempPath, destinationPath);
		User.me.ImportScenario(destinationPath);
	}

	// Just for debugging - checking that the java callback is working.
	public void OnPrivateRootDir(string path) {
		Debug.Log("SCM - OnPrivateRootDir:" + path);
	}

	// --------------------------------------------------------------------------------
	// IN-APP PURCHASE
	// --------------------------------------------------------------------------------

	public void LoadReceiptData() {
		currentActivity.Call("loadReceiptSigData");
		currentActivity.Call("loadReceiptSignature");
	}

	public void OnReceiptSigDataLoaded(string sigData) {
		appReceiptSigData = sigData;
	}

	public void OnReceiptSignatureLoaded(string signature) {
		appReceiptSignature = signature;
	}

	public void GoToPublishScenarioScreen() {
		// Publishing needs the terms to have been accepted. Otherwise the terms window opens in a
		// mode that requires confirmation. GoToBackupScenarioScreen follows the same rule.
		if (User.me.HasAgreedToTerms()) {
			WindowManager.instance.OpenWindow<PublishScenarioWindow>();
		}
		else {
			// show terms window
			WindowManager.instance.OpenWindow<TermsWindow>(new TermsWindowParams() {
				doesRequireConfirm = true
			});
		}
	}

	public void GoToBackupScenarioScreen() {
		if (User.me.HasAgreedToTerms()) {
			WindowManager.instance.OpenWindow<BackupScenarioWindow>();
		}
		else {
			// show terms window
			WindowManager.instance.OpenWindow<TermsWindow>(new TermsWindowParams() {
				doesRequireConfirm = true
			});
		}
	}

	void OnApplicationPause(bool isPause) {
		// Only the transition into pause saves, and only if there are unsaved changes.
		if (isPause) {
			AutoSaveScenario();
		}
	}

	// does not fire on android
	void OnApplicationQuit() {
		AutoSaveScenario();
	}

	// store
	public void RateApp() {
		Application.OpenURL("market://details?id=com.talleria.scenariocreator");
	}

	public bool IsOnline() {
		// Reports only whether a carrier or local network route is available, not whether any
		// server can be reached.
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	// CJK fonts
	public const float maxCJKFontSize = 50;
	Dictionary<TextMeshProUGUI, float> originalMaxFontSizes = new Dictionary<TextMeshProUGUI, float>();
	Dictionary<TextMeshProUGUI, float> originalFontSizes = new Dictionary<TextMeshProUGUI, float>();
	Dictionary<TextMeshProUGUI, bool> originalBoldStates = new Dictionary<TextMeshProUGUI, bool>();
	/// <summary>
	/// The first call for a field records its size, maximum size and bold state, and later calls
	/// leave those recorded values as they are. A CJK language removes bold and caps both sizes at
	/// 50; any other language restores the recorded values. For example, a field of size 60 with
	/// maximum 72 becomes 50 and 50, then returns to 60 and 72 when switched back.
	/// </summary>
	public void CheckCJKTextField(TextMeshProUGUI textField) {
		// get orignal values if not already saved
		if (!originalMaxFontSizes.ContainsKey(textField)) originalMaxFontSizes.Add(textField, textField.fontSizeMax);
		if (!originalFontSizes.ContainsKey(textField)) originalFontSizes.Add(textField, textField.fontSize);
		if (!originalBoldStates.ContainsKey(textField)) originalBoldStates.Add(textField, (textField.fontStyle & FontStyles.Bold) == FontStyles.Bold);

		// set diff values for CJK fonts
		if (IsCJKLanguage()) {
			// remove bold status
			textField.fontStyle &= ~FontStyles.Bold;
			// check if font size less than CJK size
			if (textField.fontSize > maxCJKFontSize) textField.fontSize = maxCJKFontSize;
			// Capping the maximum as well stops auto-sizing text from growing past 50.
			textField.fontSizeMax = maxCJKFontSize;
		}
		else {
			// if not CJK language, set orig values
			if (originalBoldStates[textField]) textField.fontStyle |= FontStyles.Bold;
			// Bold is only added back when the field was bold at first capture. Otherwise the
			// current style is left as it is.
			textField.fontSize = originalFontSizes[textField];
			textField.fontSizeMax = originalMaxFontSizes[textField];
		}
	}

	bool isBoldLanguage;
	bool hasCheckedBoldLanguage;
	public bool IsCJKLanguage() {
		// Matches the four language names exactly. The result is also stored in isBoldLanguage on
		// every call.
		isBoldLanguage = CLocalisationManager.ActiveLanguage == "Korean" ||
			CLocalisationManager.ActiveLanguage == "Chinese Simplified" ||
			CLocalisationManager.ActiveLanguage == "Chinese Traditional" ||
			CLocalisationManager.ActiveLanguage == "Japanese";
		return isBoldLanguage;
	}
}
