/*
 * Screen shown after registration succeeds, with a button leading to login. nextAction is carried
 * through so that login can resume the publish or backup flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RegisterConfirmEmailWindowParams : WindowParams {
    public ShareMenuWindow.NextAction nextAction;
}

public class RegisterConfirmEmailWindow : ScenarioCreatorWindow
{
    private RegisterConfirmEmailWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as RegisterConfirmEmailWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickLogIn() {
        // For Publish the window closes and login opens as an overlay from the close callback;
        // otherwise login replaces this screen.
        if (param.nextAction == ShareMenuWindow.NextAction.Publish) {
            SetCloseFunc(() => {
                WindowManager.instance.OpenWindowOverlay<LogInWindow>(new LogInWindowParams {
                    nextAction = param.nextAction
                });
            });
            CloseSelf();
        } else {
            WindowManager.instance.OpenWindow<LogInWindow>(new LogInWindowParams {
                nextAction = param.nextAction
            }, 1);
        }
    }
}
