/*
 * Runs the backup upload for the publishing flow, then returns to the backup list, showing an
 * alert first if an error was recorded.
 */
using UnityEngine;
using System.Collections;

public class BackupWindow : PublishingWindow
{
    protected override IEnumerator DoPublishProcessCo()
    {
        // The upload is skipped when an error is already recorded, and the check after it also
        // catches errors raised during the upload.
        if (errorMessage == null)
        {
            yield return StartCoroutine(User.me.StoreScenarioOnServerCo(
                param.publishScenario,
                param.removeScenario));
        }

        if (errorMessage != null)
        {
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(
                new AccountAlertWindowParams()
                {
                    message = errorMessage,
                    closeFunc = delegate ()
                    {
                        WindowManager.instance.OpenWindow<BackupScenarioWindow>(-1);
                    }
                }
            );
        }
        else
        {
            WindowManager.instance.OpenWindow<BackupScenarioWindow>(-1);
        }
    }
}
