/*
 * Edits a disease property through a grid of disease icons, in one of two modes chosen by the
 * property's type. For a DiseaseList property, ProcessOpen copies its values into updatedDiseases
 * and each click toggles membership. Otherwise the single value is parsed into updatedDisease and
 * a click moves the one selection. Edits stay local until OnClose writes them back, so cancelling
 * leaves the property unchanged. The property id picks the title, subtitle and help text; for ids
 * other than scen_plague_type and appliedDiseaseTypes, confirming first asks through an alert.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_ChooseDisease_WindowParams : WindowParams
{
    public Property diseaseProperty;
}

public class UIScenarioEditor_ChooseDisease_Window : ScenarioCreatorWindow
{
    public TextMeshProUGUI titleLbl;
    public TextMeshProUGUI subtitleLbl;
    public Transform itemHolder;

    private UIScenarioEditor_ChooseDisease_WindowParams param;
    /// <summary>
    /// Working copy for list mode. It is a new list, so toggling does not touch the property's
    /// values until OnClose.
    /// </summary>
    private List<Disease.EDiseaseType> updatedDiseases;
    /// <summary>
    /// Working value for single mode.
    /// </summary>
    private Disease.EDiseaseType updatedDisease;
    /// <summary>
    /// Maps each drawn disease type to its icon; single mode uses it to unhighlight the previous
    /// choice.
    /// </summary>
    private Dictionary<Disease.EDiseaseType, UIScenarioEditor_DiseaseIconItem> iconItemDict =
        new Dictionary<Disease.EDiseaseType, UIScenarioEditor_DiseaseIconItem>();

    private void DrawIcons()
    {
        // The cached icons and the map are reset before the redraw.
        UIScenarioEditor_CacheManager.instance.ResetDiseaseIconItems();
        this.iconItemDict.Clear();

        int count = 0;
        // Every enum value except TUTORIAL gets an icon. count indexes the cache separately, so
        // skipping TUTORIAL leaves no gap in the cache.
        IEnumerable<Disease.EDiseaseType> values = EnumUtil.GetValues<Disease.EDiseaseType>();
        foreach (Disease.EDiseaseType i in values) {
            if (i == Disease.EDiseaseType.TUTORIAL) {
                continue; // tutorial is not listed
            }

            UIScenarioEditor_DiseaseIconItem item = UIScenarioEditor_CacheManager.instance.diseaseIconItems[count];
            item.transform.SetParent(this.itemHolder);
            item.transform.localScale = Vector3.one;
            // List mode highlights every contained type, while single mode highlights only the
            // current one.
            if (this.param.diseaseProperty.type == Property.Type.DiseaseList) {
                item.Init(i, this.updatedDiseases.Contains(i));
            }
            else {
                item.Init(i, this.updatedDisease == i);
            }

            item.gameObject.SetActive(true);
            item.onClick += new System.Action<UIScenarioEditor_DiseaseIconItem>(this.IconHolder_onSelect);
            this.iconItemDict.Add(i, item);
            count++;
        }
    }

    private void IconHolder_onSelect(UIScenarioEditor_DiseaseIconItem item)
    {
        if (this.param.diseaseProperty.type == Property.Type.DiseaseList) {
            if (this.updatedDiseases.Contains(item.diseaseType)) {
                this.updatedDiseases.Remove(item.diseaseType);
                item.ToggleSelected(false);
            }
            else {
                this.updatedDiseases.Add(item.diseaseType);
                item.ToggleSelected(true);
            }
        }
        else {
            // Clicking the already selected disease changes nothing, so single mode keeps exactly
            // one selection.
            if (this.updatedDisease != item.diseaseType) {
                // The previous choice's icon is found through the map and unhighlighted.
                this.iconItemDict[this.updatedDisease].ToggleSelected(false);
                this.updatedDisease = item.diseaseType;
                item.ToggleSelected(true);
            }
        }
    }

    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetDiseaseIconItems();
        base.FinaliseDestroy();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_ChooseDisease_WindowParams;
        // The starting selection is copied from the property, which is how cancelling discards any
        // edits.
        if (param.diseaseProperty.type == Property.Type.DiseaseList) {
            updatedDiseases =
                new List<Disease.EDiseaseType>(((DiseaseListProperty)param.diseaseProperty).values);
        }
        else {
            // The stored string value is parsed into the enum for single mode.
            updatedDisease = EnumUtil.ParseEnum<Disease.EDiseaseType>(param.diseaseProperty.GetValue());
        }

        if (param.diseaseProperty.id == "scen_plague_type") {
            titleLbl.text = CLocalisationManager.GetText("UI_Select_Diseases");
            subtitleLbl.text = string.Empty;
        }
        else if (param.diseaseProperty.id == "appliedDiseaseTypes") {
            titleLbl.text = CLocalisationManager.GetText("UI_Event_Plague_Trigger_Title");
            subtitleLbl.text = CLocalisationManager.GetText("UI_Event_Plague_Trigger_Instructions_01");
        }
        else {
            titleLbl.text = CLocalisationManager.GetText("UI_Select_Plague_Template");
            subtitleLbl.text = CLocalisationManager.GetText("UI_Select_Plague_Template_Instruction");
        }

        // The CJK check runs after the title has been set, so it sees the final text.
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);
        DrawIcons();

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickCancel()
    {
        CloseSelf();
    }

    public void ClickConfirm()
    {
        // The two named ids apply at once; any other property needs confirmation through an alert
        // first.
        if (param.diseaseProperty.id == "scen_plague_type") {
            OnClose();
        }
        else if (param.diseaseProperty.id == "appliedDiseaseTypes") {
            OnClose();
        }
        else {
            WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams {
                message = CLocalisationManager.GetText("UI_Confirm_Change_Disease"),
                yesFunc = delegate { OnClose(); }
            });
        }
    }

    void OnClose()
    {
        // List mode writes a fresh copy of the list, and single mode stores the enum by its name
        // through ToString.
        if (this.param.diseaseProperty.type == Property.Type.DiseaseList) {
            ((DiseaseListProperty)this.param.diseaseProperty).SetValue(new List<Disease.EDiseaseType>(this.updatedDiseases));
        }
        else {
            this.param.diseaseProperty.SetValue(this.updatedDisease.ToString());
        }

        this.CloseSelf();
    }

    public void ClickHelp()
    {
        // The help text follows the same id split as the title.
        string message = string.Empty;
        if (this.param.diseaseProperty.id == "scen_plague_type") {
            message = CLocalisationManager.GetText("Help_Meta_Lock_Disease");
        }
        else if (this.param.diseaseProperty.id == "appliedDiseaseTypes") {
            message = CLocalisationManager.GetText("UI_Event_Plague_Trigger_Instructions_01");
        }
        else {
            message = CLocalisationManager.GetText("Help_Disease_Plague_Profile_DropDown");
        }

        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams{
            message = message
        });
    }
}
