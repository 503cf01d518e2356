using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The window shows and changes the techType list of the scenario being edited, read anew each
/// time, as Save As swaps that scenario. AddExistingTech appends to this same list object.
/// </summary>
public class UIScenarioEditor_TechList_WindowParams : WindowParams
{
    public DiseaseLab.TechType techType;
    public List<Tech> techList;
}

public class UIScenarioEditor_TechList_Window : ScenarioCreatorWindow
{
    public Text titleLbl;
    public Transform itemHolder;

    UIScenarioEditor_TechList_WindowParams param;

    private List<UIScenarioEditor_TechItem> techItems = new List<UIScenarioEditor_TechItem>();

    
    /// <summary>
    /// Item i comes from the cache pool by index, so the pool must hold at least techList.Count
    /// items.
    /// </summary>
    void DrawTechs()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        for (int i = 0, iLen = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType).Count; i < iLen; i++)
        {
            UIScenarioEditor_TechItem item = UIScenarioEditor_CacheManager.instance.techItems[i];

            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;

            item.Init(ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType)[i], false);
            item.onClick += TechItem_onClick;

            techItems.Add(item);
        }
    }

    #region callbacks
    void TechItem_onClick(UIScenarioEditor_TechItem tech)
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_TechCore_Window>(new UIScenarioEditor_TechCore_WindowParams
        {
            techIndex = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechIndex(param.techType, tech.tech),
            techList = param.techList,
            techType = param.techType
        }, 0);
    }
    #endregion

    #region overrides
    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        base.FinaliseDestroy();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (UIScenarioEditor_TechList_WindowParams)parameters;

        titleLbl.text = param.techType.ToString();

        DrawTechs();

        return base.ProcessOpen(parameters, dir);
    }
    #endregion

    #region native

    public void AddNewTech()
    {
        Tech newTech = ScenarioCreator.instance.currentScenario.diseaseLab.CreateNewTech(param.techType);

        DrawTechs();
        TechItem_onClick(techItems[techItems.Count - 1]);
    }

    public void AddExistingTech()
    {
        // Reset because the selection overlay takes items from the same pool. The list is redrawn
        // in closeFunc once the overlay is gone.
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_TechSelection_Window>(new UIScenarioEditor_TechSelection_WindowParams() {
            onSelect = (tech) => {
                // The picked tech itself is appended, not a clone.
                ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType).Add(tech);
            },
            closeFunc = () => {
                DrawTechs();
            }
        });
    }

    #endregion

    #region button callbacks
    public void ClickBack()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_DiseaseLab_Window>(0);
    }

    public void ClickMenu()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window>();
    }
    #endregion
}
