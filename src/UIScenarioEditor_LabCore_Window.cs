/*
 * Generic editor for one lab chosen by Lab.Type. A menu of sub-section buttons sits beside the
 * property components of the selected sub-section, all pooled from the cache manager. Buttons and
 * properties are drawn only when their show requirements match. Any property change redraws the
 * components without scrolling, because one value can show or hide others. While enabled, the
 * window listens for main-language changes (full redraw), language exports (refresh values only)
 * and disease changes (redraw buttons).
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_LabCore_WindowParams : WindowParams {
	public Lab.Type labType;
    /// <summary>
    /// Index into the lab's subSections that is selected on open; it must be in range.
    /// </summary>
    public int startLabSubSectionIndex;
}

public class UIScenarioEditor_LabCore_Window : ScenarioCreatorWindow {

	public ScrollRect scrollRect;
	public Transform buttonHolder;
	public Transform itemHolder;
    public TextMeshProUGUI titleLbl;
    public Button tooltipBtn;

	private Lab currentLab;
    private LabSubSection currentLabSubSection;

	private UIScenarioEditor_LabCore_WindowParams param;

	private List<UIScenarioEditor_LabMenuButton> labButtons = new List<UIScenarioEditor_LabMenuButton>();
	private List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();

	/// <summary>
	/// Holds only the sub-sections whose buttons are drawn, so a hidden section has no entry.
	/// </summary>
	private Dictionary<LabSubSection, UIScenarioEditor_LabMenuButton> labMenuDict = new Dictionary<LabSubSection, UIScenarioEditor_LabMenuButton>();

	/// <summary>
	/// Uses the pooled button at the sub-section's own index, not at its position among the visible
	/// ones, so the cache needs one button for every sub-section. Requirements are checked against
	/// the lab's scenario and the sub-section's own properties.
	/// </summary>
	private void DrawButtons() {
        UIScenarioEditor_CacheManager.instance.ResetLabButtons ();
		labMenuDict.Clear ();
		var count = currentLab.subSections.Count;
		for (int i = 0; i < count; i++) {
			var subSection = currentLab.subSections [i];

			// menu items
			if (Requirement.DoesMatch (currentLab.scenario, subSection.properties, subSection.showRequirements)) {
                var labMenuButton = UIScenarioEditor_CacheManager.instance.labButtons [i];
				labMenuButton.transform.SetParent (buttonHolder);
				labMenuButton.transform.localScale = Vector3.one;
                labMenuButton.Init (subSection, currentLabSubSection == subSection);
				labMenuButton.onClick += Go_onClick;
				labButtons.Add (labMenuButton);
				labMenuDict.Add (subSection, labMenuButton);
			}
		}
	}

	private void Go_onClick (UIScenarioEditor_LabMenuButton subSectionButton)
	{
		// The current section may have been hidden since it was selected, so its button is optional.
		UIScenarioEditor_LabMenuButton currentButton;
		if (labMenuDict.TryGetValue (currentLabSubSection, out currentButton)) currentButton.ToggleSelected (false);
		currentLabSubSection = subSectionButton.subSection;
		labMenuDict[currentLabSubSection].ToggleSelected (true);
		 
		RedrawComponents ();
	}

    /// <summary>
    /// Subscriptions are made only when translationsData exists; Disable tests the same condition
    /// so each handler is removed exactly as added. The disease handler is on scenarioData but is
    /// gated by the same test.
    /// </summary>
    protected override void Enable ()
    {
        if (ScenarioCreator.instance.currentScenario.translationsData != null)
        {
        	ScenarioCreator.instance.currentScenario.translationsData.onMainLanguageSet += TranslationsData_onMainLanguageSet;
            ScenarioCreator.instance.currentScenario.translationsData.onLanguageExported += TranslationsData_onLanguageExported;
            ScenarioCreator.instance.currentScenario.scenarioData.onDiseaseChanged += ScenarioData_onDiseaseChanged;
        }
        base.Enable ();
    }

    protected override void Disable ()
    {
        if (ScenarioCreator.instance.currentScenario.translationsData != null)
        {
        	ScenarioCreator.instance.currentScenario.translationsData.onMainLanguageSet -= TranslationsData_onMainLanguageSet;
            ScenarioCreator.instance.currentScenario.translationsData.onLanguageExported -= TranslationsData_onLanguageExported;
            ScenarioCreator.instance.currentScenario.scenarioData.onDiseaseChanged -= ScenarioData_onDiseaseChanged;
        }
        base.Disable ();
    }

	private void TranslationsData_onMainLanguageSet ()
	{
		RedrawComponents ();
	}

	/// <summary>
	/// An export changes values only, so components are refreshed in place rather than rebuilt.
	/// </summary>
	private void TranslationsData_onLanguageExported ()
	{
		RefreshComponents ();
	}

    private void RefreshComponents() {
        var count = components.Count;
        // Walks from the last component to the first.
        while (--count > -1)
        {
            components [count].Refresh ();
        }
    }

	/// <summary>
	/// A disease change can change which sub-sections match their requirements, so only the menu is
	/// rebuilt.
	/// </summary>
	private void ScenarioData_onDiseaseChanged ()
	{
		DrawButtons ();
	}

	/// <summary>
	/// Old components are unhooked before the pool is reset, so reused items do not call
	/// Comp_onChange twice. A property is drawn only if it is marked shown and its requirements
	/// match the current scenario. With auto scroll the view goes to index 0 of count, where count
	/// is the total number of properties, hidden ones included.
	/// </summary>
	private void RedrawComponents(bool isAutoScroll = true) {
		var count = components.Count;
		for (var i = 0; i < count; i++) {
			var comp = components [i];
			comp.onChange -= Comp_onChange;
		}
		components.Clear ();
        UIScenarioEditor_CacheManager.instance.ResetItems();
		count = currentLabSubSection.properties.Count;
		for (var i = 0; i < count; i++) {
			var prop = currentLabSubSection.properties [i];
			if (!prop.isShow) {
				continue;
			}
			if (!Requirement.DoesMatch (ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, prop.showRequirements)) {
				continue;
			}
            var item = UIScenarioEditor_CacheManager.instance.GetComponentItem (prop.type);
			item.transform.SetParent (itemHolder);
			item.transform.localScale = Vector3.one;
			item.Init (prop);
			item.gameObject.SetActive (true);
			item.onChange += Comp_onChange;
			components.Add (item);
		}
		if (isAutoScroll)
		{
			ScrollToIndex (count, 0);
		}
	}

    protected override IEnumerator ScrollToPositionCo (float pos)
    {
        yield return null;
        scrollRect.verticalNormalizedPosition = pos;
    }

    private void Comp_onChange (Property prop)
	{
		// Redraws without auto scroll so the view holds its position.
		RedrawComponents (false);
	    // For that one toggle, the view instead jumps to the last drawn component.
	    if (prop.id == "scen_start_date_toggle") {
	        ScrollToIndex (components.Count, components.Count - 1);
	    }
    }

	internal override void FinaliseDestroy ()
	{
        // Unhooks the menu buttons, then returns both component items and buttons to their pools.
        var count = labButtons.Count;
        for (int i = 0; i < count; i++) {
            labButtons[i].onClick -= Go_onClick;
        }
        UIScenarioEditor_CacheManager.instance.ResetItems();
        UIScenarioEditor_CacheManager.instance.ResetLabButtons ();
        base.FinaliseDestroy ();
	}

    /// <summary>
    /// A full rebuild of both menu and components after the base refresh.
    /// </summary>
    public override void Refresh ()
    {
        base.Refresh ();
		DrawButtons ();
		RedrawComponents ();
    }

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		// An as cast, so a wrong params type leaves param null and fails on the next line.
		param = parameters as UIScenarioEditor_LabCore_WindowParams;
		currentLab = ScenarioCreator.instance.currentScenario.GetLab (param.labType);
        titleLbl.text = ScenarioCreator.instance.currentScenario.GetLabName (param.labType);
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);
        if (currentLab != null && currentLab.type == Lab.Type.DiseaseLab)
        {
            // Only the disease lab gets this extra title suffix.
            titleLbl.text += " - " + CLocalisationManager.GetText ("UI_Scenario_Components_Disease_Editor");
        }

        currentLabSubSection = currentLab.subSections [param.startLabSubSectionIndex];
        DrawButtons ();
		RedrawComponents ();

        // The help button appears only for the translations lab.
        tooltipBtn.gameObject.SetActive (currentLab.type == Lab.Type.Translations);

		return base.ProcessOpen (parameters, dir);
	}

	public void ClickBack ()
	{
        // DefaultEvents goes back to the events lab, ScenarioData and Translations to the scenario
        // data window, and every other type, world lab included, to the disease lab window.
        if (currentLab.type == Lab.Type.DefaultEvents)
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_EventsLab_Window> (-1);
        }
        else if (currentLab.type == Lab.Type.ScenarioData || currentLab.type == Lab.Type.Translations)
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_ScenarioData_Window> (-1);
        }
        else
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_DiseaseLab_Window> (-1);
        }
	}

	public void ClickMenu ()
	{
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window> ();
	}

    public void ClickTooltip ()
    {
        // Only four lab types have help text; any other type does nothing.
        switch (param.labType)
        {
            case Lab.Type.DiseaseLab:
                WindowManager.instance.OpenWindowOverlay <TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_DiseaseLab_StartingStats")});
                break;

            case Lab.Type.ScenarioData:
                WindowManager.instance.OpenWindowOverlay <TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_ScenarioData_ScenarioData")});
                break;
            
            case Lab.Type.Translations:
                WindowManager.instance.OpenWindowOverlay <TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_ScenarioData_Translations")});
                break;
            
            case Lab.Type.WorldLab:
                WindowManager.instance.OpenWindowOverlay <TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_Country_Data")});
                break;
        }
    }
}
