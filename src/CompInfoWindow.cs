/*
 * Shows a message passed in CompInfoWindowParams and closes on request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CompInfoWindowParams : WindowParams
{
    public string message;
}

public class CompInfoWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI mainLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The as-cast yields null for any other parameter type, so this line requires
        // CompInfoWindowParams.
        mainLbl.text = (parameters as CompInfoWindowParams).message;

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
