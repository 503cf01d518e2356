/*
 * Overlay telling the user there is no internet connection, with only a close button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NoInternetWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickClose() {
        CloseSelf();
    }
}
