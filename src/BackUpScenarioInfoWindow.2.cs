/// <summary>
/// Overrides the manage action to open the backup manage window, passing the shown scenario as
/// removeScenario.
/// </summary>
public class BackUpScenarioInfoWindow : PublishedScenarioInfoWindow
{
    public override void ClickManage()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_Backup_Manage_Window>(new SelectPublishScenarioWindowParams { removeScenario = param.scenario }, 0);
    }
}
