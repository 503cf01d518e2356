/*
 * Overlay shown when the required game is not installed; it sets a fixed message on open and can
 * ask the platform to start the download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NoPlagueIncWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI messageLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        messageLbl.text = "Plague Inc is not installed!";
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickDownloadNow() {
        // Invokes the named download method on the creator's current activity object, then closes
        // the overlay.
        ScenarioCreator.instance.currentActivity.Call("downloadPlagueInc");
        CloseSelf();
    }

    public void ClickClose() {
        CloseSelf();
    }
}
