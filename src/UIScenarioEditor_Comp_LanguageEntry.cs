/*
 * Shows one translation language of the scenario, with buttons to enable it, re-export its file or
 * import a translated file. Refresh chooses which buttons show from whether the scenario already
 * holds an imported copy of the language. Import goes out through the native activity, and the
 * chosen path comes back to OnProcessTranslationFile on this object. The file is then copied into
 * the current scenario's storage, and an alert reports the result.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_LanguageEntry : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

	public Button enableBtn;
	public Button reExportBtn;
	public Button importBtn;

	private string language;
	private bool isEnabled;

	private LanguageEntryProperty property;

	public override void Init(Property property)
	{
		// Uses an "as" cast, so a property of another type leaves this.property null and the next
		// line throws.
		this.property = (property as LanguageEntryProperty);
		language = this.property.language;
		// The file picker answers by object name, so each entry is named for its language.
		gameObject.name = "LanguageEntry_" + CExtraUtils.ToUnderscores(language);
		Refresh();
	}

	public override void Refresh()
	{
		// The enabled state is read from the property's own scenario, while the click handlers act
		// on ScenarioCreator's current scenario.
		isEnabled = property.scenario.translationsData.HasImportedLanguage(language);
		titleLbl.text = CLocalisationManager.GetText("UI_Language_Button_" + CExtraUtils.ToUnderscores(language));
		enableBtn.gameObject.SetActive(!isEnabled);
		reExportBtn.gameObject.SetActive(isEnabled);
		// On iPhone the import button is never shown, even for an enabled language.
		importBtn.gameObject.SetActive(isEnabled && Application.platform != RuntimePlatform.IPhonePlayer);
	}

	/// <summary>
	/// Receives the path picked in the native file chooser. If no file exists at that path, only a
	/// "Couldn't find file" alert is shown.
	/// </summary>
	public void OnProcessTranslationFile(string filePath)
	{
		Debug.Log ("[SCM] [LanguageEntry].OnProcessTranslationFile - filePath:" + filePath + ", File.Exists(filePath):" + File.Exists(filePath));
		if (File.Exists(filePath))
		{
			// Get the filename
			string filename = Path.GetFileName(filePath);
			Debug.Log ("[SCM]---------------- filename:" + filename);

			string languageCode = CLocalisationManager.GetLanguageCode(language);

			string fromPath = filePath;
			// The file is stored as the language code plus ".txt" in the scenario's storage
			// folder, not under the picked file's name.
			string targetPath = ScenarioCreator.instance.currentScenario.GetMyStoragePath() + languageCode + ".txt";

            Debug.Log("[SCM]---------------- fromPath:" + fromPath);
            Debug.Log("[SCM]---------------- targetPath:" + targetPath);
            Debug.Log("[SCM]---------------- language:" + language);

			// The scenario is auto-saved before the import is attempted.
			ScenarioCreator.instance.AutoSaveScenario(true);

			// Both outcomes open an alert. Only the success text is localised, and the failure
			// texts are fixed strings.
			if (CLocalisationManager.ImportCustomLanguageFile(language, targetPath, fromPath))
			{
                string successMessage = CLocalisationManager.GetText("UI_Import_Successful");
				WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams 
				{ 
					message = successMessage
				});
			}
			else
			{
				string failMessage = "Couldn't import text";
				WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams 
				{ 
					message = failMessage
				});
			}
		}
		else
		{
			string failMessage = "Couldn't find file";
			WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams 
			{ 
				message = failMessage
			});
		}
	}

	public override void Reset()
	{
		Debug.Log ("Reset");
		base.Reset();
	}

	public void ClickEnable()
	{
		WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams
		{
			message = CLocalisationManager.GetText("UI_Language_Enable_Confirmation_Text"),
			yesText = CLocalisationManager.GetText("UI_Language_Enable_Confirmation_Now_Button"),
			noText = CLocalisationManager.GetText("UI_Language_Enable_Confirmation_Cancel_Button"),
			yesFunc = delegate
			{
				// The language is enabled only on the Yes answer. This callback doesn't call
				// Refresh, so the buttons change only on a later Refresh.
				ScenarioCreator.instance.currentScenario.translationsData.EnableLanguage(language);
			}
		});
	}

	public void ClickReExport()
	{
		ScenarioCreator.instance.currentScenario.translationsData.ExportLanguageFile(language);
	}

	public void ClickImport()
	{
		// Sends this object's name and the callback method name, so the native picker can deliver
		// the chosen path to OnProcessTranslationFile.
		ScenarioCreator.instance.currentActivity.Call("selectTranslationFile", new object[] { "Choose a translation file", gameObject.name, "OnProcessTranslationFile" });
	}
}
