/*
 * Overlay that opens an external merchandise page through Application.OpenURL, or simply closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MerchWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickGetIt() {
        UnityEngine.Application.OpenURL("https://studio.example/merch");
    }

    public void ClickClose() {
        CloseSelf();
    }
}
