/*
 * A window for editing one tech of a given type from the current scenario's disease lab, stepping
 * through the lab's techs of that type with wraparound. Opening or Refresh calls
 * ChangeTechIndex(0), which redraws immediately. Next and previous fade out first and switch when
 * the fade ends, using techChange to carry the step. Each switch moves the title listener to the
 * new tech, keeps the same subsection tab by id, redraws the property components and rebuilds the
 * subsection buttons from the cache. Back returns to the grid or the list window depending on
 * param.isGrid.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// techIndex is a position in the disease lab's techs of techType and is changed in place while
/// stepping. isGrid decides where Back returns.
/// </summary>
public class UIScenarioEditor_TechCore_WindowParams : WindowParams
{
    public DiseaseLab.TechType techType;
    public int startLabSubSectionIndex = 0;
    public bool isGrid = false;
    public int techIndex;
}

public class UIScenarioEditor_TechCore_Window : ScenarioCreatorWindow
{
    public TextMeshProUGUI titleLbl;
    public Transform buttonHolder;
    public Transform itemHolder;
    
    private Tech currentTech;
    private Tech.LabSubSection currentLabSubSection;

    /// <summary>
    /// Holds the pending step between ChangeTechIndex and the end of the fade, where DoChangeTech
    /// applies it.
    /// </summary>
    private int techChange = 0;
    
    public UIScenarioEditor_TechCore_WindowParams param;
    
    private List<UIScenarioEditor_TechMenuButton> menuButtons = new List<UIScenarioEditor_TechMenuButton>();
    private List<UIScenarioEditor_CompCore> components = new List<UIScenarioEditor_CompCore>();

    /// <summary>
    /// Maps each shown subsection to its button so the previous and new selections can be toggled
    /// on click.
    /// </summary>
    private Dictionary<Tech.LabSubSection, UIScenarioEditor_TechMenuButton> menuDict = new Dictionary<Tech.LabSubSection, UIScenarioEditor_TechMenuButton>();

    public override void Refresh()
    {
        base.Refresh();

        // A zero step reloads the current tech without a fade.
        ChangeTechIndex(0);
    }

    private void DrawButtons()
    {
        menuButtons.Clear();
        menuDict.Clear();

        for(int i = 0, iMax = currentTech.subSections.Count; i < iMax; i++)
        {
            Tech.LabSubSection subSection = currentTech.subSections[i];

            // Subsections whose show requirements fail for the scenario get no button and no
            // dictionary entry.
            if (Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, null, subSection.showRequirements) == false)
                continue;

            // The cached button is taken by subsection position rather than by the count of shown
            // buttons, so the cache needs at least as many buttons as the tech has subsections.
            UIScenarioEditor_TechMenuButton button = UIScenarioEditor_CacheManager.instance.techButtons[i];
            button.transform.SetParent(buttonHolder);
            button.transform.localScale = Vector3.one;

            button.Init(subSection, subSection == currentLabSubSection);
            button.onClick += Go_onClick;

            menuButtons.Add(button);
            menuDict.Add(subSection, button);
        }
    }

    private void Go_onClick(UIScenarioEditor_TechMenuButton subSectionButton)
    {
        UIScenarioEditor_TechMenuButton previousButton;
        // TryGetValue is used because the current subsection may have no button when its
        // requirements hid it.
        if (menuDict.TryGetValue(currentLabSubSection, out previousButton))
            previousButton.ToggleSelected(false);

        currentLabSubSection = subSectionButton.subSection;
        menuDict[currentLabSubSection].ToggleSelected(true);
        
        RedrawComponents();
    }

    private void RedrawComponents()
    {
        // Every pooled component is reset before drawing, so each redraw starts from an empty
        // holder.
        UIScenarioEditor_CacheManager.instance.ResetItems();

        for(int i = 0, iMax = currentLabSubSection.properties.Count; i < iMax; i++)
        {
            Property prop = currentLabSubSection.properties[i];
            if (!prop.isShow)
                continue;

            // Requirements are checked against the sibling properties of the same subsection, so
            // one property's value can show or hide another.
            if (Requirement.DoesMatch(ScenarioCreator.instance.currentScenario, currentLabSubSection.properties, prop.showRequirements) == false)
                continue;
            
            UIScenarioEditor_CompCore compItem = UIScenarioEditor_CacheManager.instance.GetComponentItem(prop.type);
            compItem.transform.SetParent(itemHolder);
            compItem.transform.localScale = Vector3.one;
            compItem.Init(prop);
            compItem.gameObject.SetActive(true);
            compItem.onChange += Comp_onChange;
            components.Add(compItem);
        }
    }

    private void Comp_onChange(Property prop)
    {
        // Any property change redraws the whole subsection, so properties whose requirements now
        // pass or fail appear or disappear at once.
        RedrawComponents();
    }

    private void ChangeTechIndex(int change)
    {
        techChange = change;

        if(techChange == 0)
        {
            DoChangeTech();
        }
        else
        {
            QuickFadeOut();
        }
    }

    protected override void QuickFadeOutComplete()
    {
        DoChangeTech();

        base.QuickFadeOutComplete();
    }

    private void DoChangeTech()
    {
        // Stepping wraps at both ends. For example, with 5 techs, index 0 stepped by -1 becomes 4,
        // and index 4 stepped by +1 becomes 0.
        param.techIndex += techChange;
        if (param.techIndex < 0)
            param.techIndex = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType).Count - 1;
        if (param.techIndex >= ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType).Count)
            param.techIndex = 0;

        // The title listener is moved to the new tech so that only the displayed tech updates the
        // title label.
        if (currentTech != null)
            currentTech.title.onChanged -= Title_onChanged;

        currentTech = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType)[param.techIndex];

        currentTech.title.onChanged += Title_onChanged;
        // When switching techs, the tab with the same subsection id is kept, so stepping stays on
        // the same section. The first subsection is used only when none is set yet.
        currentLabSubSection = currentLabSubSection == null ? currentTech.subSections[0] : currentTech.subSections.Find(_s => _s.id == currentLabSubSection.id);
        RedrawComponents();

        // Buttons are drawn after currentLabSubSection is set because DrawButtons uses it to mark
        // the selected button.
        DrawButtons();

        // Sets the label right away instead of waiting for the title to change.
        Title_onChanged(null);
    }

    private void Title_onChanged(Property obj)
    {
        titleLbl.text = CLocalisationManager.GetText(currentTech.title.value, true);
        ScenarioCreator.instance.CheckCJKTextField(titleLbl);
    }

    internal override void FinaliseDestroy()
    {
        // Click and title handlers are detached before the pooled buttons and components are
        // returned to the cache.
        for (int i = 0; i < menuButtons.Count; i ++)
            menuButtons[i].onClick -= Go_onClick;

        if (currentTech != null)
            currentTech.title.onChanged -= Title_onChanged;

        UIScenarioEditor_CacheManager.instance.ResetItems();
        UIScenarioEditor_CacheManager.instance.ResetTechButtons();

        base.FinaliseDestroy();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_TechCore_WindowParams;

        ChangeTechIndex(0);

        // The base opening is run as a nested coroutine after the first tech has been drawn.
        yield return StartCoroutine(base.ProcessOpen(parameters, dir));
    }

    public void ClickBack()
    {
        // Returning to the grid preselects the tech that was being edited.
        if(param.isGrid)
            WindowManager.instance.OpenWindow<UIScenarioEditor_TechGrid_Window>(new UIScenarioEditor_TechGrid_WindowParams() { techType = param.techType, preselectedTech = currentTech }, dir: -1);
        else
            WindowManager.instance.OpenWindow<UIScenarioEditor_TechList_Window>(new UIScenarioEditor_TechList_WindowParams() { techType = param.techType }, dir: -1);
    }

    public void ClickMenu()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
    }

    public void ClickTooltip()
    {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams() { message = CLocalisationManager.GetText("Help_SCM_TechCore") });
    }

    public void ClickDelete()
    {
        // Only the scenario's list of this tech type is changed before the list window is
        // reopened.
        ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType).Remove(currentTech);
        WindowManager.instance.OpenWindow<UIScenarioEditor_TechList_Window>(new UIScenarioEditor_TechList_WindowParams() { techType = param.techType }, dir: 0);
    }

    public void ClickNextTech()
    {
        ChangeTechIndex(1);
    }

    public void ClickPrevTech()
    {
        ChangeTechIndex(-1);
    }
}
