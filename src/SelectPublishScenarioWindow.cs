/*
 * Lists the user's unpublished scenarios, lets one be picked, shows its title, description and
 * icon, and hands it on to the publishing window. ProcessOpen reads the params and draws the list.
 * When removeScenario is set, only unpublished scenarios sharing its scenarioFamilyId are listed
 * and the window acts as an update; otherwise every unpublished scenario is listed. Each drawn
 * entry's onSelect routes to Entry_onSelect, which moves the highlight, stores the chosen scenario
 * and refreshes the info panel. ClickPublish then marks that scenario public and passes it,
 * together with removeScenario, to PublishingWindow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class SelectPublishScenarioWindow : ScenarioCreatorWindow
{
    public Transform scenarioEntryHolder;
    public TextMeshProUGUI windowTitleLbl;
    public TextMeshProUGUI buttonLbl;
    [Header("Scenario Info")]
    public GameObject scenarioInfoGrp;
    public RawImage iconImg;
    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI descriptionLbl;
    public Button publishBtn;
    public GameObject emptyGrp;

    /// <summary>
    /// Entry currently highlighted; it is kept so that it can be deselected when another entry is
    /// picked.
    /// </summary>
    protected LoadScenario_ScenarioEntry selectedScenarioEntry;
    /// <summary>
    /// Scenario behind the selected entry. RefreshScenarioInfo and ClickPublish both read it, so
    /// both depend on an earlier Entry_onSelect.
    /// </summary>
    protected CustomScenario selectedScenario;

    /// <summary>
    /// Entries drawn from the asset pool; this list is cleared together with the pool reset.
    /// </summary>
    protected List<LoadScenario_ScenarioEntry> scenarioEntries = new List<LoadScenario_ScenarioEntry>();

    /// <summary>
    /// Set in ProcessOpen. Its removeScenario decides both the list filter and the Upload or Update
    /// wording.
    /// </summary>
    protected SelectPublishScenarioWindowParams param;

    protected void Entry_onSelect(LoadScenario_ScenarioEntry scenarioEntry)
    {
        // This is null on the first pick, so there is nothing to deselect then.
        if (this.selectedScenarioEntry != null) {
            this.selectedScenarioEntry.OnDeselect();
        }

        this.selectedScenarioEntry = scenarioEntry;
        this.selectedScenarioEntry.OnSelect();

        this.selectedScenario = scenarioEntry.scenario;

        // The info panel is hidden in ProcessOpen and first shown here, on the first selection.
        this.scenarioInfoGrp.SetActive(true);
        this.RefreshScenarioInfo();
    }

    protected void ClearScenarios()
    {
        this.scenarioEntries.Clear();
        // The local list and the pooled entries are reset together; DrawScenarios relies on this
        // before it takes new entries.
        AssetPoolManager.instance.ResetItems<LoadScenario_ScenarioEntry>();
    }

    protected void DrawScenarios(List<CustomScenario> scenarios)
    {
        this.ClearScenarios();
        // The empty-state group shows only when there are no scenarios, and in that case the loop
        // draws nothing.
        this.emptyGrp.SetActive(scenarios.Count == 0);
        // i holds the count and j walks from 0 to count-1, so three scenarios give three entries
        // in list order.
        for (int i = scenarios.Count, j = 0; j < i; j++) {
            LoadScenario_ScenarioEntry loadScenario_ScenarioEntry = AssetPoolManager.instance.Get<LoadScenario_ScenarioEntry>();
            loadScenario_ScenarioEntry.Init(scenarios[j]);
            // Every entry reports its selection back through Entry_onSelect.
            loadScenario_ScenarioEntry.onSelect += new System.Action<LoadScenario_ScenarioEntry>(this.Entry_onSelect);
            loadScenario_ScenarioEntry.Activate(this.scenarioEntryHolder);
            this.scenarioEntries.Add(loadScenario_ScenarioEntry);
        }
    }

    protected void ResetSelectedScenario()
    {
        this.selectedScenarioEntry = null;
        this.selectedScenario = null;
        this.scenarioInfoGrp.gameObject.SetActive(false);
    }

    protected virtual void RefreshScenarioInfo()
    {
        this.titleLbl.text = this.selectedScenario.metaData.title;
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);

        // An empty description falls back to the localised no-description text; for example, ""
        // shows UI_No_Description.
        this.descriptionLbl.text = this.selectedScenario.metaData.description.Length > 0
                                   ? this.selectedScenario.metaData.description
                                   : CLocalisationManager.GetText("UI_No_Description", false, string.Empty);
        // The icon texture is read from the scenario's scen_icon property.
        this.iconImg.texture = this.selectedScenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();

        // Without a removeScenario this is a first publish and the button reads Upload; with one,
        // it reads Update.
        this.buttonLbl.text = param.removeScenario == null
                             ? CLocalisationManager.GetText("UI_Upload")
                             : CLocalisationManager.GetText("UI_Update");
    }

    internal override void FinaliseDestroy()
    {
        base.FinaliseDestroy();
        // Pooled entries are reset after the base teardown has run.
        ClearScenarios();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as SelectPublishScenarioWindowParams;
        // The info panel is hidden until an entry is picked in this opening.
        scenarioInfoGrp.SetActive(false);
        if (param.removeScenario != null) {
            windowTitleLbl.text = CLocalisationManager.GetText("UI_Update");
            DrawScenarios(User.me.GetUnpublishedScenariosByUniqueScenarioId(param.removeScenario.metaData.scenarioFamilyId));
        }
        else {
            windowTitleLbl.text = CLocalisationManager.GetText("UI_Publish");
            DrawScenarios(User.me.GetUnpublishedScenarios());
        }
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickPublish()
    {
        // The button is disabled so it cannot be pressed again while PublishingWindow is being
        // opened.
        publishBtn.interactable = false;
        // Visibility is set to Public on the scenario object itself before it is handed over.
        selectedScenario.metaData.visibility = CustomScenario.Visibility.Public;
        WindowManager.instance.OpenWindow<PublishingWindow>(new PublishingWindowParams {
            publishScenario = selectedScenario,
            removeScenario = param.removeScenario
        });
    }

    public virtual void ClickBack()
    {
        WindowManager.instance.OpenWindow<PublishScenarioWindow>(-1);
    }
    
    public virtual void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams {
            message = CLocalisationManager.GetText("Help_SCM_SelectPublishScenario")
        });
    }

    public virtual void ClickSettings()
    {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }
}
