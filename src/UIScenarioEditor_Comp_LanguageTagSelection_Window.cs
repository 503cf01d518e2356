/*
 * Shows the scenario's imported languages as toggle rows bound to a language tag list. Each click
 * adds or removes that language in the tag's values list in place and rehighlights all rows
 * without closing, so the caller's list holds the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_LanguageTagSelection_Window : ScenarioCreatorWindow
{
    #region Vars

    public Transform itemHolder;

    private UIScenarioEditor_Comp_LanguageTagSelection_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    #endregion

    private void DrawItems()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        // Languages come from the tag list's own scenario, and each one takes the pooled row at
        // its position.
        List<string> languages = this.param.tags.scenario.translationsData.GetImportedLanguages();
        int imax = languages.Count;
        for (int i = 0; i < imax; i++)
        {
            string language = languages[i];

            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
            item.transform.SetParent(this.itemHolder);
            item.transform.localScale = Vector3.one;
            // The label comes from a localisation id built from the language with ToUnderscores. A
            // row starts selected when the tag list already holds that language.
            item.Init(i, language, CLocalisationManager.GetText("UI_Language_Button_" + language.ToUnderscores()), param.tags.values.Contains(language));
            item.gameObject.SetActive(true);
            items.Add(item);

            item.onClick += Item_onClick;
        }
    }

    /// <summary>
    /// Rechecks every row against the list, not just the clicked one, so highlights match the list
    /// after each toggle.
    /// </summary>
    private void RefreshItems()
    {
        int imax = items.Count;
        for (int i = 0; i < imax; i++)
        {
            items[i].SetSelected(param.tags.values.Contains(items[i].val));
        }
    }

    /// <summary>
    /// Toggles membership: a missing language is added and a present one removed, so this window
    /// never adds duplicates.
    /// </summary>
    private void Item_onClick(int index, string val)
    {
        if (!param.tags.values.Contains(val))
        {
            param.tags.values.Add(val);
        }
        else
        {
            param.tags.values.Remove(val);
        }

        RefreshItems();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_Comp_LanguageTagSelection_WindowParams;
        DrawItems();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        int imax = items.Count;
        for (int i = 0; i < imax; i++)
        {
            UIScenarioEditor_SelectionItem item = items[i];
            item.onClick -= Item_onClick;
        }

        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        base.FinaliseDestroy();
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}

public class UIScenarioEditor_Comp_LanguageTagSelection_WindowParams : WindowParams
{
    #region Vars

    /// <summary>
    /// Tag list whose values are edited in place and whose scenario supplies the imported
    /// languages.
    /// </summary>
    public LanguageTagListProperty tags;
    #endregion
}
