/*
 * One-button alert. ProcessOpen shows the message and an optional button label, and ClickOk closes
 * the window, then runs okFunc if one was given.
 */
using System.Collections;
using TMPro;

public class SimpleAlertWindowParams : WindowParams
{
    public string message;
    public System.Action okFunc;
    public string okText;
}

public class SimpleAlertWindow : ScenarioCreatorWindow
{
    private SimpleAlertWindowParams param;

    public TextMeshProUGUI messageLbl;
    public TextMeshProUGUI okLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = parameters as SimpleAlertWindowParams;
        this.messageLbl.text = this.param.message;

        // A null okText leaves the label's existing text in place.
        if (param.okText != null)
        {
            this.okLbl.text = this.param.okText;
        }

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickOk()
    {
        if (this.param.okFunc != null) {
            // okFunc is placed in the close callback, so it runs as part of closing rather than
            // before CloseSelf.
            this.SetCloseFunc(delegate {
                this.param.okFunc();
            });
        }
        this.CloseSelf();
    }
}
