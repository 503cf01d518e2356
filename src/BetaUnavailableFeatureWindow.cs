/*
 * Informational window that opens exactly as the base window does; its only action, OK, closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetaUnavailableFeatureWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickOK()
    {
        CloseSelf();
    }
}
