/*
 * Shows one of three account panels at a time: log in, register or forgotten password. Each open
 * starts on the log-in panel. Both the window's own buttons and the click events of accountInfo
 * switch panels through UpdatePanel. Subscriptions to the static User events and to accountInfo
 * are added in Enable and removed in Disable. These must stay paired, or a disabled window would
 * keep receiving those events.
 */
using System.Collections;

public class AccountWindowParams : WindowParams
{
}

public class AccountWindow : ScenarioCreatorWindow
{
    public enum PanelType
    {
        LogIn,
        Register,
        ForgottenPassword
    }

    #region objs

    public UnityEngine.GameObject logInPanel;
    public UnityEngine.GameObject registerPanel;
    public UnityEngine.GameObject forgottenPasswordPanel;

    public UIAccountInfo accountInfo;

    #endregion

    #region vars

    private AccountWindowParams param;

    #endregion

    protected override void Enable()
    {
        base.Enable();
        User.onLogIn += User_onLogIn;
        User.onRegister += User_onRegister;
        accountInfo.onClickLogIn += AccountInfo_onClickLogIn;
        accountInfo.onClickRegister += AccountInfo_onClickRegister;
        accountInfo.onClickForgottenPassword += AccountInfo_onClickForgottenPassword;
    }

    protected override void Disable()
    {
        base.Disable();
        User.onLogIn -= User_onLogIn;
        User.onRegister -= User_onRegister;
        accountInfo.onClickLogIn -= AccountInfo_onClickLogIn;
        accountInfo.onClickRegister -= AccountInfo_onClickRegister;
        accountInfo.onClickForgottenPassword -= AccountInfo_onClickForgottenPassword;
    }

    private void User_onLogIn(User obj)
    {

    }

    private void User_onRegister(string obj)
    {

    }

    private void AccountInfo_onClickForgottenPassword()
    {
        UpdatePanel(PanelType.ForgottenPassword);
    }

    private void AccountInfo_onClickRegister()
    {
        UpdatePanel(PanelType.Register);
    }

    private void AccountInfo_onClickLogIn()
    {
        UpdatePanel(PanelType.LogIn);
    }

    /// <summary>
    /// Each panel is activated only when its type matches, so exactly one panel is visible after
    /// every call. For example, Register hides the log-in and forgotten-password panels and shows
    /// the register panel.
    /// </summary>
    public void UpdatePanel(PanelType panelType)
    {
        logInPanel.gameObject.SetActive(panelType == PanelType.LogIn);
        registerPanel.gameObject.SetActive(panelType == PanelType.Register);
        forgottenPasswordPanel.gameObject.SetActive(panelType == PanelType.ForgottenPassword);
    }

    #region open/close

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as AccountWindowParams;
        // Resetting to LogIn here means a reopened window never keeps the panel chosen on the
        // previous visit.
        UpdatePanel(PanelType.LogIn);
        return base.ProcessOpen(parameters, dir);
    }

    #endregion

    public void ClickLogIn()
    {
        UpdatePanel(PanelType.LogIn);
    }

    public void ClickRegister()
    {
        UpdatePanel(PanelType.Register);
    }

    public void ClickForgottenPassword()
    {
        UpdatePanel(PanelType.ForgottenPassword);
    }

    public void ClickMainMenu()
    {
        WindowManager.instance.OpenWindow<ShareMenuWindow>();
    }
}
