/*
 * Settings overlay for sound, music, auto-save, language and account. ProcessOpen copies the
 * current audio and auto-save states onto the toggles and fills the language and profile labels.
 * Enable and Disable attach and detach the toggle handlers, which push each change straight to
 * AudioManager or ScenarioCreator. Changing language goes through a selection overlay whose
 * callback is LocalizeScene, which stores the choice and re-renders translated text across the
 * active scene. The log-in and register overlays call RefreshProfile when they close, so the
 * account buttons follow the login state.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsWindowParams : WindowParams
{
    /// <summary>
    /// When true, closing reopens the editor options overlay instead of only closing this window.
    /// </summary>
    public bool isFromOptions;
}

public class SettingsWindow : ScenarioCreatorWindow
{
    [Header("Audio")]
    public AudioToggle soundToggle;
    public AudioToggle musicToggle;
    public AudioToggle autoSaveToggle;
    [Header("Language")]
    public TextMeshProUGUI currentLanguageLbl;
    [Header("Profile")]
    public TextMeshProUGUI profileLbl;
    public Button logInBtn;
    public Button registerBtn;
    public Button logOutBtn;
    [Header("Debug")]
    public Button debugClearScenariosBtn;
    public TextMeshProUGUI debugClearScenariosAmountLbl;

    /// <summary>
    /// ClickClose checks this for null before it reads isFromOptions.
    /// </summary>
    private SettingsWindowParams param;

    protected override void Enable()
    {
        base.Enable();
        this.soundToggle.onToggle += new System.Action<bool>(this.SoundToggle_onToggle);
        this.musicToggle.onToggle += new System.Action<bool>(this.MusicToggle_onToggle);
        this.autoSaveToggle.onToggle += new System.Action<bool>(this.AutoSaveToggle_onToggle);
    }

    protected override void Disable()
    {
        base.Disable();
        // Removing a new delegate for the same method and target unsubscribes the one added in
        // Enable, because delegate equality compares the method and the target.
        this.soundToggle.onToggle -= new System.Action<bool>(this.SoundToggle_onToggle);
        this.musicToggle.onToggle -= new System.Action<bool>(this.MusicToggle_onToggle);
        this.autoSaveToggle.onToggle -= new System.Action<bool>(this.AutoSaveToggle_onToggle);
    }

    private void SoundToggle_onToggle(bool isOn)
    {
        AudioManager.instance.UpdateSound(isOn);
    }

    private void MusicToggle_onToggle(bool isOn)
    {
        AudioManager.instance.UpdateMusic(isOn);
    }

    private void AutoSaveToggle_onToggle(bool isOn)
    {
        ScenarioCreator.instance.UpdateAutoSave(isOn);
    }

    private void RefreshLanguage()
    {
        this.currentLanguageLbl.text = CLocalisationManager.GetLocalisedLanguageName(CLocalisationManager.ActiveLanguage);
    }

    private void LocalizeScene(string language)
    {
        CLocalisationManager.ActiveLanguage = language;
        // The language is also stored in PlayerPrefs under appLanguage so that it lasts beyond
        // this session.
        PlayerPrefs.SetString("appLanguage", language);
        this.RefreshLanguage();
        Scene sceneLoaded = SceneManager.GetActiveScene();
        // Only active components are found, because GetComponentsInChildren is called without
        // includeInactive.
        foreach (GameObject rootObject in sceneLoaded.GetRootGameObjects()) {
            foreach (UGUIAutoTranslate refreshAutoTranslate in rootObject.GetComponentsInChildren<UGUIAutoTranslate>()) {
                // Deactivating and then reactivating each object makes Unity call OnDisable and
                // OnEnable on its components again, after ActiveLanguage has already changed.
                refreshAutoTranslate.gameObject.SetActive(false);
                refreshAutoTranslate.gameObject.SetActive(true);
            }

            foreach (Window window in rootObject.GetComponentsInChildren<Window>()) {
                // Every active Window found under the root is refreshed as well.
                window.Refresh();
            }
        }

        // The profile label is rebuilt because its text comes from a localised template.
        this.RefreshProfile();
    }

    private void RefreshProfile()
    {
        if (User.me.isLoggedIn) {
            // The %s in the localised template is replaced by the username; for example, a
            // template "X %s" with user ann becomes "X ann".
            this.profileLbl.text = CLocalisationManager.GetText("UI_Logged_In_As").Replace("%s", User.me.username);
        }
        else {
            this.profileLbl.text = string.Empty;
        }
        // The log-in and register buttons show only when logged out, and the log-out button only
        // when logged in.
        this.logInBtn.gameObject.SetActive(!User.me.isLoggedIn);
        this.registerBtn.gameObject.SetActive(!User.me.isLoggedIn);
        this.logOutBtn.gameObject.SetActive(User.me.isLoggedIn);
        //DEBUG
        this.debugClearScenariosBtn.gameObject.SetActive(false);
        this.debugClearScenariosAmountLbl.text = "Clear " + User.me.allServerIds.Count + " scenarios on server";
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = (SettingsWindowParams) parameters;
        // The toggles mirror the current audio and auto-save state each time the window opens.
        this.soundToggle.Toggle(AudioManager.instance.isSoundOn);
        this.musicToggle.Toggle(AudioManager.instance.isMusicOn);
        this.autoSaveToggle.Toggle(ScenarioCreator.instance.isAutoSaveOn);
        this.RefreshLanguage();
        this.RefreshProfile();
        return base.ProcessOpen(parameters, dir);
    }

    public void CloseToMainMenu()
    {
        // The main menu is opened through the close callback, which is set before CloseSelf, so it
        // follows this window's close.
        this.SetCloseFunc(delegate {
            WindowManager.instance.OpenWindow<MainMenuWindow>(0);
        });
        this.CloseSelf();
    }

    public void ClickClose()
    {
        // With no params, or with isFromOptions false, the window simply closes.
        if (this.param != null && this.param.isFromOptions) {
            this.SetCloseFunc(delegate {
                WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
            });
        }
        this.CloseSelf();
    }

    public void ClickChangeLanguage()
    {
        // The selection overlay passes the chosen language string back to LocalizeScene.
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_ChangeLanguageSelection_Window>(new UIScenarioEditor_ChangeLanguageSelection_WindowParams {
            onSelect = new System.Action<string>(this.LocalizeScene)
        });
    }

    public void ClickLogIn()
    {
        // RefreshProfile is passed as closeFunc so the label and buttons update once the overlay
        // closes.
        WindowManager.instance.OpenWindowOverlay<LogInWindow>(new LogInWindowParams {
            nextAction = ShareMenuWindow.NextAction.Nothing,
            closeFunc = new System.Action(this.RefreshProfile)
        });
    }

    public void ClickRegister()
    {
        WindowManager.instance.OpenWindowOverlay<RegisterWindow>(new RegisterWindowParams {
            nextAction = ShareMenuWindow.NextAction.Nothing,
            closeFunc = new System.Action(this.RefreshProfile)
        });
    }

    public void ClickLogOut()
    {
        User.me.LogOut();
        // The profile is refreshed at once here, since no overlay is involved in logging out.
        this.RefreshProfile();
    }

    //DEBUG
    public void ClickClearServerScenarios()
    {
        // This runs only for a logged-in user.
        if (User.me.isLoggedIn) {
            User.me.ForceRemoveAllMyScenariosFromServer();
        }
    }
}
