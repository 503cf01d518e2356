/*
 * Form that asks for the account confirmation email to be resent. Submitting hides the buttons
 * until a reply arrives through the User forgot-password events. An error shows an alert and
 * restores the buttons; success closes the form and then shows a sent notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ResendConfirmationWindowParams : WindowParams {
    public string email;
}

public class ResendConfirmationWindow : ScenarioCreatorWindow
{
    public TMP_InputField emailIpt;
    public GameObject buttonsGrp;

    private ResendConfirmationWindowParams param;

    protected override void Enable() {
        base.Enable();
        // Both success and failure arrive through the forgot-password events, so those are the
        // ones this window listens to.
        User.onForgotPasswordError += User_onError;
        User.onForgotPassword += User_onResendConfirmation;
    }

    protected override void Disable() {
        base.Disable();
        User.onForgotPasswordError -= User_onError;
        User.onForgotPassword -= User_onResendConfirmation;
    }

    private void User_onError(string msg) {
        SetError(msg);
        buttonsGrp.SetActive(true);
    }

    private void User_onResendConfirmation(string res) {
        SetCloseFunc(() => {
            WindowManager.instance.OpenWindowOverlay<ForgotPasswordSubmissionWindow>(new ForgotPasswordSubmissionWindowParams {
                message = CLocalisationManager.GetText("UI_Nexus_Resend_Confirmation_Sent")
            });
        });
        CloseSelf();
    }

    private void SetError(string msg) {
        WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = msg });
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as ResendConfirmationWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickSubmit() {
        string email = emailIpt.text.Trim();
        // An empty email only shows an alert; the buttons stay visible and no request is made.
        if (email.Length == 0) {
            SetError("Enter your email!");
        } else {
            // Hiding the buttons blocks repeat submissions while the request is pending.
            buttonsGrp.SetActive(false);
            User.me.ResendConfirmation(email);
        }
    }

    public void ClickBack() {
        CloseSelf();
    }
}
