/*
 * Upload overlay that sends a chosen scenario to the server, together with the one it replaces if
 * any, then returns to the published list. Errors raised by User while the window is enabled are
 * stored in errorMessage. The publish coroutine starts after the open animation and checks that
 * field both before and after uploading.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PublishingWindowParams : WindowParams
{
    /// <summary>
    /// The existing scenario handed to the server call as the one being replaced; may be null.
    /// </summary>
    public CustomScenario removeScenario;
    public CustomScenario publishScenario;
}

public class PublishingWindow : ScenarioCreatorWindow
{
    protected PublishingWindowParams param;
    protected string errorMessage;

    protected override void Enable() {
        base.Enable();
        User.onError += User_onError;
    }

    protected override void Disable() {
        base.Disable();
        User.onError -= User_onError;
    }

    private void User_onError(string obj) {
        errorMessage = obj;
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as PublishingWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    protected override void OnAnimateInComplete() {
        base.OnAnimateInComplete();

        StartCoroutine(DoPublishProcessCo());
        StartCoroutine(UpdateLabelCo());
    }

    protected virtual IEnumerator DoPublishProcessCo() {
        // If an error is already recorded, the upload is skipped and the flow goes straight to the
        // alert.
        if (errorMessage == null) {
            yield return StartCoroutine(User.me.StoreScenarioOnServerCo(param.publishScenario, param.removeScenario));
        }
        
        if (errorMessage != null) {
            // On failure the list reopens only after the alert is dismissed; on success it reopens
            // at once.
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams {
                message = errorMessage,
                closeFunc = () => {
                    WindowManager.instance.OpenWindow<PublishScenarioWindow>(-1);
                }
            });
        } else {
            WindowManager.instance.OpenWindow<PublishScenarioWindow>(-1);
        }
    }

    protected IEnumerator UpdateLabelCo() {
        int count = 1;
        while (true) {
            string msg = string.Empty;
            for (int i = 0; i < count; i++) {
                msg += ".";
            }
            msg += "publishing";
            for (int i = 0; i < count; i++) {
                msg += ".";
            }
            count++;

            if (count < 3) {
                count = 1;
            }

            yield return new WaitForSeconds(0.8f);
        }
    }
}
