/*
 * A window that lists every language reported by the localisation manager as pooled selection
 * items and lets the user set one as the current scenario's default language. ProcessOpen disables
 * the set button and calls Refresh, which fills items from the cache. Clicking an item records it
 * as the selection and enables the button. ClickSetLanguage asks for confirmation and then writes
 * the default language and closes. The pooled items are handed back to the cache both on Refresh
 * and on FinaliseDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIScenarioEditor_MainLanguageSelection_Window : ScenarioCreatorWindow
{
    public Button setLanguageBtn;
    public Transform itemHolder;

    private UIScenarioEditor_MainLanguageSelection_WindowParams param;

    private UIScenarioEditor_SelectionItem selectedLanguageItem;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();
    
    /// <summary>
    /// Rebuilds the list from scratch: the pooled items are reset first, so items only ever holds
    /// the entries for the current set of languages.
    /// </summary>
    private void Refresh()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        items.Clear();

        string[] langs = CLocalisationManager.GetLanguages();
        for (int i = 0, iMax = langs.Length; i < iMax; i++)
        {
            string langName = CLocalisationManager.GetLocalisedLanguageName(langs[i]);

            // The cached item is taken by language position, so the cache must hold at least as
            // many selection items as there are languages.
            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i] as UIScenarioEditor_SelectionItem;
            item.transform.SetParent(itemHolder);
            item.transform.localScale = Vector3.one;

            // The loop index is passed as the item's index, and items.Add follows in the same
            // order, so the index later reported by Item_onClick is also the item's position in
            // items.
            item.Init(i, langs[i], langName, false);
            item.gameObject.SetActive(true);

            items.Add(item);
            item.onClick += Item_onClick;
        }
    }

    private void Item_onClick(int index, string val)
    {
        if(selectedLanguageItem != null) selectedLanguageItem.SetSelected(false);
        // The index maps straight into items because Refresh added each item at the position of
        // the index it gave that item.
        selectedLanguageItem = items[index];
        setLanguageBtn.interactable = true;
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        param = parameters as UIScenarioEditor_MainLanguageSelection_WindowParams;

        // The button stays disabled until an item is clicked, so ClickSetLanguage is never reached
        // with no selection.
        setLanguageBtn.interactable = false;
        Refresh();

        return base.ProcessOpen(parameters, dir);
    }

    internal override void FinaliseDestroy()
    {
        // Returns the pooled selection items so other windows can reuse them.
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();

        base.FinaliseDestroy();
    }

    public void ClickSetLanguage()
    {
        // The alert message has "%language" replaced by the selected item's val. The default
        // language is only changed in the confirm callback, so cancelling leaves the scenario
        // unchanged.
        WindowManager.instance.OpenWindowOverlay<AlertWindow>(new AlertWindowParams()
        {
            message = CLocalisationManager.GetText("UI_Selected_Main_Language_Text").Replace("%language", selectedLanguageItem.val),
            yesText = CLocalisationManager.GetText("UI_Selected_Main_Language_Button_Confirm"),
            noText = CLocalisationManager.GetText("UI_Selected_Main_Language_Button_Cancel"),
            yesFunc = delegate
            {
                ScenarioCreator.instance.currentScenario.translationsData.SetDefaultLanguage(selectedLanguageItem.val);

                CloseSelf();
            }
        });
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
