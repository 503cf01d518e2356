/*
 * Single-choice picker whose rows depend on the runtime type of the property passed in. For a
 * SelectionProperty, its selectionType picks countries, disease types, techs, languages or
 * government actions, while main and default language properties list languages. The pooled row
 * whose value equals the property's current value is highlighted. Clicking a row writes a value to
 * the property and closes the window; language rows write the language code at the clicked index.
 * A property matching none of these branches leaves the list empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Selection_Window : ScenarioCreatorWindow
{
    #region Vars

    public UnityEngine.Transform itemHolder;

    private UIScenarioEditor_Comp_Selection_WindowParams param;
    private List<UIScenarioEditor_SelectionItem> items = new List<UIScenarioEditor_SelectionItem>();

    #endregion

    private void Refresh()
    {
        UIScenarioEditor_CacheManager.instance.ResetSelectionItems();
        // Pool index for the branches that enumerate or skip entries; the other branches index the
        // pool with the loop counter.
        int itemIndex = 0;
        if (param.property is SelectionProperty)
        {
            switch ((param.property as SelectionProperty).selectionType)
            {
                case SelectionProperty.SelectionType.Country:
                    {
                        List<CountryData> countries;

                        // Countries come from the scenario's own world lab when it has one,
                        // otherwise from the master list. They are copied into a new list so
                        // sorting leaves the source order alone, then sorted by the raw title
                        // value rather than the localised text shown.
                        if (ScenarioCreator.instance.currentScenario.worldLab != null)
                        {
                            countries = new List<CountryData>(ScenarioCreator.instance.currentScenario.worldLab.countries);
                        } else
                        {
                            countries = new List<CountryData>(WorldLab.masterCountries);
                        }
                        //Let's sort by title
                        countries.Sort(delegate (CountryData c1, CountryData c2) { return c1.title.value.CompareTo(c2.title.value); });

                        int imax = countries.Count;
                        for (int i = 0; i < imax; i++)
                        {
                            CountryData country = countries[i];
                            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
                            item.transform.SetParent(this.itemHolder);
                            item.transform.localScale = Vector3.one;
                            // The stored value is the country id, and the label is the localised
                            // title.
                            item.Init(i, country.id.value, CLocalisationManager.GetText(country.title.value), param.property.GetValue() == country.id.value);
                            item.gameObject.SetActive(true);
                            items.Add(item);

                            item.onClick += Item_onClick;
                        }
                        break;
                    }
                case SelectionProperty.SelectionType.Disease:
                    {
                        // Every EDiseaseType value becomes a row whose stored value is the enum
                        // name, which is what GetValue is compared against.
                        IEnumerable<Disease.EDiseaseType> diseaseTypes = EnumUtil.GetValues<Disease.EDiseaseType>();

                        foreach (Disease.EDiseaseType itemType in diseaseTypes)
                        {
                            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                            item.transform.SetParent(this.itemHolder);
                            item.transform.localScale = Vector3.one;
                            item.Init(itemIndex, itemType.ToString(), CLocalisationManager.GetText(Game.GetDiseaseName(itemType)), param.property.GetValue() == itemType.ToString());
                            item.gameObject.SetActive(true);
                            items.Add(item);

                            item.onClick += Item_onClick;

                            itemIndex++;
                        }
                        break;
                    }
                case SelectionProperty.SelectionType.Tech:
                    {
                        // Every tech of the scenario's disease lab, stored by id and labelled by
                        // its localised title.
                        List<Tech> techs = DiseaseLab.GetAllTechs(ScenarioCreator.instance.currentScenario.diseaseLab);

                        int imax = techs.Count;
                        Debug.Log("----techLen:" + imax);

                        for (int i = 0; i < imax; i++)
                        {
                            Tech tech = techs[i];
                            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
                            item.transform.SetParent(this.itemHolder);
                            item.transform.localScale = Vector3.one;
                            item.Init(i, tech.id.value, CLocalisationManager.GetText(tech.title.value, true), param.property.GetValue() == tech.id.value);
                            item.gameObject.SetActive(true);
                            items.Add(item);

                            item.onClick += Item_onClick;
                        }
                        break;
                    }
                case SelectionProperty.SelectionType.Language:
                    {
                        string[] values = CLocalisationManager.GetLanguages();
                        int imax = values.Length;
                        for (int i = 0; i < imax; i++)
                        {
                            // Rows show and compare the localised language name, but
                            // Item_onClickLanguage writes the code found at the same index of
                            // GetLanguages.
                            string language = CLocalisationManager.GetLocalisedLanguageName(values[i]);

                            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[i];
                            item.transform.SetParent(this.itemHolder);
                            item.transform.localScale = Vector3.one;
                            item.Init(i, language, language, param.property.GetValue() == language);
                            item.gameObject.SetActive(true);
                            items.Add(item);

                            item.onClick += Item_onClickLanguage;
                        }
                        break;
                    }
                case SelectionProperty.SelectionType.GovAction:
                    {
                        // Only the government actions of the lab's current subgroup are listed.
                        List<GovAction> govActions = ScenarioCreator.instance.currentScenario.govActionsLab.GetLabCore(ScenarioCreator.instance.currentScenario.govActionsLab.currentSubGroupType).govActions;

                        int imax = govActions.Count;
                        for (int i = 0; i < imax; i++)
                        {
                            GovAction govAction = govActions[i];
                            UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                            item.transform.SetParent(this.itemHolder);
                            item.transform.localScale = Vector3.one;
                            item.Init(i, govAction.id.value, CLocalisationManager.GetText(govAction.title.value, true), param.property.GetValue() == govAction.id.value);
                            item.gameObject.SetActive(true);
                            items.Add(item);

                            item.onClick += Item_onClick;

                            itemIndex++;
                        }
                        break;
                    }
            }
        }

        else if (param.property is MainLanguageProperty)
        {
            // Same as the Language case: localised names are shown and compared, and the code is
            // written on click.
            string[] values = CLocalisationManager.GetLanguages();
            int imax = values.Length;
            for (int i = 0; i < imax; i++)
            {
                string language = CLocalisationManager.GetLocalisedLanguageName(values[i]);

                UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                item.transform.SetParent(this.itemHolder);
                item.transform.localScale = Vector3.one;
                item.Init(i, language, language, param.property.GetValue() == language);
                item.gameObject.SetActive(true);
                items.Add(item);

                item.onClick += Item_onClickLanguage;

                itemIndex++;
            }
		} else if (param.property is DefaultLanguageProperty)
        {
            string[] values = CLocalisationManager.GetLanguages();
            int imax = values.Length;
            for (int i = 0; i < imax; i++)
            {
                string language = values[i];
                // Only languages the scenario has imported get a row. Init still receives i, the
                // position in the full GetLanguages array, so Item_onClickLanguage maps each row
                // back to its own code. These rows show and compare the code itself.
                if (param.property.scenario.translationsData.HasImportedLanguage(language))
                {

                    UIScenarioEditor_SelectionItem item = UIScenarioEditor_CacheManager.instance.selectionItems[itemIndex];
                    item.transform.SetParent(this.itemHolder);
                    item.transform.localScale = Vector3.one;
                    item.Init(i, language, language, param.property.GetValue() == language);
                    item.gameObject.SetActive(true);
                    items.Add(item);

                    item.onClick += Item_onClickLanguage;

                    itemIndex++;
                }
            }
        }
    }

    private void Item_onClick(int index, string val)
    {
        // Writes the row's stored value, an id or enum name, then closes.
        param.property.SetValue(val);

        CloseSelf();
    }

    private void Item_onClickLanguage(int index, string val)
    {
        // Looks the language code up by row index rather than using the row value, because some
        // language rows store a localised name instead of the code.
        param.property.SetValue(CLocalisationManager.GetLanguages()[index]);

        CloseSelf();
    }

    protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        // The as cast yields null for other params types, which Refresh would dereference.
        param = parameters as UIScenarioEditor_Comp_Selection_WindowParams;
        Refresh();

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

public class UIScenarioEditor_Comp_Selection_WindowParams : WindowParams
{
    #region Vars

    /// <summary>
    /// Property to edit; its runtime type decides which list Refresh builds.
    /// </summary>
    public Property property;
    #endregion
}
