/*
 * Backup variant of the publish selection screen: it lists unpublished scenarios and sends the
 * chosen one to a BackupWindow as a private upload. With removeScenario set it works in update
 * mode and lists only scenarios in the same family; otherwise it lists all unpublished ones.
 */
using System.Collections;
using UnityEngine.UI;

public class SelectBackupScenarioWindow : SelectPublishScenarioWindow
{
    /// <summary>
    /// Replaces the base open entirely: it sets param itself, then runs Show and OnOpenComplete.
    /// </summary>
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as SelectPublishScenarioWindowParams;
        scenarioInfoGrp.SetActive(false);

        if (param.removeScenario != null) {
            windowTitleLbl.text = CLocalisationManager.GetText("UI_Update");
            // Filters by the replaced scenario's scenarioFamilyId.
            DrawScenarios(User.me.GetUnpublishedScenariosByUniqueScenarioId(param.removeScenario.metaData.scenarioFamilyId));
        } else {
            windowTitleLbl.text = CLocalisationManager.GetText("UI_Backup");
            DrawScenarios(User.me.GetUnpublishedScenarios());
        }

        yield return StartCoroutine(Show(dir));
        OnOpenComplete();
    }

    protected override void RefreshScenarioInfo() {
        base.RefreshScenarioInfo();
        buttonLbl.text = (param.removeScenario == null) ? CLocalisationManager.GetText("UI_Backup") : CLocalisationManager.GetText("UI_Update");
    }

    public void ClickBackup() {
        // Disabling the button blocks a second backup from repeated taps.
        publishBtn.interactable = false;
        // Visibility is set to Private on the selected scenario before it is uploaded.
        selectedScenario.metaData.visibility = CustomScenario.Visibility.Private;
        WindowManager.instance.OpenWindow<BackupWindow>(new PublishingWindowParams {
            publishScenario = selectedScenario,
            removeScenario = param.removeScenario
        }, 0);
    }

    public override void ClickBack() {
        WindowManager.instance.OpenWindow<BackupScenarioWindow>(-1);
    }

    public override void ClickTooltip() {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams {
            message = CLocalisationManager.GetText("Help_SCM_BackupScenario")
        });
    }
}
