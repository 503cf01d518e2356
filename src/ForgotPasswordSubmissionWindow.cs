/*
 * Confirmation shown after a password reset request; it displays the message from its params, and
 * Proceed closes it.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class ForgotPasswordSubmissionWindowParams : WindowParams
{
    public string message;
}

public class ForgotPasswordSubmissionWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI mainLbl;

    private ForgotPasswordSubmissionWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as ForgotPasswordSubmissionWindowParams;

        // Requires ForgotPasswordSubmissionWindowParams; any other type leaves param null and this
        // line fails.
        mainLbl.text = param.message;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickProceed()
    {
        CloseSelf();
    }
}
