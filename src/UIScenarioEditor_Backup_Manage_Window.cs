/*
 * Action menu for one backup scenario, held in param.removeScenario. Update reopens
 * SelectBackupScenarioWindow for that scenario, download opens DownloadingWindow, and delete asks
 * for confirmation before opening a DeleteWindow with online deletion.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Backup_Manage_Window : ScenarioCreatorWindow
{
    protected SelectPublishScenarioWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = parameters as SelectPublishScenarioWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickExit() {
        base.CloseSelf();
    }

    public void ClickRename() {
    }

    public virtual void ClickUpdate()
    {
        // The selection window is opened from the close callback, after this menu has closed, and
        // it carries the same removeScenario.
        base.SetCloseFunc(delegate {
            WindowManager.instance.OpenWindow<SelectBackupScenarioWindow>(new SelectPublishScenarioWindowParams {
                removeScenario = this.param.removeScenario
            });
        });
        base.CloseSelf();
    }

    public void ClickDownload() {
        WindowManager.instance.OpenWindow<DownloadingWindow>(new DownloadWindowParams {
            scenario = this.param.removeScenario
        });
    }

    public virtual void ClickDelete() {
        // The confirmation alert is raised only after this menu closes. On yes, it opens
        // DeleteWindow with deleteOnline true and then refreshes this window.
        base.SetCloseFunc(delegate
        {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams
            {
                message = CLocalisationManager.GetText("UI_Backup_Delete"),
                yesFunc = delegate
                {
                    WindowManager.instance.OpenWindowOverlay<DeleteWindow>(new DeleteWindowParams
                    {
                        scenario = this.param.removeScenario,
                        deleteOnline = true
                    });
                    this.Refresh();
                }
            });
        });
        base.CloseSelf();
    }
}
