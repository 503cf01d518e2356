/*
 * Waiting overlay that runs the user's registration request once the open animation finishes. On
 * success it closes and, from the close callback, opens the confirm-email screen with nextAction.
 * On an error it closes and shows an alert. User events are handled only while the window is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RegisteringWindowParams : WindowParams
{
    public string email;
    public string username;
    public string password;
    public ShareMenuWindow.NextAction nextAction;
}

public class RegisteringWindow : ScenarioCreatorWindow
{
    private RegisteringWindowParams param;

	protected override void Enable() {
		base.Enable();
		User.onRegister += User_onRegister;
		User.onError += User_onError;
	}

	protected override void Disable() {
		base.Disable();
		User.onRegister -= User_onRegister;
        User.onError -= User_onError;
    }

	private void User_onRegister(string msg) {
		// Advance is deferred to the close callback, so the confirm-email screen opens after this
		// overlay is gone.
		SetCloseFunc(() => {
            Advance();
        });
		CloseSelf();
	}

    private void Advance() {
        Debug.Log("Advance() - aram.nextAction:" + param.nextAction);
        WindowManager.instance.OpenWindow<RegisterConfirmEmailWindow>(new RegisterConfirmEmailWindowParams {
            nextAction = param.nextAction
        }, 1);
    }

    private void User_onError(string msg) {
        SetError(msg);
    }

    private void SetError(string msg) {
        SetCloseFunc(() => {
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = msg });
        });
        CloseSelf();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as RegisteringWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    protected override void OnAnimateInComplete() {
        base.OnAnimateInComplete();
        StartCoroutine(UpdateLabelCo());
        // Registration runs as a coroutine on this window; its result arrives through the
        // onRegister or onError events, not as a return value.
        StartCoroutine(User.me.Register(param.email, param.username, param.password));
    }

    private IEnumerator UpdateLabelCo() {
        int count = 1;
        while (true) {
            string msg = "updating";
            for (int i = 0; i < count; i++) {
                msg += ".";
            }
            count++;

            if (count < 3) {
                count = 1;
            }

            yield return new WaitForSeconds(0.8f);
        }
    }
}
