/*
 * Language picker overlay. RefreshDraw fills the holder with one cached selection item for each
 * language from CLocalisationManager.GetLanguages, labelled with that language's localised name.
 * Clicking an item passes the string it reports to onSelect and closes the window, and
 * FinaliseDestroy resets the cached items.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_ChangeLanguageSelection_WindowParams : WindowParams
{
    public System.Action<string> onSelect;
}

public class UIScenarioEditor_ChangeLanguageSelection_Window : ScenarioCreatorWindow
{
    public Transform itemHolder;

    private UIScenarioEditor_ChangeLanguageSelection_WindowParams param;
    private UIScenarioEditor_SelectionItem selectedLanguageItem;

    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    private void RefreshDraw()
    {
        // The cache is reset before reuse, so items left from a previous opening are cleared
        // first.
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        this.items.Clear();

        string[] languages = CLocalisationManager.GetLanguages();
        for (int i = languages.Length, j = 0; j < i; j++) {
            string languageName = CLocalisationManager.GetLocalisedLanguageName(languages[j]);
            // Items are taken from the cache by index, so the cache must hold at least as many
            // items as there are languages.
            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[j];
            item.transform.SetParent(this.itemHolder);
            item.transform.localScale = Vector3.one;
            item.Init(j, languages[j], languageName, false);
            item.gameObject.SetActive(true);
            this.items.Add(item);
            item.onClick += new System.Action<int, string>(this.Item_onClick);
        }
    }

    private void Item_onClick(int index, string val)
    {
        // If onSelect is missing, the window still closes.
        if (this.param.onSelect != null) {
            this.param.onSelect(val);
        }
        this.CloseSelf();
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = parameters as UIScenarioEditor_ChangeLanguageSelection_WindowParams;
        this.RefreshDraw();
        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        base.FinaliseDestroy();
    }

    public void ClickClose()
    {
        this.CloseSelf();
    }
}
