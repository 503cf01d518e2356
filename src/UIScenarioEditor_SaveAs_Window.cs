/*
 * A window that saves the current scenario under a typed filename and lists the user's unpublished
 * scenarios so one can be picked to overwrite. On open, the filename box is filled with a cleaned
 * default name. ClickSave either renames and saves in place or saves a copy under the new name and
 * switches the editor to it. A confirmation follows, and PostAlert then goes back or, with isExit,
 * to the main menu. The pooled list entries are reset when the list is redrawn and when the window
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class UIScenarioEditor_SaveAs_WindowParams : WindowParams
{
    /// <summary>
    /// Set only by the options window's save-and-exit path.
    /// </summary>
    public bool isExit = false;
}

public class UIScenarioEditor_SaveAs_Window : ScenarioCreatorWindow
{
    public TMP_InputField filenameIpt;
    public TextMeshProUGUI emptyLbl;
    public Button saveBtn;
    public Transform itemHolder;

    UIScenarioEditor_SaveAs_WindowParams param;

    protected override void Enable()
    {
        base.Enable();
        // The listener is added on enable and removed on disable, so it is attached only while the
        // window is active.
        filenameIpt.onEndEdit.AddListener(OnEditFilename);
    }

    protected override void Disable()
    {
        base.Disable();
        filenameIpt.onEndEdit.RemoveListener(OnEditFilename);
    }

    private void OnEditFilename(string text)
    {
        // A name that is empty or only whitespace hides the save button. For example, "   " trims
        // to length 0.
        saveBtn.gameObject.SetActive(text.Trim().Length > 0);
    }

    private void ClearScenarios()
    {
        AssetPoolManager.instance.ResetItems<SaveScenario_ScenarioEntry>();
    }

    private void DrawScenarios(List<CustomScenario> scenarios)
    {
        // Returns any previously drawn entries to the pool so redrawing does not duplicate rows.
        ClearScenarios();
        emptyLbl.gameObject.SetActive(scenarios.Count == 0);

        for (int i = 0, iMax = scenarios.Count; i < iMax; i++)
        {
            SaveScenario_ScenarioEntry item = AssetPoolManager.instance.Get<SaveScenario_ScenarioEntry>();
            item.Init(scenarios[i]);

            item.onSelect += ScenarioEntry_onSelect;

            item.Activate(itemHolder);
        }
    }

    private void ScenarioEntry_onSelect(SaveScenario_ScenarioEntry entry)
    {
        // Choosing an existing entry copies its filename in, so saving then targets that name.
        filenameIpt.text = entry.scenario.metaData.filename;
    }

    internal override void FinaliseDestroy()
    {
        ClearScenarios();

        base.FinaliseDestroy();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The cast yields null when no save-as parameters were passed, and PostAlert checks for
        // this.
        param = parameters as UIScenarioEditor_SaveAs_WindowParams;

        string defaultFilename = ScenarioCreator.instance.currentScenario.metaData.filename;

        // An autosave has no real name of its own, so the scenario title is offered instead.
        if(defaultFilename == "__autosave__")
            defaultFilename = ScenarioCreator.instance.currentScenario.scenarioData.title.value;

        // Removes every character other than ASCII letters, digits and hyphens. For example, "My
        // Plague_2!" becomes "MyPlague2", and a title with none of these characters becomes empty.
        Regex rgx = new Regex("[^a-zA-Z0-9-]");
        defaultFilename = rgx.Replace(defaultFilename, string.Empty);

        filenameIpt.text = defaultFilename;

        List<CustomScenario> _scenarios = User.me.GetUnpublishedScenarios();
        DrawScenarios(_scenarios);

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickSave()
    {
        try
        {
            CustomScenario curScenario = ScenarioCreator.instance.currentScenario;
            Debug.Log("----ClickSave() - CustomScenario.DoesScenarioExist(" + filenameIpt.text + "):" + curScenario.metaData.filename.ToLower());

            // The comparison ignores case, so "Plague" and "plague" count as the same file and the
            // scenario is renamed in place and saved.
            if (curScenario.metaData.filename.ToLower() == filenameIpt.text.ToLower())
            {
                // A case-only difference keeps the same scenario object and simply renames and
                // saves it.
                curScenario.SetFilename(filenameIpt.text, true);
                User.me.SaveScenario(curScenario);
            }
            else
            {
                string oldFilename = curScenario.metaData.filename;
                // Saving a new name first stores the current state under "__temp__", duplicates it
                // under the typed name, loads that copy fully and makes it the edited scenario. It
                // then restores the old filename on the original object and deletes the temporary
                // file. For example, "alpha" saved as "beta" leaves the editor on "beta", with the
                // original object named "alpha" again.
                curScenario.SetFilename("__temp__", false);
                curScenario.Save(true);
                CustomScenario newScenario = User.me.DuplicateScenario(curScenario, filenameIpt.text);
                newScenario.LoadFull();
                ScenarioCreator.instance.SetEditScenario(newScenario);
                curScenario.metaData.filename = oldFilename;
                CustomScenario.DeleteScenario("__temp__");
            }

            // The follow-up step runs in PostAlert once the confirmation closes.
            WindowManager.instance.OpenWindowOverlay<ScenarioSavedConfirmationWindow>(new WindowParams() { closeFunc = PostAlert });
        }
        catch (System.Exception e)
        {
            // Any exception during the save is shown to the user with its full text instead of
            // propagating.
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams()
            {
                message = "Couldn't save scenario!\n\n" + e
            });
        }
    }

    private void PostAlert()
    {
        // In the exit case, the main menu opens from the close callback after this window closes.
        // Otherwise the previous window is reopened.
        if(param != null && param.isExit)
        {
            SetCloseFunc(delegate
            {
                WindowManager.instance.OpenWindow<MainMenuWindow>();
            });
            CloseSelf();
        }
        else
        {
            WindowManager.instance.OpenPreviousWindow();
        }
    }

    public void ClickBack()
    {
        WindowManager.instance.OpenPreviousWindow();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_Scenario_SaveAs") });
    }
}
