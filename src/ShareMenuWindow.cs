/*
 * Share menu. Publishing requires being online and logged in. Offline, it shows a no-internet
 * overlay; logged out, it opens a register overlay tagged to continue with publishing. Export,
 * home and settings simply open their windows. NextAction tells the log-in and register windows
 * what to do next.
 */
using System.Collections;

public class ShareMenuWindow : ScenarioCreatorWindow
{
    /// <summary>
    /// Nothing is used by the settings window, and Publish is passed from ClickPublish here.
    /// </summary>
    public enum NextAction
    {
        Nothing,
        Publish,
        BackUp
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickPublish()
    {
        if (ScenarioCreator.instance.IsOnline()) {
            if (User.me.isLoggedIn) {
                ScenarioCreator.instance.GoToPublishScenarioScreen();
            }
            else {
                WindowManager.instance.OpenWindowOverlay<RegisterWindow>(new RegisterWindowParams {
                    nextAction = NextAction.Publish
                });
            }
        }
        else {
            WindowManager.instance.OpenWindowOverlay<NoInternetWindow>();
        }
    }

    public void ClickExport()
    {
        WindowManager.instance.OpenWindow<ExportScenarioWindow>(1);
    }

    public void ClickHome()
    {
        WindowManager.instance.OpenWindow<MainMenuWindow>(-1);
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }
}
