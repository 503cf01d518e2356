/*
 * Registration form: it validates email, username and matching passwords, then opens a
 * RegisteringWindow overlay that performs the request. Validation errors appear in an alert
 * overlay without closing the form, so the user can correct the entries. nextAction from the
 * params is passed on to both the registering and the login windows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RegisterWindowParams : WindowParams
{
    public ShareMenuWindow.NextAction nextAction;
}

public class RegisterWindow : ScenarioCreatorWindow
{
    public TMP_InputField usernameIpt;
    public TMP_InputField emailIpt;
    public TMP_InputField password1Ipt;
    public TMP_InputField password2Ipt;

    public GameObject buttonsGrp;

    private RegisterWindowParams param;

    public override void GainFocus() {
        base.GainFocus();
        buttonsGrp.SetActive(true);
    }

    public override void LoseFocus1() {
        base.LoseFocus1();
        buttonsGrp.SetActive(false);
    }

    private void SetError(string msg) {
        WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = msg });
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as RegisterWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickRegister() {
        string email = emailIpt.text.Trim();
        string username = usernameIpt.text.Trim();
        string pass = password1Ipt.text.Trim();
        string confirmPass = password2Ipt.text.Trim();

        // Checks run in order and stop at the first failure; email and username are only checked
        // for emptiness.
        if (email.Length == 0) {
            SetError("Invalid email");
            return;
        }

        if (username.Length == 0) {
            SetError("Invalid username");
            return;
        }

        // Length is measured after trimming, so "  ab " counts as 2 and is rejected.
        if (pass.Length < 3) {
            SetError("Password must be at least 3 characters");
            return;
        }

        if (pass != confirmPass) {
            SetError("Passwords do not match!");
        } else {
            WindowManager.instance.OpenWindowOverlay<RegisteringWindow>(new RegisteringWindowParams {
                email = email,
                username = username,
                password = pass,
                nextAction = param.nextAction
            });
        }
    }

    public void ClickLogIn() {
        if (param.nextAction == ShareMenuWindow.NextAction.Publish) {
            SetCloseFunc(() => {
                WindowManager.instance.OpenWindowOverlay<LogInWindow>(new LogInWindowParams {
                    nextAction = param.nextAction
                });
            });
            CloseSelf();
        } else {
            // The non-publish path also passes this window's closeFunc on to the login window.
            WindowManager.instance.OpenWindow<LogInWindow>(new LogInWindowParams {
                nextAction = param.nextAction,
                closeFunc = param.closeFunc
            }, 0);
        }
    }

    public void ClickBack() {
        CloseSelf();
    }
}
