/*
 * Overrides the manage action to open the backup manage window, passing param.scenario as
 * removeScenario.
 */
using UnityEngine;

public class BackupScenarioInfoWindow : PublishedScenarioInfoWindow {
    public override void ClickManage() {
        WindowManager.instance.OpenWindow<UIScenarioEditor_Backup_Manage_Window> (new SelectPublishScenarioWindowParams() { removeScenario = param.scenario });
    }
}
