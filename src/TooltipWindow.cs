/*
 * Overlay that shows a single message from TooltipWindowParams until ClickClose closes it.
 */
using System.Collections;
using TMPro;

public class TooltipWindowParams : WindowParams
{
    /// <summary>
    /// This default is shown as it stands when a caller leaves message unset.
    /// </summary>
    public string message = "[blank]";
}

public class TooltipWindow : ScenarioCreatorWindow
{
    private TooltipWindowParams param;

    public TextMeshProUGUI messageLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = parameters as TooltipWindowParams;
        this.messageLbl.text = this.param.message;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickClose()
    {
        this.CloseSelf();
    }
}
