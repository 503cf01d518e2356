/*
 * Menu screen for scenario creation that switches to menu music on open and routes to the new,
 * load, home, settings and backup flows. Backing up requires both a connection and a logged-in
 * user.
 */
using System.Collections;

public class CreateMenuWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        AudioManager.instance.SwitchMusic(AudioManager.MusicMode.Menu);

        return base.ProcessOpen(parameters, dir);
    }

    /// <summary>
    /// Back navigation goes to the main menu, the same as the Home button.
    /// </summary>
    protected override void NavigateBack()
    {
        ClickHome();
    }

    public void ClickCreateNew()
    {
        ScenarioCreator.instance.CreateNewScenario();
    }

    public void ClickLoad()
    {
        WindowManager.instance.OpenWindow<LoadScenarioWindow>(1);
    }

    public void ClickHome()
    {
        WindowManager.instance.OpenWindow<MainMenuWindow>(-1);
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickBackup()
    {
        // Offline shows the no-internet overlay. Online but logged out opens registration with
        // BackUp recorded as the next action.
        if (ScenarioCreator.instance.IsOnline() == true)
        {
            if (User.me.isLoggedIn == true)
            {
                ScenarioCreator.instance.GoToBackupScenarioScreen();
            }
            else
            {
                WindowManager.instance.OpenWindowOverlay<RegisterWindow>(new RegisterWindowParams()
                {
                    nextAction = ShareMenuWindow.NextAction.BackUp
                });
            }
        }
        else
        {
            WindowManager.instance.OpenWindowOverlay<NoInternetWindow>();
        }
    }
}
