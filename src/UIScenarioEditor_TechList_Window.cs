/*
 * Lists the techs of one type as rows taken from the shared item cache, and clicking a row opens
 * the core editor at that tech's index. Adding a new tech redraws the list and opens the editor on
 * the last row. Importing opens the selection overlay, and the list is redrawn when the overlay
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The window shows and changes the techType list of the scenario being edited. AddExistingTech
/// appends to this same list object.
/// </summary>
public class UIScenarioEditor_TechList_WindowParams : WindowParams
{
    public DiseaseLab.TechType techType;
}

public class UIScenarioEditor_TechList_Window : ScenarioCreatorWindow
{
    public Text titleLbl;
    public Transform itemHolder;

    UIScenarioEditor_TechList_WindowParams param;

    // Read anew each time, as Save As swaps the scenario being edited.
    List<Tech> techList { get { return ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(param.techType); } }

    /// <summary>
    /// Rows are in list order, so row i shows techList[i].
    /// </summary>
    private List<UIScenarioEditor_TechItem> techItems = new List<UIScenarioEditor_TechItem>();

    
    /// <summary>
    /// Uses cached item i for tech i, so the cache must hold at least as many items as the list.
    /// </summary>
    void DrawTechs()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        for (int i = 0, iLen = techList.Count; i < iLen; i++)
        {
            UIScenarioEditor_TechItem item = UIScenarioEditor_CacheManager.instance.techItems[i];

            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;

            item.Init(techList[i], false);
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

        // The title shows the raw enum name, not localised text.
        titleLbl.text = param.techType.ToString();

        DrawTechs();

        return base.ProcessOpen(parameters, dir);
    }
    #endregion

    #region native

    /// <summary>
    /// After redrawing, it opens the editor for the last row in techItems.
    /// </summary>
    public void AddNewTech()
    {
        Tech newTech = ScenarioCreator.instance.currentScenario.diseaseLab.CreateNewTech(param.techType);

        DrawTechs();
        TechItem_onClick(techItems[techItems.Count - 1]);
    }

    /// <summary>
    /// The tech handed back by the overlay is appended as is, and the rows are redrawn only when
    /// the overlay closes.
    /// </summary>
    public void AddExistingTech()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_TechSelection_Window>(new UIScenarioEditor_TechSelection_WindowParams() {
            onSelect = (tech) => {
                techList.Add(tech);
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
