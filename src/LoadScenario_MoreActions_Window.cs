/*
 * Overlay of actions for one scenario: rename, duplicate, delete or close. Rename and delete
 * register a close callback before CloseSelf, so the follow-up window opens after this overlay has
 * closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadScenario_MoreActions_WindowParams : WindowParams
{
    public CustomScenario scenario;
    public System.Action deleteFunc;
}

public class LoadScenario_MoreActions_Window : ScenarioCreatorWindow
{
    LoadScenario_MoreActions_WindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as LoadScenario_MoreActions_WindowParams;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickRename()
    {
        SetCloseFunc(delegate ()
        {
            WindowManager.instance.OpenWindowOverlay<LoadScenario_Rename_Window>(new LoadScenario_Rename_WindowParams() { scenario = param.scenario });
        });

        CloseSelf();
    }

    public void ClickDuplicate()
    {
        // Duplicates immediately, without asking for confirmation.
        User.me.DuplicateScenario(param.scenario, string.Empty);
        CloseSelf();
    }

    public void ClickDelete()
    {
        SetCloseFunc(delegate ()
        {
            // Deletion needs confirmation: only the alert's yes callback opens DeleteWindow and
            // removes the scenario locally.
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
            {
                message = CLocalisationManager.GetText("UI_Events_Delete_Warning"),
                yesFunc = delegate ()
                {
                    WindowManager.instance.OpenWindowOverlay<DeleteWindow>(new DeleteWindowParams() { scenario = param.scenario });

                    // Actually delete...
                    User.me.DeleteLocally(param.scenario);

                    Refresh();
                }
            });

            // deleteFunc is optional and is checked for null before it is called.
            if(param.deleteFunc != null)
            {
                param.deleteFunc();
            }

        });

        CloseSelf();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
