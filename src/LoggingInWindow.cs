/*
 * Shows a waiting overlay while the shared user object logs in, then routes on the outcome. Login
 * starts only once the open animation finishes, and User events are handled only while the window
 * is enabled. Success closes the overlay and then moves to publish or backup, or closes a window,
 * depending on nextAction; failure closes it and opens an alert with the message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Data passed in by the login form; nextAction decides where Advance goes.
/// </summary>
public class LoggingInWindowParams : WindowParams
{
    public string email;
    public string password;
    public ShareMenuWindow.NextAction nextAction;
}

public class LoggingInWindow : ScenarioCreatorWindow
{
    private LoggingInWindowParams param;

    protected override void Enable() {
        base.Enable();
        User.onLogIn += User_onLogIn;
        User.onError += User_onError;
    }

    protected override void Disable() {
        base.Disable();
        User.onLogIn -= User_onLogIn;
        User.onError -= User_onError;
    }

    private void User_onLogIn(User user) {
        // Advance runs from the close callback, so the next screen opens only after this overlay
        // has finished closing.
        SetCloseFunc(() => {
            Advance();
        });
        CloseSelf();
    }

    private void Advance() {
        switch(param.nextAction) {
            case ShareMenuWindow.NextAction.Publish:
                ScenarioCreator.instance.GoToPublishScenarioScreen();
                break;
            case ShareMenuWindow.NextAction.BackUp:
                ScenarioCreator.instance.GoToBackupScenarioScreen();
                break;
            // Any action other than Publish or BackUp asks the window manager to close a window
            // instead of opening a new screen.
            default:
                WindowManager.instance.CloseWindow();
                break;
        }
    }

    private void User_onError(string msg) {
        SetError(msg);
    }

    private void SetError(string msg) {
        SetCloseFunc(() => {
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = msg });
        });
        CloseSelf();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as LoggingInWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    protected override void OnAnimateInComplete() {
        base.OnAnimateInComplete();
        StartCoroutine(UpdateLabelCo());
        // The result is not returned here; it arrives through the onLogIn or onError events
        // subscribed in Enable.
        StartCoroutine(User.me.LogIn(param.email, param.password));
    }

    private IEnumerator UpdateLabelCo() {
        int count = 1;
        while (true) {
            string msg = "updating";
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
