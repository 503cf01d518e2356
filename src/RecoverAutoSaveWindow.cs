/*
 * Prompt asking whether to restore the autosaved scenario: yes loads it into the editor after the
 * window closes, and no discards it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RecoverAutoSaveWindowParams : WindowParams {
    public System.Action yesFunc;
    public System.Action noFunc;
}

public class RecoverAutoSaveWindow : ScenarioCreatorWindow
{
    private RecoverAutoSaveWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as RecoverAutoSaveWindowParams;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickYes() {
        SetCloseFunc(() => {
            // Loaded after closing, so the editor opens without this prompt on top; SetDirty marks
            // the restored scenario as changed.
            ScenarioCreator.instance.EditScenario(ScenarioCreator.instance.GetAutosaveScenario());
            ScenarioCreator.instance.currentScenario.SetDirty();
        });
        CloseSelf();
    }

    public void ClickNo() {
        // The autosave is cleared before closing, so declining discards it.
        ScenarioCreator.instance.ClearAutoSaveScenario();
        CloseSelf();
    }
}
