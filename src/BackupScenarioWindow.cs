/*
 * Lists the user's backed-up scenarios using the publish-screen layout it inherits, and refills
 * the list on open and whenever the user's scenarios change. Picking an entry that holds a
 * scenario opens that scenario's info overlay. Picking an entry without a scenario opens the
 * selection window, where the user chooses what to back up.
 */
using System.Collections;

public class BackupScenarioWindow : PublishScenarioWindow
{
    protected override void User_onScenariosUpdated(System.Collections.Generic.List<CustomScenario> arg1, CustomScenario.UpdateType arg2)
    {
        PopulateScenarios(User.me.GetBackedupScenarios());
    }

    protected override void Entry_onSelect(PublishScenario_ScenarioEntry scenarioEntry)
    {
        // In the else branch the entry has no scenario, so removeScenario is passed as null.
        if (scenarioEntry.scenario != null)
        {
            WindowManager.instance.OpenWindowOverlay<BackupScenarioInfoWindow>(
                new PublishedScenarioInfoWindowParams() { scenario = scenarioEntry.scenario }
            );
        }
        else
        {
            WindowManager.instance.OpenWindow<SelectBackupScenarioWindow>(
                new SelectPublishScenarioWindowParams() { removeScenario = scenarioEntry.scenario }
            );
        }
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        PopulateScenarios(User.me.GetBackedupScenarios());

        // OnOpenComplete runs only after the show animation has finished.
        yield return StartCoroutine(Show(dir));

        OnOpenComplete();
    }

    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<CreateMenuWindow>(-1);
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
        {
            message = CLocalisationManager.GetText("Help_SCM_BackupScenario")
        });
    }
}
