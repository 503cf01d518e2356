/*
 * Lists every master tech in order of localised title and lets the user pick one. Import passes
 * the picked tech to the onSelect callback from the params and closes the window, while Close only
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIScenarioEditor_TechSelection_WindowParams : WindowParams
{
    public System.Action<Tech> onSelect;
}

public class UIScenarioEditor_TechSelection_Window : ScenarioCreatorWindow
{
    public Button importBtn;
    public Transform itemHolder;

    UIScenarioEditor_TechSelection_WindowParams param;

    /// <summary>
    /// Rows in sorted title order.
    /// </summary>
    List<UIScenarioEditor_TechItem> items = new List<UIScenarioEditor_TechItem>();
    UIScenarioEditor_TechItem selectedTechItem;

    

    void DrawItems()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        // Copied so that sorting leaves DiseaseLab.masterTechs in its own order.
        List<Tech> techList = new List<Tech>(DiseaseLab.masterTechs);

        // Compares localised titles with string.CompareTo, which is culture-sensitive.
        techList.Sort((t1, t2) => CLocalisationManager.GetText(t1.title.value, true).CompareTo(CLocalisationManager.GetText(t2.title.value, true))); 
   
        for (int i = 0, iLen = techList.Count; i < iLen; i++)
        {
            Tech tech = techList[i];

            UIScenarioEditor_TechItem item = UIScenarioEditor_CacheManager.instance.techItems[i];

            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;

            item.Init(tech, false);

            item.gameObject.SetActive(true);

            items.Add(item);
            item.onClick += Item_onClick;
        }
    }


    #region callbacks
    void Item_onClick(UIScenarioEditor_TechItem val)
    {
        if(selectedTechItem != null)
        {
            selectedTechItem.SetSelected(false);
        }
     
        selectedTechItem = val;

        // Import turns on only once a row has been clicked, so ClickImport always has a selected
        // item.
        importBtn.interactable = true;
    }
    #endregion

    #region overrides
    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = (parameters as UIScenarioEditor_TechSelection_WindowParams);

        // Reset on each open, so the window starts with nothing to import.
        importBtn.interactable = false;

        DrawItems();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetTechItems();

        base.FinaliseDestroy();
    }
    #endregion


    #region native
    /// <summary>
    /// A missing callback still closes the window.
    /// </summary>
    public void ClickImport()
    {
        if(param.onSelect != null)
        {
            param.onSelect(selectedTechItem.tech);
        }
            

        CloseSelf();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
    #endregion
}
