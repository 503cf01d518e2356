/*
 * Downloads one scenario while an animated label runs, then closes itself. Errors arrive through
 * User.onError, which is subscribed only while the window is enabled, and are stored in
 * errorMessage. The download coroutine reads that field to choose between closing directly and
 * closing after an alert. Both coroutines start only once the opening animation completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadWindowParams : WindowParams
{
    public CustomScenario scenario;
}

public class DownloadingWindow : ScenarioCreatorWindow
{
    protected DownloadWindowParams param;
    /// <summary>
    /// Set by User_onError and never cleared here; a set value skips the download.
    /// </summary>
    protected string errorMessage;

    protected override void Enable()
    {
        base.Enable();

        User.onError += User_onError;
    }

    protected override void Disable()
    {
        base.Disable();

        User.onError -= User_onError;
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as DownloadWindowParams;

        return base.ProcessOpen(parameters, dir);
    }

    protected override void OnAnimateInComplete()
    {
        base.OnAnimateInComplete();

        StartCoroutine(UpdateLabelCo());
        StartCoroutine(DoDownloadScenario());
    }

    void User_onError(string obj)
    {
        errorMessage = obj;
    }

    protected IEnumerator DoDownloadScenario()
    {
        if (errorMessage == null)
        {
            yield return StartCoroutine(User.me.DownloadScenarioCo(
                param.scenario.metaData.uniqId,
                param.scenario.metaData.filename
                ));
        }

        // Checked again after the download so that errors reported during it also show the alert.
        // In that case the window closes once the alert is dismissed.
        if (errorMessage != null)
        {
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(
                new AccountAlertWindowParams()
                {
                    message = errorMessage,
                    closeFunc = delegate ()
                    {
                        WindowManager.instance.CloseWindow();
                    }
                }
            );
        }
        else
        {
            WindowManager.instance.CloseWindow();
        }
    }

    protected IEnumerator UpdateLabelCo()
    {
        // Rebuilds the text every 0.8 seconds with count dots on each side, so count 1 gives
        // ".Downloading.". The loop has no exit and runs until Unity stops the coroutine.
        int count = 1;
        string msg;

        while (true)
        {
            msg = string.Empty;

            for (int i = 0; i < count; i++)
            {
                msg += ".";
            }

            msg += "Downloading";

            for (int i = 0; i < count; i++)
            {
                msg += ".";
            }

            count++;

            if (count < 3)
                count = 1;

            yield return new WaitForSeconds(0.8F);
        }
    }
}
