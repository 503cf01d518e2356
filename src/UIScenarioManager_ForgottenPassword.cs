/*
 * Sends a password-reset request for the entered email and can return to the scenarios panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioManager_ForgottenPassword : MonoBehaviour
{
    public InputField emailIpt;
    public Button submitBtn;

    private IEnumerator TrySubmitCo()
    {
        // The submit button is hidden to block repeat submits and is not shown again here.
        submitBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        // Waits for the User request coroutine to finish inside this one.
        yield return StartCoroutine(User.me.ForgotPassword(emailIpt.text));
    }

    public void ClickSubmit()
    {
        StartCoroutine(TrySubmitCo());
    }

    public void ClickClose()
    {
        UIScenarioManagerWindow.instance.UpdatePanel(UIScenarioManagerWindow.PanelType.Scenarios);
    }
}
