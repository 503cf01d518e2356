/*
 * Confirmation overlay after saving, showing a success text plus any warning left by the last
 * save.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScenarioSavedConfirmationWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI mainLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        string msg = CLocalisationManager.GetText("UI_Save_Successful_Text");
        // A non-empty save error is appended after a blank line with a "Warning:" prefix.
        if (ScenarioCreator.instance.lastSaveErrorMessage.Length > 0) {
            msg += "\n\n" + "Warning: " + ScenarioCreator.instance.lastSaveErrorMessage;
        }

        mainLbl.text = msg;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickOK() {
        CloseSelf();
    }
}
