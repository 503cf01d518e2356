/*
 * Log-in panel that checks the email and password locally and then runs the User log-in coroutine.
 * The result arrives through the static User.onError and User.onLogIn events, which are subscribed
 * in OnEnable and removed in OnDisable. The state controls visibility: Open shows the button;
 * Closed hides it, shows the label and locks the inputs; Error shows the label with the inputs
 * still editable. Any edit returns the panel to Open.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioManager_LogIn : MonoBehaviour
{
    public enum State
    {
        Open,
        Closed,
        Error
    }

    private State state;

    public InputField emailIpt;
    public InputField passwordIpt;
    public Button logInBtn;
    public Text errorLbl;

    private void OnEnable()
    {
        User.onError += User_onError;
        User.onLogIn += User_onLogIn;
        // Every enable starts in Open, so an earlier error or "Verifying..." message is not shown
        // again.
        UpdateState(State.Open);
    }

    private void OnDisable()
    {
        User.onError -= User_onError;
        User.onLogIn -= User_onLogIn;
    }

    private void User_onError(string errorMessage)
    {
        SetError(errorMessage);
    }

    private void User_onLogIn(User user)
    {
        // The window instance is checked because the event can arrive when no scenario manager
        // window exists.
        if (UIScenarioManagerWindow.instance != null)
        {
            UIScenarioManagerWindow.instance.UpdatePanel(UIScenarioManagerWindow.PanelType.Scenarios);
        }
    }

    private void SetError(string errorMessage)
    {
        UpdateState(State.Error);
        errorLbl.text = errorMessage;
    }

    private void UpdateState(State state)
    {
        this.state = state;

        logInBtn.gameObject.SetActive(state == State.Open);
        errorLbl.gameObject.SetActive(state == State.Closed || state == State.Error);
        emailIpt.interactable = (state != State.Closed);
        passwordIpt.interactable = (state != State.Closed);
    }
        
    private bool Verify(string email, string password)
    {
        if (email.Length == 0)
        {
            // The checks run in order, and the first failure sets the error and returns false.
            SetError("Please enter email");
            return false;
        }

        bool rightEmail = Regex.IsMatch(email, "^[A-Za-z0-9]+([._+-][A-Za-z0-9]+)*@[A-Za-z0-9]+(-+[A-Za-z0-9]+)*(\\.[A-Za-z0-9]+(-+[A-Za-z0-9]+)*)*\\.[A-Za-z]{2,20}$");
        if (!rightEmail)
        {
            SetError("Invalid email address");
            return false;
        }

        if (password.Length == 0)
        {
            SetError("Please enter password");
            return false;
        }

        return true;
    }

    private IEnumerator TryLogInCo()
    {
        // The trimmed values are written back into the fields, so the check and the request use
        // exactly the text shown.
        emailIpt.text = emailIpt.text.Trim();
        passwordIpt.text = passwordIpt.text.Trim();

        if (!Verify(emailIpt.text, passwordIpt.text))
        {
            yield break;
        }

        // Closed locks the inputs and hides the button while the request runs; the outcome comes
        // back only through the User events.
        UpdateState(State.Closed);
        errorLbl.text = "Verifying...";
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(User.me.LogIn(emailIpt.text, passwordIpt.text));
    }

    public void ClickLogIn()
    {
        StartCoroutine(TryLogInCo());
    }

    public void ClickClose()
    {
        UIScenarioManagerWindow.instance.UpdatePanel(UIScenarioManagerWindow.PanelType.Scenarios);
    }

    public void OnValueChanged(string content)
    {
        // Returns to Open on any edit, which hides an error and shows the button again.
        UpdateState(State.Open);
    }
}
