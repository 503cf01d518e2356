/*
 * The editor's options overlay offers test, save, save as, save and exit, exit, settings and close
 * for the scenario being edited. A direct save is used only when the scenario is already among the
 * user's scenarios and is not the autosave. Otherwise the flow goes to the Save As window, and an
 * isExit flag tells that window to return to the main menu afterwards. Follow-up windows are
 * opened from a close callback set before CloseSelf, so they appear only after this overlay has
 * closed.
 */
using UnityEngine;

public class UIScenarioEditor_Options_Window : ScenarioCreatorWindow
{
    private void Refresh()
    {
        
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        Refresh();

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickTest()
    {
        ScenarioCreator.instance.currentScenario.Test();

        CloseSelf();
    }

    public void ClickSave()
    {
        // A direct save needs both conditions. For example, a scenario still named "__autosave__"
        // is sent to Save As even if it is in the user's list.
        if (User.me.scenarios.Contains(ScenarioCreator.instance.currentScenario) && ScenarioCreator.instance.currentScenario.metaData.filename != "__autosave__")
        {
            User.me.SaveScenario(ScenarioCreator.instance.currentScenario);

            // The confirmation is deferred to the close callback so it opens after this overlay
            // has gone.
            SetCloseFunc(delegate
            {
                WindowManager.instance.OpenWindowOverlay<ScenarioSavedConfirmationWindow>();
            });
            CloseSelf();
        }
        else
        {
            ClickSaveAs();
        }
    }

    public void ClickSaveAs()
    {
        SaveAs();
    }

    /// <summary>
    /// The save-as window gets parameters only on exit. Otherwise it opens with none, and its param
    /// stays null.
    /// </summary>
    private void SaveAs(bool isExit = false)
    {
        SetCloseFunc(delegate
        {
            if(isExit)
                WindowManager.instance.OpenWindow<UIScenarioEditor_SaveAs_Window>(new UIScenarioEditor_SaveAs_WindowParams() { isExit = isExit });
            else
                WindowManager.instance.OpenWindow<UIScenarioEditor_SaveAs_Window>();
        });
        CloseSelf();
    }
    
    public void ClickSaveAndExit()
    {
        // A scenario the user does not yet own needs a filename first, so it goes through Save As
        // with isExit set.
        if (User.me.scenarios.Contains(ScenarioCreator.instance.currentScenario) == false)
        {
            SaveAs(true);
        }
        else
        {
            User.me.SaveScenario(ScenarioCreator.instance.currentScenario);

            // The exit runs when the confirmation closes, so the user sees the saved message
            // before the windows are torn down.
            WindowManager.instance.OpenWindowOverlay<ScenarioSavedConfirmationWindow>(new WindowParams() { closeFunc = ExitToMainMenu });
        }
    }

    public void ClickExit()
    {
        // Unsaved changes require confirmation before exiting. With no changes, the exit happens
        // at once.
        if(ScenarioCreator.instance.currentScenario.isDirty)
        {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
            {
                message = CLocalisationManager.GetText("UI_Confirm_Close_No_Save"),
                yesFunc = delegate
                {
                    ExitToMainMenu();
                }
            });
        }
        else
        {
            ExitToMainMenu();
        }
    }
    private void ExitToMainMenu()
    {
        ScenarioCreator.instance.ClearAutoSaveScenario();

        // The handler is attached before CloseAllWindows so that the all-closed event raised by
        // that call is caught.
        WindowManager.instance.OnAllWindowsClosed += Instance_OnAllWindowsClosed;
        WindowManager.instance.CloseAllWindows();
    }

    private void Instance_OnAllWindowsClosed()
    {
        // The handler removes itself, so the main menu opens once and later CloseAllWindows calls
        // do not reopen it.
        WindowManager.instance.OnAllWindowsClosed -= Instance_OnAllWindowsClosed;
        WindowManager.instance.OpenWindow<MainMenuWindow>();
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>(new SettingsWindowParams() { isFromOptions = false });
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
