/*
 * Reuses the backup management window for published scenarios: Update reopens the publish
 * selection for the same removeScenario, and Delete asks for confirmation and then starts
 * unpublishing it. Both close this window first and do their work from its close callback.
 */
using UnityEngine;

public class UIScenarioEditor_Publish_Manage_Window : UIScenarioEditor_Backup_Manage_Window
{
    public override void ClickUpdate()
    {
        SetCloseFunc(delegate
        {
            WindowManager.instance.OpenWindow<SelectPublishScenarioWindow>(new SelectPublishScenarioWindowParams() { removeScenario = param.removeScenario});
        });
        CloseSelf();
    }

    public override void ClickDelete()
    {
        SetCloseFunc(delegate
        {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
            {
                message = CLocalisationManager.GetText("UI_Backup_Delete"),
                yesFunc = delegate
                {
                    // Unpublishing runs in its own overlay window, and Refresh is called right
                    // after opening it.
                    WindowManager.instance.OpenWindowOverlay<UnpublishingWindow>(new UnpublishingWindowParams() { scenario = param.removeScenario });
                    Refresh();
                }
            });
        });
        CloseSelf();
    }
}
