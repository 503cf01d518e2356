/*
 * Registration panel that checks the email, username, password and confirmation locally, then
 * starts the User register coroutine. Results come back through the static User.onError and
 * User.onRegister events, subscribed in OnEnable and removed in OnDisable. UpdateState maps the
 * state to the button, label and input visibility. The success callback and OnValueChanged set the
 * button and label directly, so the state field and input locks stay unchanged.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registration panel; its register callback shows the button and label directly instead of through
/// UpdateState.
/// </summary>
public class UIScenarioManager_Register : MonoBehaviour
{
    public enum State
    {
        Open,
        Closed,
        Error
    }

    private State state;

    public InputField emailIpt;
    public InputField usernameIpt;
    public InputField passwordIpt;
    public InputField confirmIpt;

    public Button registerBtn;
    public Text errorLbl;

    private void OnEnable()
    {
        User.onError += User_onError;
        User.onRegister += User_onRegister;
        registerBtn.gameObject.SetActive(true);
        errorLbl.gameObject.SetActive(false);
        UpdateState(State.Open);
    }

    private void OnDisable()
    {
        User.onError -= User_onError;
        User.onRegister -= User_onRegister;
    }

    /// <summary>
    /// Shows the error and moves to the Error state, so the inputs can be edited again.
    /// </summary>
    private void User_onError(string errorMessage)
    {
        SetError(errorMessage);
    }

    private void User_onRegister(string message)
    {
        // The state is not changed, so after a successful request it stays Closed and the inputs
        // remain locked, with only the message shown.
        registerBtn.gameObject.SetActive(false);
        errorLbl.gameObject.SetActive(true);
        errorLbl.text = message;
    }

    private void SetError(string errorMessage)
    {
        UpdateState(State.Error);
        errorLbl.text = errorMessage;
    }

    private void UpdateState(State state)
    {
        this.state = state;

        registerBtn.gameObject.SetActive(state == State.Open);
        errorLbl.gameObject.SetActive(state == State.Closed || state == State.Error);
        emailIpt.interactable = (state != State.Closed);
        usernameIpt.interactable = (state != State.Closed);
        passwordIpt.interactable = (state != State.Closed);
        confirmIpt.interactable = (state != State.Closed);
    }

    private bool Verify(string email, string username, string password, string confirm)
    {
        // The first failing check sets its error and stops. The order is: email empty, email
        // format, username empty, password empty, password mismatch.
        if (email.Length == 0)
        {
            SetError("Please enter email");
            return false;
        }

        // This is the same pattern as the log-in panel: single separators between alphanumeric
        // runs, hyphens inside domain labels, and a 2–20 letter top-level part.
        bool rightEmail = Regex.IsMatch(email, "^[A-Za-z0-9]+([._+-][A-Za-z0-9]+)*@[A-Za-z0-9]+(-+[A-Za-z0-9]+)*(\\.[A-Za-z0-9]+(-+[A-Za-z0-9]+)*)*\\.[A-Za-z]{2,20}$");
        if (!rightEmail)
        {
            SetError("Invalid email address");
            return false;
        }

        if (username.Length == 0)
        {
            SetError("Please enter username");
            return false;
        }

        if (password.Length == 0)
        {
            SetError("Please enter password");
            return false;
        }

        // Both fields are compared after trimming, so " abc" and "abc" count as matching.
        if (password != confirm)
        {
            SetError("Passwords don't match");
            return false;
        }

        return true;
    }

    private IEnumerator TryRegisterCo()
    {
        // The trimmed values replace the field text before checking, so what is validated and sent
        // matches what the user sees.
        emailIpt.text = emailIpt.text.Trim();
        usernameIpt.text = usernameIpt.text.Trim();
        passwordIpt.text = passwordIpt.text.Trim();
        confirmIpt.text = confirmIpt.text.Trim();

        if (!Verify(emailIpt.text, usernameIpt.text, passwordIpt.text, confirmIpt.text))
        {
            yield break;
        }

        UpdateState(State.Closed);
        errorLbl.text = "Verifying...";
        yield return new WaitForSeconds(0.2f);
        // The register coroutine is started but not awaited, so this coroutine ends right away.
        // Its outcome arrives only through the User events. The confirmation is not sent.
        StartCoroutine(User.me.Register(emailIpt.text, usernameIpt.text, passwordIpt.text));
    }

    public void ClickRegister()
    {
        StartCoroutine(TryRegisterCo());
    }

    public void ClickClose()
    {
        UIScenarioManagerWindow.instance.UpdatePanel(UIScenarioManagerWindow.PanelType.Scenarios);
    }

    public void OnValueChanged(string content)
    {
        // Only the button and label are switched here; the state and the input locks are left as
        // they are.
        registerBtn.gameObject.SetActive(true);
        errorLbl.gameObject.SetActive(false);
    }
}
