/*
 * Manages a scenario's translation settings and files. Init builds one settings subsection: a
 * main-language choice, a default-language choice, one entry per language known to
 * CLocalisationManager, and a language tag list. After that, imported languages are kept as
 * serialized text keyed by language name, and each added language is also added to the tag list.
 * SetDefaultLanguage fixes the master language, which locks the settings. ExportLanguageFile and
 * CustomExport write each language to a "<language code>.txt" file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ScenarioTranslationsData : Lab
{
    /// <summary>
    /// Serialized text for each imported language, keyed by language name; Import replaces the
    /// whole dictionary.
    /// </summary>
    private string exportData;

    public LanguageTagListProperty languageTagList;

    private Dictionary<string, string> importedLanguages = new Dictionary<string, string>();

    public event System.Action onMainLanguageSet;

    public event System.Action onLanguageExported;

    public ScenarioTranslationsData ()
    {
    }

    /// <summary>
    /// The subsection's properties are added first and only then passed to InitProperty, so every
    /// property, including the later-added entries and tag list, is initialised before FindProperty
    /// looks up the tag list.
    /// </summary>
    override public void Init(CustomScenario scenario)
    {
        base.Init(scenario);

        type = Type.ScenarioData;

        subSections.AddRange(new List<LabSubSection>
                    {
                        new LabSubSection{
                            id="UI_Scenario_Translations",
                            properties=new List<Property>
                            {
                                new MainLanguageProperty{
                                    id = "main_language",
                                    defaultValue = "English",
                                    textId = "UI_Select_Main_Language",
                                    helpId = "Help_Select_Main_Language",
                                },
                                new DefaultLanguageProperty
                                {
                                    id="default_language",
                                    textId = "UI_Select_Default_Language",
                                    helpId = "Help_Select_Default_Language",
                                    showRequirements = new List<Requirement>{
                                        new Requirement
                                        {
                                            type = Requirement.Type.LanguageLocked
                                        }
                                    }
                                }
                            }//properties
                        }
                    });

        string[] languages = CLocalisationManager.GetLanguages();

        for (int j = 0; j < languages.Length; j++)
        {
            // Ids follow the language's index in GetLanguages, e.g. the third language gets
            // "scen_lang_2", so the ids only line up between instances while that list keeps its
            // order.
            subSections[0].properties.Add(new LanguageEntryProperty
            {
                id = "scen_lang_" + j,
                language = languages[j],
                showRequirements = new List<Requirement>{
                                        new Requirement
                                        {
                                            type = Requirement.Type.LanguageLocked
                                        },
                                        new Requirement
                                        {
                                            type = Requirement.Type.NotMainLanguage,
                                            id = languages[j]
                                        }
                                    },
                isExport = false
            });
        }

        subSections[0].properties.Add(new LanguageTagListProperty
        {
            id = "scen_lang_tags",
            showRequirements = new List<Requirement>{
                                        new Requirement
                                        {
                                            type = Requirement.Type.LanguageLocked
                                        }
                                    },
            isExport = false,
            textId = "UI_Language_Tag_Title",
            helpId = "UI_Language_Tags_Select_Instructions_01"
            });

        for (int k = 0, l = subSections.Count; k < l; k++)
        {
            LabSubSection subSection = subSections[k];

            for (int m = 0, n = subSection.properties.Count; m < n; m++)
            {
                InitProperty(subSection.properties[m]);
            }
        }

        languageTagList = FindProperty<LanguageTagListProperty>("scen_lang_tags");
    }

    /// <summary>
    /// Dictionary.Add throws on a language that is already present, and it does so before the tag
    /// list changes, so both stay in step.
    /// </summary>
    public void AddLanguage(string language, string data)
    {
        importedLanguages.Add(language, data);
        languageTagList.values.Add(language);
    }

    public bool HasImportedLanguage(string language)
    {
        return importedLanguages.ContainsKey(language);
    }

    /// <summary>
    /// Returns a new list of the keys in dictionary enumeration order, so callers can change it
    /// without touching the stored languages.
    /// </summary>
    public List<string> GetImportedLanguages()
    {
        List<string> result = new List<string>();

        foreach (KeyValuePair<string, string> pair in importedLanguages)
        {
            result.Add(pair.Key);
        }

        return result;
    }

    /// <summary>
    /// Stores the master language's serialized pairs, registers it as the main custom language, and
    /// sets both the master and default properties to it, which makes IsLocked return true. It
    /// reads and writes through ScenarioCreator.instance.currentScenario, then marks this object's
    /// scenario dirty and raises onMainLanguageSet.
    /// </summary>
    public void SetDefaultLanguage(string masterLanguage)
    {
        Debug.Log("SetDefaultLanguage - masterLanguage:" + masterLanguage + ", CLocalisationManager.GetLanguageCode(masterLanguage):" + CLocalisationManager.GetLanguageCode(masterLanguage));

        // The true flag matches what ExportLanguageFile passes when the language is the main
        // language.
        Dictionary<string, string> languagePairs = ScenarioCreator.instance.currentScenario.GetCustomLanguagePairs(masterLanguage, true);
        string data = CLocalisationManager.LanguagePairsToData(masterLanguage, languagePairs, null);
        AddLanguage(masterLanguage, data);
        CLocalisationManager.SetMainCustomLanguage(masterLanguage, languagePairs);

        ScenarioCreator.instance.currentScenario.scenarioData.masterLanguage.SetValue(masterLanguage);

        ScenarioCreator.instance.currentScenario.scenarioData.defaultLanguage.SetValue(masterLanguage);

        Debug.Log("SetDefaultLanguage ------ masterLanguage[" + ScenarioCreator.instance.currentScenario.scenarioData.masterLanguage.GetHashCode() + "].value:" + ScenarioCreator.instance.currentScenario.scenarioData.masterLanguage.value);
        Debug.Log("SetDefaultLanguage ------ defaultLanguage[" + ScenarioCreator.instance.currentScenario.scenarioData.defaultLanguage.GetHashCode() + "].value:" + ScenarioCreator.instance.currentScenario.scenarioData.defaultLanguage.value);
        scenario.SetDirty();

        if (onMainLanguageSet != null)
        {
            onMainLanguageSet();
        }
    }

    /// <summary>
    /// Locked means any non-empty master language value, as set by SetDefaultLanguage.
    /// </summary>
    public bool IsLocked()
    {
        return scenario.scenarioData.masterLanguage.value.Length > 0;
    }

    /// <summary>
    /// Builds the language's pairs and serialized data in the same way as the main language,
    /// records them, and then writes and shares the language file at once.
    /// </summary>
    public void EnableLanguage(string language)
    {
        Dictionary<string, string> languagePairs = ScenarioCreator.instance.currentScenario.GetCustomLanguagePairs(language, true);
        string data = CLocalisationManager.LanguagePairsToData(language, languagePairs, null);
        AddLanguage(language, data);
        ExportLanguageFile(language);
    }

    public void ExportLanguageFile(string language)
    {

        string localCode = CLocalisationManager.GetLanguageCode(language);
        // Whether the language is CLocalisationManager's main language decides the flag passed
        // when reading the scenario's own pairs.
        bool isMainLanguage = language == CLocalisationManager.mainLanguage;

        Dictionary<string, string> imported = CLocalisationManager.GetImportedLanguagePairs(language);
        Dictionary<string, string> current = ScenarioCreator.instance.currentScenario.GetCustomLanguagePairs(language, isMainLanguage);

        // After culling, only keys found in both sets are written from the imported side, and only
        // new scenario keys are written from the current side.
        CullLanguagePairs(ref imported, ref current);

        string data = CLocalisationManager.LanguagePairsToData(language, imported, current);

        string filename = CustomScenario.GetScenarioLocalStoragePath() + localCode + ".txt";

        // Any older file for this language code is removed before it is written again.
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }

        using (TextWriter writer = File.CreateText(filename))
        {
            writer.Write(data);
            writer.Close();
        }

        // The file is handed to the current activity's "shareTranslationFile" call by file name
        // and language code, after the writer has closed it.
        var result = ScenarioCreator.instance.currentActivity.Call<bool>("shareTranslationFile", localCode + ".txt", localCode);

        if (onLanguageExported != null)
        {
            onLanguageExported();
        }
    }

    /// <summary>
    /// Loaded languages replace those held in memory, and the tag list is set from the scenario
    /// metadata instead of from the loaded keys.
    /// </summary>
    override public void Import(string filePath)
    {
        importedLanguages = CLocalisationManager.LoadLocalCustomLanguages(filePath);
        languageTagList.ImportValue(scenario.metaData.languageTags);
    }

    override public void Export(StreamWriter sw)
    {
    }

    /// <summary>
    /// Languages already in the scenario's storage come first: TryAdd only adds in-memory languages
    /// whose name is missing, so on a clash the stored text wins. Each language is then written to
    /// fullPath as "&lt;code&gt;.txt", and File.CreateText overwrites any existing file.
    /// </summary>
    public void CustomExport(string fullPath)
    {
        Dictionary<string, string> data = CLocalisationManager.LoadLocalCustomLanguages(scenario.GetMyStoragePath());
        foreach (KeyValuePair<string, string> pair in importedLanguages)
        {
            data.TryAdd(pair.Key, pair.Value);
        }

        foreach (KeyValuePair<string, string> pair in data)
        {
            using (TextWriter writer = File.CreateText(fullPath + "/" + CLocalisationManager.GetLanguageCode(pair.Key) + ".txt"))
            {
                writer.Write(pair.Value);
                writer.Close();
            }

        }
    }

    /// <summary>
    /// Both dictionaries are replaced. Current keeps only keys that imported lacks, and imported
    /// keeps only keys that current also has. For example, imported {a:1, b:2} and current {B:3,
    /// c:4} give imported {b:2} and current {c:4}. Null inputs count as empty.
    /// </summary>
    public void CullLanguagePairs(ref Dictionary<string, string> imported, ref Dictionary<string, string> current)
    {
        if (imported == null)
        {
            imported = new Dictionary<string, string>();
        }

        if (current == null)
        {
            current = new Dictionary<string, string>();
        }

        // Imported tags are read back in lowercase, so keys are matched without case.
        imported = new Dictionary<string, string>(imported, System.StringComparer.OrdinalIgnoreCase);
        current = new Dictionary<string, string>(current, System.StringComparer.OrdinalIgnoreCase);

        // The results are built with the default comparer, so only the matching against each other
        // ignores case.
        Dictionary<string, string> newImported = new Dictionary<string, string>();
        Dictionary<string, string> newCurrent = new Dictionary<string, string>();

        foreach (KeyValuePair<string, string> pair in current)
        {
            if (!imported.ContainsKey(pair.Key))
            {
                newCurrent[pair.Key] = pair.Value;
            }
        }

        foreach (KeyValuePair<string, string> pair in imported)
        {
            if (current.ContainsKey(pair.Key))
            {
                newImported[pair.Key] = pair.Value;
            }
        }

        imported = newImported;
        current = newCurrent;
    }

    /// <summary>
    /// The clone is fully initialised for newScenario. Each of its properties then takes the value
    /// of this instance's property with the same id, which requires this instance to have been
    /// initialised with the same ids.
    /// </summary>
    public ScenarioTranslationsData Clone(CustomScenario newScenario)
    {
        ScenarioTranslationsData clone = new ScenarioTranslationsData();
        clone.Init(newScenario);

        for (int k = 0, l = clone.subSections.Count; k < l; k++)
        {
            LabSubSection subSection = clone.subSections[k];

            for (int m = 0, n = subSection.properties.Count; m < n; m++)
            {
                Property clone_prop = subSection.properties[m];
                Property this_prop = FindPropertyById(clone_prop.id);
                clone_prop.ImportValue(this_prop.GetExportValue(true));
            }
        }

        return clone;
    }
}
