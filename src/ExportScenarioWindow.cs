/*
 * Lets the user pick one of their unpublished scenarios and share it. On open the list is drawn
 * from pooled entries, with an empty-state group shown when there are none. Selecting an entry
 * deselects the previous one, highlights the new one and fills the info panel with its title,
 * description and icon. The info panel stays hidden until a selection exists, and ClickShare acts
 * on the current selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ExportScenarioWindow : ScenarioCreatorWindow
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

    List<LoadScenario_ScenarioEntry> scenarioEntries = new List<LoadScenario_ScenarioEntry>();


    void ClearScenarios()
    {
        AssetPoolManager.instance.ResetItems<LoadScenario_ScenarioEntry>();
    }

    /// <summary>
    /// Redraws from scratch and keeps the current selection only if that scenario is still in the
    /// list. Otherwise the selection is cleared and the info panel hidden.
    /// </summary>
    void DrawScenarios(List<CustomScenario> scenarios)
    {
        ClearScenarios();

        emptyGrp.SetActive(scenarios.Count == 0);

        bool selectedScenarioFound = false;
        for (int i = 0, iLen = scenarios.Count; i < iLen; i++)
        {
            LoadScenario_ScenarioEntry entry = AssetPoolManager.instance.Get<LoadScenario_ScenarioEntry>();
            entry.onSelect += ScenarioEntry_onSelect;
            entry.Init(scenarios[i]);
            entry.Activate(scenarioEntryHolder);

            // Compared by reference, so a different CustomScenario object with the same data does
            // not keep the selection.
            if (scenarios[i] == selectedScenario)
            {
                selectedScenarioFound = true;
            }
            else
            {
                entry.OnDeselect();
            }
        }

        if (selectedScenarioFound == false)
        {
            ResetSelectedScenario();
        }
    }

    /// <summary>
    /// Only one entry is highlighted at a time: the previous one is deselected before the new one
    /// is stored and selected.
    /// </summary>
    void ScenarioEntry_onSelect(LoadScenario_ScenarioEntry scenarioEntry)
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

        // An empty description shows the localised UI_No_Description text instead.
        descriptionLbl.text = selectedScenario.metaData.description.Length > 0 ? selectedScenario.metaData.description : CLocalisationManager.GetText("UI_No_Description");

        // The icon comes from the scenario's scen_icon property.
        iconImg.texture = selectedScenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
    }


    #region OVERRIDES

    /// <summary>
    /// Pooled entries are released before the base teardown runs.
    /// </summary>
    internal override void FinaliseDestroy()
    {
        ClearScenarios();

        base.FinaliseDestroy();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        scenarioInfoGrp.SetActive(false);

        DrawScenarios(User.me.GetUnpublishedScenarios());

        return base.ProcessOpen(parameters, dir);
    }

    #endregion



    #region CLICK EVENTS

    public void ClickShare()
    {
        // The share coroutine runs on ScenarioCreator.instance, so stopping this window's
        // coroutines does not stop it.
        ScenarioCreator.instance.StartCoroutine(selectedScenario.ShareCo());
    }

    public void ClickMainMenu()
    {
        WindowManager.instance.OpenWindow<ShareMenuWindow>(-1);
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams()
        {
            message = CLocalisationManager.GetText("Help_SCM_ExportScenario")
        });
    }

    #endregion
}
