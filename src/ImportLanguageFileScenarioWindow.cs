/*
 * Lets the user choose one of their unpublished scenarios and copy a language text file into that
 * scenario's storage folder, named after the language. The parameters give the source file path
 * and the language. The list is drawn from pooled entries on open and redrawn whenever
 * User.onScenariosUpdated fires while the window is enabled, keeping the selection if its scenario
 * is still listed. Importing copies the file, reports success or the exception message in an
 * alert, and closes this window when the alert is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.IO;

public class ImportLanguageFileScenarioWindowParams : WindowParams
{
    /// <summary>
    /// Used as the target file name, so "fr" becomes fr.txt.
    /// </summary>
    public string language;
    /// <summary>
    /// Path of the source file that ClickImport copies.
    /// </summary>
    public string filePath;
}

public class ImportLanguageFileScenarioWindow : ScenarioCreatorWindow
{
    public Transform scenarioEntryHolder;

    [Header("Scenario Info")]
    public GameObject scenarioInfoGrp;
    public RawImage iconImg;
    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI descriptionLbl;

    public GameObject emptyGrp;

    LoadScenario_ScenarioEntry selectedScenarioEntry;
    CustomScenario selectedScenario;

    ImportLanguageFileScenarioWindowParams param;

    /// <summary>
    /// Filled by DrawScenarios so that a scenario can be mapped back to its entry.
    /// </summary>
    List<LoadScenario_ScenarioEntry> scenarioEntries = new List<LoadScenario_ScenarioEntry>();

    protected override void Enable()
    {
        base.Enable();

        User.onScenariosUpdated += User_onScenariosUpdated;
    }

    protected override void Disable()
    {
        base.Disable();

        User.onScenariosUpdated -= User_onScenariosUpdated;
    }

    /// <summary>
    /// On a Duplicate update, after the redraw, the entry for scenarios[0] (the first scenario
    /// carried by the event) is selected.
    /// </summary>
    void User_onScenariosUpdated(List<CustomScenario> scenarios, CustomScenario.UpdateType updateType)
    {
        RedrawScenarios();

        if (updateType == CustomScenario.UpdateType.Duplicate)
        {
            Entry_onSelect(scenarioEntries.Find((_entry) => _entry.scenario == scenarios[0]));
        }
    }

    void ClearScenarios()
    {
        // Both the lookup list and the pooled entries are reset, so old entries cannot be found
        // after a redraw.
        scenarioEntries.Clear();

        AssetPoolManager.instance.ResetItems<LoadScenario_ScenarioEntry>();
    }

    void DrawScenarios(List<CustomScenario> scenarios)
    {
        ClearScenarios();

        emptyGrp.gameObject.SetActive(scenarios.Count == 0);

        bool selectedScenarioFound = false;
        for (int i = 0, iLen = scenarios.Count; i < iLen; i++)
        {
            LoadScenario_ScenarioEntry entry = AssetPoolManager.instance.Get<LoadScenario_ScenarioEntry>();
            entry.onSelect += Entry_onSelect;
            entry.Init(scenarios[i]);
            entry.Activate(scenarioEntryHolder);

            // Reference comparison: the selection survives a redraw only if the same
            // CustomScenario object is listed again. Otherwise ResetSelectedScenario hides the
            // info panel.
            if (scenarios[i] == selectedScenario)
            {
                selectedScenarioFound = true;
            }
            else
            {
                entry.OnDeselect();
            }

            scenarioEntries.Add(entry);
        }

        if (selectedScenarioFound == false)
        {
            ResetSelectedScenario();
        }
    }

    /// <summary>
    /// Keeps a single highlighted entry by deselecting the previous one first.
    /// </summary>
    void Entry_onSelect(LoadScenario_ScenarioEntry scenarioEntry)
    {
        if (selectedScenarioEntry != null)
        {
            selectedScenarioEntry.OnDeselect();
        }

        selectedScenarioEntry = scenarioEntry;
        selectedScenarioEntry.OnSelect();

        selectedScenario = scenarioEntry.scenario;

        scenarioInfoGrp.SetActive(true);
        RefreshScenarioInfo();
    }

    void ResetSelectedScenario()
    {
        selectedScenarioEntry = null;
        selectedScenario = null;

        scenarioInfoGrp.gameObject.SetActive(false);
    }

    void RefreshScenarioInfo()
    {
        titleLbl.text = selectedScenario.metaData.title;
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);

        // An empty description falls back to the localised UI_No_Description text.
        descriptionLbl.text = selectedScenario.metaData.description.Length > 0 ? selectedScenario.metaData.description : CLocalisationManager.GetText("UI_No_Description");

        iconImg.texture = selectedScenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
    }

    void RedrawScenarios()
    {
        DrawScenarios(User.me.GetUnpublishedScenarios());
    }

    #region OVERRIDES

    internal override void FinaliseDestroy()
    {
        base.FinaliseDestroy();

        ClearScenarios();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // A direct cast, so parameters of any other type throw InvalidCastException here.
        param = (ImportLanguageFileScenarioWindowParams)parameters;

        scenarioInfoGrp.SetActive(false);

        RedrawScenarios();

        return base.ProcessOpen(parameters, dir);
    }

    #endregion



    #region CLICK EVENTS

    public void ClickImport()
    {
        Debug.Log("ClickImport() entry point of method.");

        //  Copy imported file to the scenario folder.
        string newPath = selectedScenario.GetMyStoragePath() + Path.DirectorySeparatorChar + param.language + ".txt";

        try
        {
            Debug.Log("From: " + param.filePath);
            Debug.Log("To: " + newPath);

            // Passing true for overwrite replaces an existing file for that language instead of
            // failing.
            File.Copy(param.filePath, newPath, true);

            string message = CLocalisationManager.GetText("UI_Import_Successful");

            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams()
            {
                message = message,
                closeFunc = delegate ()
                {
                    CloseSelf();
                }
            });
        }
        catch (System.Exception e)
        {
            // Any failure of the copy, such as a missing source file, is reported with the
            // exception's own message, and the window still closes after the alert.
            Debug.Log("ClickImport() Exception top of scope");
            Debug.Log(e);
            WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams()
            {
                message = e.Message,
                closeFunc = delegate ()
                {
                    CloseSelf();
                }
            });
        }
    }

    public void ClickBack()
    {
        Debug.Log("ClickBack() entry point of method.");

        CloseSelf();

        Debug.Log("ClickBack() exit point of method.");
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
        {
            message = CLocalisationManager.GetText("Help_SCM_LoadScenario")
        });
    }

    #endregion
}
