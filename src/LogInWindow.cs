/*
 * Collects login credentials, checks them for emptiness and hands them to a LoggingInWindow
 * overlay, which performs the actual login and the routing afterwards. The nextAction received in
 * the open parameters is forwarded to each follow-up window, so the flow can continue to
 * publishing or backup after authentication. Focus changes hide the buttons while another overlay
 * sits on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LogInWindow : ScenarioCreatorWindow
{
    public TMP_InputField emailIpt;
    public TMP_InputField passwordIpt;

    public GameObject buttonsGrp;

    /// <summary>
    /// Set in ProcessOpen. ClickLogIn and ClickRegister read nextAction from it, so the window must
    /// be opened with LogInWindowParams.
    /// </summary>
    private LogInWindowParams param;

    private void SetError(string msg) {
        WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = msg });
    }

    public override void GainFocus() {
        base.GainFocus();
        buttonsGrp.SetActive(true);
    }

    public override void LoseFocus1() {
        base.LoseFocus1();
        buttonsGrp.SetActive(false);
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as LogInWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickLogIn() {
        // The email is trimmed and lowercased, so " User@X " and "user@x" log in identically; the
        // password is only trimmed.
        string email = emailIpt.text.Trim().ToLower();
        string pass = passwordIpt.text.Trim();

        // A special email value skips login entirely: it switches the creator to the Development
        // release type and closes without checking the password.
        if (email == "devaccess") {
            ScenarioCreator.instance.releaseType = ScenarioCreator.ReleaseType.Development;
            CloseSelf();
            return;
        }

        if (email.Length == 0) {
            SetError("Enter your email!");
        } else if (pass.Length == 0) {
            SetError("Enter your password!");
        } else {
            WindowManager.instance.OpenWindowOverlay<LoggingInWindow>(new LoggingInWindowParams { 
                email = email,
                password = pass,
                nextAction = param.nextAction
            });
        }
    }

    public void ClickRegister() {
        // For Publish the window closes first and the register overlay opens from the close
        // callback, so the two never stack; other actions replace this window directly.
        if (param.nextAction == ShareMenuWindow.NextAction.Publish) {
            SetCloseFunc(() => {
                WindowManager.instance.OpenWindowOverlay<RegisterWindow>(new RegisterWindowParams {
                    nextAction = param.nextAction
                });
            });
            CloseSelf();
        } else {
            WindowManager.instance.OpenWindow<RegisterWindow>(new RegisterWindowParams {
                nextAction = param.nextAction
            }, 0);
        }
    }

    public void ClickForgottenPassword() {
        WindowManager.instance.OpenWindowOverlay<ForgotPasswordWindow>();
    }

    public void ClickResendConfirmation() {
        WindowManager.instance.OpenWindowOverlay<ResendConfirmationWindow>();
    }

    public void ClickBack() {
        CloseSelf();
    }
}
