/*
 * Switches between logged-out and logged-in groups based on User.me. It refreshes on Start, on
 * OnEnable, and on each User.onUserStatusChange while enabled. The click methods forward to the
 * public events, or call LogOut directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIAccountInfo : MonoBehaviour {
    [Header("Not Logged In")]
    public GameObject notLoggedInGrp;
    public event Action onClickLogIn;
    public Button logInBtn;
    public event Action onClickRegister;
    public Button registerBtn;
    public event Action onClickForgottenPassword;
    public Button forgotPasswordBtn;

    [Header("Logged In")]
    public GameObject loggedInGrp;
    public Text usernameLbl;
    public Button logOutBtn;

    #region init framework
    void Start() {
        Refresh();
    }

    void OnEnable() {
        // Paired with the removal in OnDisable, so a disabled panel receives no refreshes and the
        // static event releases it.
        User.onUserStatusChange += User_onUserStatusChange;
        Refresh();
    }

    void OnDisable() {
        User.onUserStatusChange -= User_onUserStatusChange;
    }

    private void User_onUserStatusChange(User user) {
        Refresh();
    }
    #endregion

    private void Refresh() {
        Debug.Log("Refresh");
        notLoggedInGrp.SetActive(!User.me.isLoggedIn);
        loggedInGrp.SetActive(User.me.isLoggedIn);

        // The name is written only when logged in; while the group is hidden, the label keeps its
        // last value.
        if (User.me.isLoggedIn) {
            usernameLbl.text = User.me.username;
        }
    }

    #region events
    /// <summary>
    /// With no subscribers, a click does nothing.
    /// </summary>
    public void ClickLogIn() {
        if (onClickLogIn != null) {
            onClickLogIn();
        }
    }

    public void ClickRegister() {
        if (onClickRegister != null) {
            onClickRegister();
        }
    }

    public void ClickForgotPassword() {
        if (onClickForgottenPassword != null) {
            onClickForgottenPassword();
        }
    }

    public void ClickLogOut() {
        User.me.LogOut();
    }
    #endregion
}
