/*
 * Shows a yes/no prompt whose message, button labels and callbacks come from AlertWindowParams.
 * Either button closes the window. Before closing, it registers its callback, if there is one,
 * through SetCloseFunc.
 */
using System.Collections;
using TMPro;

public class AlertWindowParams : WindowParams
{
    public string message;
    public System.Action yesFunc;
    public System.Action noFunc;
    public string yesText;
    public string noText;
}

public class AlertWindow : ScenarioCreatorWindow
{
    #region vars

    private AlertWindowParams param;

    #endregion

    #region objs

    public TextMeshProUGUI messageLbl;
    public TextMeshProUGUI yesLbl;
    public TextMeshProUGUI noLbl;

    #endregion

    #region init

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as AlertWindowParams;
        messageLbl.text = param.message;
        // A null yesText or noText leaves the label's existing text unchanged, so callers only set
        // the labels they want to override.
        if(param.yesText != null)
        {
            yesLbl.text = param.yesText;
        }
        if(param.noText != null)
        {
            noLbl.text = param.noText;
        }
        return base.ProcessOpen(parameters, dir);
    }

    #endregion

    #region controller

    public void ClickYes()
    {
        if (param.yesFunc != null)
        {
            // The callback is not called directly. It is wrapped and handed to SetCloseFunc before
            // CloseSelf, and the wrapper reads param.yesFunc when it runs. If yesFunc is null,
            // nothing is registered and the window just closes.
            SetCloseFunc(() =>
            {
                param.yesFunc();
            });
        }
        CloseSelf();
    }

    public void ClickNo()
    {
        if (param.noFunc != null)
        {
            SetCloseFunc(() =>
            {
                param.noFunc();
            });
        }
        CloseSelf();
    }

    #endregion
}
