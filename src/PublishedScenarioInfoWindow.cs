/*
 * Overlay showing a published scenario's details, filled on each open from the scenario passed in
 * its params. Unpublish and update close this overlay first and open their follow-up from the
 * close callback; manage opens its window directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PublishedScenarioInfoWindowParams : WindowParams {
    public CustomScenario scenario;
}

public class PublishedScenarioInfoWindow : ScenarioCreatorWindow
{
    [Header("Scenario Info")]
    public RawImage iconImg;
    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI dateUpdatedLbl;
    public TextMeshProUGUI downloadsLbl;
    public TextMeshProUGUI ratingLbl;
    public TextMeshProUGUI descriptionLbl;
    
    protected PublishedScenarioInfoWindowParams param;
        
    /// <summary>
    /// Requires param.scenario with metadata and scenario data. The downloads and rating labels are
    /// optional and are skipped when not assigned.
    /// </summary>
    protected void RefreshScenarioInfo() {
        titleLbl.text = param.scenario.metaData.title;
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);
        // dateUpdated is parsed with the current culture and shown in dd-MM-yy form.
        dateUpdatedLbl.text = CLocalisationManager.GetText("UI_Last_Updated") + ": " + System.DateTime.Parse(param.scenario.metaData.dateUpdated).ToString("dd-MM-yy");

        if (downloadsLbl) {
            downloadsLbl.text = CLocalisationManager.GetText("UI_Num_Downloads") + ": " + param.scenario.metaData.numDownloaded;
        }

        if (ratingLbl) {
            // The score keeps up to two decimals: 4.5 shows "4.5/5" and 4 shows "4/5".
            ratingLbl.text = CLocalisationManager.GetText("FE_Scenarios_Rating") + ": " + param.scenario.metaData.score.ToString("0.##") + "/5";
        }

        // An empty description falls back to a localised placeholder.
        descriptionLbl.text = (param.scenario.metaData.description.Length > 0) ? param.scenario.metaData.description : CLocalisationManager.GetText("UI_No_Description");
        iconImg.texture = param.scenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        param = parameters as PublishedScenarioInfoWindowParams;
        RefreshScenarioInfo();
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickUnpublish() {
        SetCloseFunc(() => {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams {
                message = CLocalisationManager.GetText("FE_Are_You_Sure"),
                yesFunc = () => {
                    WindowManager.instance.OpenWindowOverlay<UnpublishingWindow>(new UnpublishingWindowParams { scenario = param.scenario });
                    Refresh();
                }
            });
        });
        CloseSelf();
    }

    public void ClickUpdate() {
        SetCloseFunc(() => {
            // The current scenario is passed as removeScenario, so the selection screen receives
            // it as the one to replace.
            WindowManager.instance.OpenWindow<SelectPublishScenarioWindow>(new SelectPublishScenarioWindowParams {
                removeScenario = param.scenario
            }, 0);
        });
        CloseSelf();
    }

    public virtual void ClickManage() {
        WindowManager.instance.OpenWindow<UIScenarioEditor_Publish_Manage_Window>(new SelectPublishScenarioWindowParams {
            removeScenario = param.scenario
        }, 0);
    }

    public void ClickBack() {
        CloseSelf();
    }
}
