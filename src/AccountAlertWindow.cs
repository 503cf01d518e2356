/*
 * Shows a single message passed in through the open parameters and closes itself when dismissed.
 */
using System.Collections;
using TMPro;

public class AccountAlertWindowParams : WindowParams
{

    #region vars

    public string message;

    #endregion
}

public class AccountAlertWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI mainLbl;

    #region vars

    private AccountAlertWindowParams param;

    #endregion

    #region init

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // Callers must open this window with AccountAlertWindowParams. With any other type the
        // cast gives null and reading message fails.
        param = parameters as AccountAlertWindowParams;
        mainLbl.text = param.message;
        return base.ProcessOpen(parameters, dir);
    }

    #endregion

    #region controller

    public void ClickClose()
    {
        CloseSelf();
    }

    #endregion
}
