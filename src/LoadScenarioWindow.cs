/*
 * Lists the user's unpublished scenarios so that one can be opened in the editor or passed to the
 * more-actions overlay. The list is rebuilt from pooled entries on open, on every
 * User.onScenariosUpdated while the window is enabled, and through the deleteFunc callback.
 * Selection is tracked as both the selected entry and its scenario, and the info panel shows only
 * while a selection exists. A Duplicate update selects the entry for the event's first scenario
 * after the redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LoadScenarioWindow : ScenarioCreatorWindow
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

    /// <summary>
    /// Filled during DrawScenarios; User_onScenariosUpdated searches it to find an entry by its
    /// scenario.
    /// </summary>
    List<LoadScenario_ScenarioEntry> scenarioEntries = new List<LoadScenario_ScenarioEntry>();

    protected override void Awake()
    {
        base.Awake();
        
    }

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

    
    void User_onScenariosUpdated(List<CustomScenario> scenarios, CustomScenario.UpdateType updateType)
    {
        RedrawScenarios();

        // Runs after RedrawScenarios so that the search sees the fresh entries.
        if (updateType == CustomScenario.UpdateType.Duplicate)
        {
            Entry_onSelect(scenarioEntries.Find((_entry) => _entry.scenario == scenarios[0]));
        }
    }

    void ClearScenarios()
    {
        scenarioEntries.Clear();

        AssetPoolManager.instance.ResetItems<LoadScenario_ScenarioEntry>();
    }

    /// <summary>
    /// Resets the pooled entries first and shows the empty-state group for an empty list. The
    /// selection is kept only if the same scenario object is drawn again.
    /// </summary>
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
    /// The previous entry is deselected before the new one is stored, so at most one entry shows as
    /// selected.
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

    /// <summary>
    /// Both fields are cleared and the panel hidden together, so the info panel never shows data
    /// for a scenario that is no longer listed.
    /// </summary>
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

        // An empty description shows the localised UI_No_Description text.
        descriptionLbl.text = selectedScenario.metaData.description.Length > 0 ? selectedScenario.metaData.description : CLocalisationManager.GetText("UI_No_Description");

        iconImg.texture = selectedScenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
    }

    void RedrawScenarios()
    {
        DrawScenarios(User.me.GetUnpublishedScenarios());
    }


    #region OVERRIDES

    /// <summary>
    /// Base teardown runs first, then the entry list and the pooled entries are reset.
    /// </summary>
    internal override void FinaliseDestroy()
    {
        base.FinaliseDestroy();

        ClearScenarios();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // Hidden up front; it reappears only when an entry is selected.
        scenarioInfoGrp.SetActive(false);

        RedrawScenarios();

        return base.ProcessOpen(parameters, dir);
    }

    #endregion



    #region CLICK EVENTS

    public void ClickLoad()
    {
        ScenarioCreator.instance.EditScenario(selectedScenario);
    }

    public void ClickShowMoreActions()
    {
        // deleteFunc gives the overlay a way to redraw this list.
        WindowManager.instance.OpenWindowOverlay<LoadScenario_MoreActions_Window>(
            new LoadScenario_MoreActions_WindowParams()
            {
                scenario = selectedScenario,
                deleteFunc = ()=>{ RedrawScenarios(); }
            });
    }

    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<CreateMenuWindow>(-1);
    }

    public void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_LoadScenario") });
    } 

    #endregion
}
