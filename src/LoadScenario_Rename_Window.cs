/*
 * Renames a local scenario. On open the input is prefilled with the current filename and focused,
 * and Save applies the trimmed name only if it is not empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LoadScenario_Rename_WindowParams : WindowParams
{
    public CustomScenario scenario;
    public bool cloud;
}

public class LoadScenario_Rename_Window : ScenarioCreatorWindow
{
    public TMP_InputField filenameIpt;
    public Button renameBtn;

    LoadScenario_Rename_WindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as LoadScenario_Rename_WindowParams;

        filenameIpt.text = param.scenario.metaData.filename;
        filenameIpt.Select();

        return base.ProcessOpen(parameters, dir);
    }

    #region CLICK EVENTS

    public void ClickSave()
    {
        string trimmedFileName = filenameIpt.text.Trim();

        // Blank names and cloud scenarios are left unchanged, though the window still closes. For
        // example, "  map 2 " is saved as "map 2".
        if (trimmedFileName.Length > 0 && param.cloud == false)
        {
            User.me.RenameScenario(param.scenario, trimmedFileName);
        }

        CloseSelf();
    }

    public void ClickClose()
    {
        CloseSelf();
    }

    #endregion
}
