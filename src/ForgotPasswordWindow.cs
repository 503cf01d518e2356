/*
 * Requests a password reset email. Submitting hides the buttons and starts User.me.ForgotPassword.
 * The outcome arrives through two User events that are subscribed only while the window is
 * enabled. An error shows an alert and brings the buttons back. Success closes this window and
 * then opens the confirmation window.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class ForgotPasswordWindowParams : WindowParams
{
    public string email;
}

public class ForgotPasswordWindow : ScenarioCreatorWindow
{
    public TMP_InputField emailIpt;

    public GameObject buttonsGrp;

    private ForgotPasswordWindowParams param;

    protected override void Enable()
    {
        base.Enable();

        User.onForgotPasswordError += User_onError;
        User.onForgotPassword += User_onForgottenPassword;
    }

    protected override void Disable()
    {
        base.Disable();

        User.onForgotPasswordError -= User_onError;
        User.onForgotPassword -= User_onForgottenPassword;
    }

    void User_onError(string msg)
    {
        SetError(msg);
        buttonsGrp.SetActive(true);
    }

    void User_onForgottenPassword(string res)
    {
        // The close callback is set before CloseSelf so that the confirmation overlay opens as
        // part of closing this window.
        SetCloseFunc(() => {
            WindowManager.instance.OpenWindowOverlay<ForgotPasswordSubmissionWindow>(
            new ForgotPasswordSubmissionWindowParams()
            {
                message = CLocalisationManager.GetText("UI_Nexus_Forgotten_Password_Sent")
            }
            );
        });

        CloseSelf();
    }

    void SetError(string msg)
    {
        WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams()
        {
            message = msg
        });
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as ForgotPasswordWindowParams;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickSubmit()
    {
        string email = emailIpt.text.Trim();

        // Input made only of whitespace trims to empty and gets the same error without starting
        // the request.
        if (email.Length == 0)
        {
            SetError("Enter your email!");
        }
        else
        {
            // Hidden to block repeat submits until an event answers; User_onError shows them
            // again.
            buttonsGrp.SetActive(false);

            StartCoroutine(User.me.ForgotPassword(email));
        }

    }

    public void ClickBack()
    {
        CloseSelf();
    }
}
