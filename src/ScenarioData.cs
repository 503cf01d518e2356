using System;
using System.Collections.Generic;
using System.IO;
using static Game;
using UnityEngine;

public class ScenarioData : Lab
{
    public TextProperty title;

    public TextProperty description;

    public TextProperty masterLanguage;

    public IconProperty customIcon;

    private ToggleProperty nexusToggle;

    private SelectionProperty nexus;

    private IntegerProperty nexusPopInfected;

    private IntegerProperty nexusPopDead;

    private IntegerProperty nexusPopZombie;

    private ToggleProperty difficultyListToggle;

    private DifficultyListProperty difficultyList;

    public event Action onDiseaseChanged;

    public TextProperty defaultLanguage;

    public DiseaseListProperty diseaseType;

    private ToggleProperty scenStartDateToggle;

    private ToggleProperty scenGameWinToggle;

    private DateProperty scenStartDate;

    /// <summary>
    /// Builds every subsection and property of the scenario overview, then caches the ones that
    /// other handlers read or reset. The list order sets both the display order and the export
    /// order.
    /// </summary>
    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);
        type = Lab.Type.ScenarioData;
        List<LabSubSection> list2 = new List<LabSubSection>();
        LabSubSection labSubSection = new LabSubSection();
        labSubSection.id = "UI_Scenario_Overview_Title";
        List<Property> list3 = new List<Property>();
        list3.Add((Property)new TextProperty
        {
            id = "scen_title",
            limit = 30,
            textId = "UI_Scenario_Name",
            placeholderTextId = "UI_Enter_Scenario_Name_Default_Text",
            helpId = "Help_Scenario_Name"
        });
        list3.Add((Property)new LongTextProperty
        {
            id = "scen_description",
            limit = 8000,
            textId = "UI_Meta_Scenario_Description",
            placeholderTextId = "UI_Enter_Scenario_Description_Default_Text",
            helpId = "Help_Scenario_Description"
        });
        list3.Add((Property)new IconProperty
        {
            id = "scen_icon",
            iconType = IconType.Scenario,
            width = 184,
            height = 184,
            isScenarioIcon = true,
            defaultValue = "scenario_DEFAULT",
            textId = "UI_Meta_Scenario_Icon",
            helpId = "Help_Meta_Scenario_Icon"
        });
        list3.Add((Property)new TextProperty
        {
            id = "scen_private_email",
            limit = 70,
            validation = TMPro.TMP_InputField.CharacterValidation.EmailAddress,
            textId = "UI_Email_Private_Feedback",
            placeholderTextId = "UI_Enter_Private_Feedback_Email",
            helpId = "Help_Email_Private_Feedback"
        });
        list3.Add((Property)new TextProperty
        {
            id = "scen_public_email",
            limit = 70,
            validation = TMPro.TMP_InputField.CharacterValidation.EmailAddress,
            textId = "UI_Email_Public_Feedback",
            placeholderTextId = "UI_Enter_Public_Feedback_Email",
            helpId = "Help_Email_Public_Feedback"
        });
        list3.Add((Property)new TextProperty
        {
            id = "scen_author_name",
            isShow = false
        });
        list3.Add((Property)new DateProperty
        {
            id = "scen_created_date",
            isShow = false
        });
        list3.Add((Property)new DateProperty
        {
            id = "scen_edited_date",
            isShow = false
        });
        list3.Add((Property)new IntegerProperty
        {
            id = "scen_auto_load",
            isShow = false,
            defaultValue = 0
        });
        list3.Add((Property)new IntegerProperty
        {
            id = "scen_free",
            isShow = false,
            defaultValue = 0
        });
        list3.Add((Property)new TextProperty
        {
            id = "scen_version",
            isShow = false,
            customExport = (() => Application.version)
        });
        labSubSection.properties = list3;
        list2.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Scenario_Settings_Title";
        List<Property> list4 = new List<Property>();
        ToggleProperty obj2 = new ToggleProperty();
        obj2.id = "scen_lock_disease_toggle";
        // Toggles marked isExport = false are editor-only switches. Import rebuilds their state
        // from the values they guard.
        obj2.isExport = false;
        List<Requirement> list6 = new List<Requirement>();
        list6.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = false
        });
        obj2.showRequirements = list6;
        obj2.textId = "UI_Disease_Tech_Select_Diseases";
        obj2.helpId = "Help_Meta_Lock_Disease";
        list4.Add(obj2);
        DiseaseListProperty diseaseListProperty = new DiseaseListProperty();
        diseaseListProperty.id = "scen_plague_type";
        List<Disease.EDiseaseType> list8 = new List<Disease.EDiseaseType>();
        list8.Add(Disease.EDiseaseType.BACTERIA);
        list8.Add(Disease.EDiseaseType.VIRUS);
        list8.Add(Disease.EDiseaseType.FUNGUS);
        list8.Add(Disease.EDiseaseType.PARASITE);
        list8.Add(Disease.EDiseaseType.PRION);
        list8.Add(Disease.EDiseaseType.NANO_VIRUS);
        list8.Add(Disease.EDiseaseType.BIO_WEAPON);
        list8.Add(Disease.EDiseaseType.NEURAX);
        list8.Add(Disease.EDiseaseType.NECROA);
        list8.Add(Disease.EDiseaseType.SIMIAN_FLU);
        list8.Add(Disease.EDiseaseType.VAMPIRE);
        diseaseListProperty.defaultValues = list8;
        List<Requirement> list9 = new List<Requirement>();
        list9.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = false
        });
        list9.Add(new Requirement
        {
            type = Requirement.Type.Toggle,
            id = "scen_lock_disease_toggle"
        });
        diseaseListProperty.showRequirements = list9;
        diseaseListProperty.helpId = "Help_Meta_Lock_Disease";
        list4.Add(diseaseListProperty);
        list4.Add((Property)new TextProperty
        {
            id = "scen_name",
            limit = 12,
            textId = "UI_Disease_Info_Name",
            placeholderTextId = "FE_Plagues_Default_Name_Text",
            helpId = "Help_Scenario_Default_Plague_Name"
        });
        labSubSection.properties = list4;
        list2.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Scenario_Detail_Title";
        List<Property> list10 = new List<Property>();
        list10.Add((Property)new TextProperty
        {
            id = "scen_init_popup1_title",
            limit = 30,
            textId = "Scenario_Description_PopUp_1_Title",
            placeholderTextId = "UI_Enter_First_Popup_Title_Default_Text",
            helpId = "Help_Scenario_Popup_01_Name"
        });
        list10.Add((Property)new LongTextProperty
        {
            id = "scen_init_popup1_text",
            limit = 300,
            textId = "Scenario_Description_PopUp_1_Text",
            placeholderTextId = "UI_Enter_First_Popup_Description_Default_Text",
            helpId = "Help_Scenario_Popup_01_Description"
        });
        list10.Add((Property)new TextProperty
        {
            id = "scen_init_popup2_title",
            limit = 30,
            textId = "Scenario_Description_PopUp_2_Title",
            placeholderTextId = "UI_Enter_Second_Popup_Title_Default_Text",
            helpId = "Help_Scenario_Popup_02_Name"
        });
        list10.Add((Property)new LongTextProperty
        {
            id = "scen_init_popup2_text",
            limit = 300,
            textId = "Scenario_Description_PopUp_2_Text",
            placeholderTextId = "UI_Enter_Second_Popup_Description_Default_Text",
            helpId = "Help_Scenario_Popup_02_Description"
        });
        labSubSection.properties = list10;
        list2.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Customise_Start_Country_Title";
        List<Property> list11 = new List<Property>();
        list11.Add((Property)new ToggleProperty
        {
            id = "scen_nexus_toggle",
            isExport = false,
            textId = "UI_Meta_Custom_Starting_Country_Toggle",
            helpId = "Help_Meta_Lock_Nexus"
        });
        SelectionProperty selectionProperty = new SelectionProperty();
        selectionProperty.id = "scen_nexus";
        selectionProperty.selectionType = SelectionProperty.SelectionType.Country;
        List<Requirement> list13 = new List<Requirement>();
        list13.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        selectionProperty.showRequirements = list13;
        selectionProperty.textId = "UI_World_Is_Starting_Country";
        selectionProperty.helpId = "Help_Game_Start_Location";
        list11.Add(selectionProperty);
        IntegerProperty integerProperty = new IntegerProperty();
        integerProperty.id = "scen_nexus_pop_infected";
        List<Requirement> list15 = new List<Requirement>();
        list15.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty.showRequirements = list15;
        // Clamps so infected, dead and zombie percentages together never exceed 100; e.g. with
        // dead 30 and zombie 20, infected is capped at 50. The sibling lambdas apply the same rule
        // to the other two values.
        integerProperty.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopDead.value - nexusPopZombie.value));
        // The saved file holds an absolute head count, but the editor shows a percentage of the
        // start country's original population, so import converts count to percent.
        integerProperty.customImport = ((string val) => {
            // With no start country chosen there is no population to divide by, so the value falls
            // back to 0 percent.
            if (nexus.value == null || nexus.value.Length == 0)
            {
                return "0";
            }
            long result = 0L;
            if (long.TryParse(val, out result))
            {
                // Worked example: 2,500,000 infected in a country of 10,000,000 gives round(0.25 *
                // 100) = 25. The result is capped at 100 so an oversized count cannot exceed the
                // editor's maximum. This reads nexus.value, so the scen_nexus property must be
                // imported before this one; it sits earlier in the same subsection.
                return Mathf.Min(100, Mathf.RoundToInt((float)result / (float)WorldLab.FindCountry(nexus.value).FindProperty<LongProperty>("original_population").value * 100f)).ToString();
            }
            return "0";
        });
        // Export reverses the import, turning the percentage back into a head count for the chosen
        // country; e.g. 25 percent of 10,000,000 writes 2500000.
        integerProperty.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                // Mathf.RoundToInt returns an int, so a head count above int range cannot be
                // represented here.
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopInfected.value / 100f)).ToString();
            }
            // Writes 0 when no country matches nexus.value, such as when the start country toggle
            // is off and the selection has been reset.
            return "0";
        });
        integerProperty.minimum = 0;
        integerProperty.maximum = 100;
        integerProperty.textId = "UI_World_Infected";
        integerProperty.helpId = "Help_Country_Infected";
        list11.Add(integerProperty);
        IntegerProperty integerProperty2 = new IntegerProperty();
        integerProperty2.id = "scen_nexus_pop_dead";
        List<Requirement> list17 = new List<Requirement>();
        list17.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty2.showRequirements = list17;
        // Same 100 percent budget as infected, measured against the other two shares.
        integerProperty2.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopZombie.value));
        integerProperty2.customImport = ((string val) => {
            if (nexus.value == null || nexus.value.Length == 0)
            {
                return "0";
            }
            long result2 = 0L;
            if (long.TryParse(val, out result2))
            {
                return Mathf.Min(100, Mathf.RoundToInt((float)result2 / (float)WorldLab.FindCountry(nexus.value).FindProperty<LongProperty>("original_population").value * 100f)).ToString();
            }
            return "0";
        });
        integerProperty2.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopDead.value / 100f)).ToString();
            }
            return "0";
        });
        integerProperty2.minimum = 0;
        integerProperty2.maximum = 100;
        integerProperty2.textId = "UI_World_Dead";
        integerProperty2.helpId = "Help_Country_Dead";
        list11.Add(integerProperty2);
        IntegerProperty integerProperty3 = new IntegerProperty();
        integerProperty3.id = "scen_nexus_pop_zombie";
        List<Requirement> list19 = new List<Requirement>();
        list19.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty3.showRequirements = list19;
        // Same 100 percent budget as infected, measured against the other two shares.
        integerProperty3.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopDead.value));
        integerProperty3.customImport = ((string val) => {
            if (nexus.value == null || nexus.value.Length == 0)
            {
                return "0";
            }
            long result3 = 0L;
            if (long.TryParse(val, out result3))
            {
                return Mathf.Min(100, Mathf.RoundToInt((float)result3 / (float)WorldLab.FindCountry(nexus.value).FindProperty<LongProperty>("original_population").value * 100f)).ToString();
            }
            return "0";
        });
        integerProperty3.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopZombie.value / 100f)).ToString();
            }
            return "0";
        });
        integerProperty3.minimum = 0;
        integerProperty3.maximum = 100;
        integerProperty3.textId = "UI_World_Zombie";
        integerProperty3.helpId = "Help_Country_Zombies";
        list11.Add(integerProperty3);
        labSubSection.properties = list11;
        list2.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Customise_Victory_Condition_Title";
        List<Property> list20 = new List<Property>();
        LabelProperty labelProperty = new LabelProperty();
        labelProperty.id = "scen_custom_win_disabled";
        labelProperty.isExport = false;
        List<Requirement> list22 = new List<Requirement>();
        // Val 8 is compared against the scenario's disease; this label and the toggle below use
        // the opposite condition, so only one of them is ever shown.
        list22.Add(new Requirement
        {
            type = Requirement.Type.Disease,
            val = 8
        });
        labelProperty.showRequirements = list22;
        labelProperty.textId = "UI_Custom_Victory_Conditions_Enable";
        list20.Add(labelProperty);
        obj2 = new ToggleProperty();
        obj2.id = "scen_game_win_toggle";
        obj2.isExport = false;
        List<Requirement> list24 = new List<Requirement>();
        list24.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list24.Add(new Requirement
        {
            type = Requirement.Type.IsNotDisease,
            val = 8
        });
        obj2.showRequirements = list24;
        obj2.textId = "UI_Meta_Custom_Victory_Toggle";
        obj2.helpId = "Help_Meta_Custom_Victory_Toggle";
        list20.Add(obj2);
        SelectionProperty selectionProperty2 = new SelectionProperty();
        selectionProperty2.id = "scen_game_win_tech";
        selectionProperty2.selectionType = SelectionProperty.SelectionType.Tech;
        List<Requirement> list26 = new List<Requirement>();
        list26.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list26.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        selectionProperty2.showRequirements = list26;
        selectionProperty2.textId = "UI_Meta_Game_Win_Tech";
        selectionProperty2.helpId = "Help_Meta_Game_Win_Tech";
        list20.Add(selectionProperty2);
        IconProperty iconProperty = new IconProperty();
        iconProperty.id = "scen_end_message_image";
        iconProperty.iconType = IconType.CustomWin;
        iconProperty.width = 184;
        iconProperty.height = 184;
        iconProperty.defaultValue = "popup_disease";
        List<Requirement> list28 = new List<Requirement>();
        list28.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list28.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        iconProperty.showRequirements = list28;
        iconProperty.textId = "UI_Meta_End_Message_Image";
        iconProperty.helpId = "Help_Meta_End_Message_Icon";
        list20.Add(iconProperty);
        TextProperty textProperty = new TextProperty();
        textProperty.id = "scen_end_message_title";
        textProperty.limit = 30;
        List<Requirement> list30 = new List<Requirement>();
        list30.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list30.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        textProperty.showRequirements = list30;
        textProperty.textId = "UI_Meta_End_Message_Title";
        textProperty.placeholderTextId = "UI_Meta_End_Message_Title_Input";
        textProperty.helpId = "Help_Meta_End_Message_Title";
        list20.Add(textProperty);
        LongTextProperty longTextProperty = new LongTextProperty();
        longTextProperty.id = "scen_end_message_text";
        longTextProperty.limit = 300;
        List<Requirement> list32 = new List<Requirement>();
        list32.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list32.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        longTextProperty.showRequirements = list32;
        longTextProperty.textId = "UI_Meta_End_Message_Text";
        longTextProperty.placeholderTextId = "UI_Meta_End_Message_Text_Input";
        longTextProperty.helpId = "Help_Scenario_End_Message_Text";
        list20.Add(longTextProperty);
        TextProperty textProperty2 = new TextProperty();
        textProperty2.id = "scen_end_game_tagline";
        textProperty2.limit = 65;
        List<Requirement> list34 = new List<Requirement>();
        list34.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        list34.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        textProperty2.showRequirements = list34;
        textProperty2.textId = "UI_Meta_End_Message_Tag";
        textProperty2.placeholderTextId = "UI_Meta_End_Message_Tag_Input";
        textProperty2.helpId = "Help_Scenario_End_Message_Tag";
        list20.Add(textProperty2);
        labSubSection.properties = list20;
        list2.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Advanced_Scenario_Settings_Title";
        List<Property> list35 = new List<Property>();
        list35.Add((Property)new FloatProperty
        {
            id = "scen_score_multiplier",
            maximum = 0.2f,
            minimum = -0.2f,
            limit = 3,
            textId = "UI_Meta_Score_Multiplier",
            helpId = "Help_Meta_Score_Multiplier"
        });
        list35.Add((Property)new ToggleProperty
        {
            id = "scen_event_restriction",
            toggleType = ToggleProperty.ToggleType.Word,
            textId = "UI_Meta_Event_Restriction",
            helpId = "Help_Meta_Event_Restriction"
        });
        list35.Add((Property)new ToggleProperty
        {
            id = "scen_difficulty_toggle",
            isExport = false,
            displayType = ToggleProperty.DisplayType.YesNo,
            textId = "UI_Lock_Difficulty",
            helpId = "Help_Meta_Lock_Difficulty"
        });
        DifficultyListProperty difficultyListProperty = new DifficultyListProperty();
        difficultyListProperty.id = "scen_difficulty";
        List<Requirement> list37 = new List<Requirement>();
        list37.Add(new Requirement
        {
            id = "scen_difficulty_toggle"
        });
        difficultyListProperty.showRequirements = list37;
        difficultyListProperty.textId = "UI_Lock_Difficulty";
        list35.Add(difficultyListProperty);
        list35.Add((Property)new ToggleProperty
        {
            id = "scen_genes",
            toggleType = ToggleProperty.ToggleType.Negative,
            defaultValue = true,
            textId = "UI_Gene_Selection",
            helpId = "Help_Scenario_Gene_Selection"
        });
        list35.Add((Property)new ToggleProperty
        {
            id = "scen_cheats",
            toggleType = ToggleProperty.ToggleType.Default,
            defaultValue = true,
            textId = "UI_Allow_Cheats",
            helpId = "Help_Allow_Cheats"
        });
        list35.Add((Property)new ToggleProperty
        {
            id = "scen_start_date_toggle",
            isExport = false,
            textId = "UI_Disease_Info_Start_Date",
            helpId = "Help_Game_Start_Date"
        });
        DateProperty dateProperty = new DateProperty();
        dateProperty.id = "scen_start_date";
        // DateTime.MinValue means no start date is set; the start date toggle handler checks for
        // this value.
        dateProperty.defaultValue = DateTime.MinValue;
        List<Requirement> list39 = new List<Requirement>();
        list39.Add(new Requirement
        {
            id = "scen_start_date_toggle"
        });
        dateProperty.showRequirements = list39;
        dateProperty.textId = "UI_Disease_Info_Start_Date";
        dateProperty.helpId = "Help_Game_Start_Date";
        list35.Add(dateProperty);
        list35.Add((Property)new TextProperty
        {
            id = "scen_main_language",
            isShow = false,
            defaultValue = string.Empty,
            textId = "UI_Select_Main_Language",
            helpId = "Help_Select_Main_Language"
        });
        list35.Add((Property)new TextProperty
        {
            id = "scen_default_language",
            isShow = false,
            defaultValue = string.Empty
        });
        list35.Add((Property)new TextProperty
        {
            id = "scen_default_events",
            isShow = false,
            defaultValue = "general_narrative,news,tutorial,cure,nature,human,disease,transmission,symptom_combos",
            customExport = (() => (scenario.eventsLab != null) ? scenario.eventsLab.defaultEventsData.GetCurrentDefaultEvents() : "general_narrative,news,tutorial,cure,nature,human,disease,transmission,symptom_combos")
        });
        labSubSection.properties = list35;
        list2.Add(labSubSection);
        subSections.AddRange(list2);
        // Every property is initialised only after all subsections are built, so FindProperty
        // below can reach any of them by id.
        for (int count = subSections.Count, num = 0; num < count; num++)
        {
            LabSubSection labSubSection2 = subSections[num];
            for (int count2 = labSubSection2.properties.Count, num2 = 0; num2 < count2; num2++)
            {
                InitProperty(labSubSection2.properties[num2]);
            }
        }
        // These look-ups depend on the ids above; renaming an id without updating its look-up
        // leaves the field null and the event subscription below throws.
        title = FindProperty<TextProperty>("scen_title");
        description = FindProperty<TextProperty>("scen_description");
        description.onChanged += Description_onChanged;
        diseaseType = FindProperty<DiseaseListProperty>("scen_plague_type");
        diseaseType.onChanged += DiseaseType_onChanged;
        customIcon = FindProperty<IconProperty>("scen_icon");
        nexusToggle = FindProperty<ToggleProperty>("scen_nexus_toggle");
        nexusToggle.onChanged += NexusToggle_onChanged;
        nexus = FindProperty<SelectionProperty>("scen_nexus");
        nexusPopInfected = FindProperty<IntegerProperty>("scen_nexus_pop_infected");
        nexusPopDead = FindProperty<IntegerProperty>("scen_nexus_pop_dead");
        nexusPopZombie = FindProperty<IntegerProperty>("scen_nexus_pop_zombie");
        difficultyListToggle = FindProperty<ToggleProperty>("scen_difficulty_toggle");
        difficultyListToggle.onChanged += DifficultyList_onChanged;
        difficultyList = FindProperty<DifficultyListProperty>("scen_difficulty");
        scenStartDateToggle = FindProperty<ToggleProperty>("scen_start_date_toggle");
        scenStartDateToggle.onChanged += ScenStartDateToggle_onChanged;
        scenGameWinToggle = FindProperty<ToggleProperty>("scen_game_win_toggle");
        scenGameWinToggle.onChanged += ScenGameWinToggle_onChanged;
        scenStartDate = FindProperty<DateProperty>("scen_start_date");
        masterLanguage = FindProperty<TextProperty>("scen_main_language");
        defaultLanguage = FindProperty<TextProperty>("scen_default_language");
    }

    /// <summary>
    /// Turning the lock off clears the stored difficulties, so a hidden value never reaches export.
    /// </summary>
    private void DifficultyList_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            difficultyList.SetToDefault();
        }
    }

    /// <summary>
    /// Clearing the country when the toggle goes off makes the population exports write 0, because
    /// the country look-up then finds nothing.
    /// </summary>
    private void NexusToggle_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            nexus.SetToDefault();
        }
    }

    /// <summary>
    /// Turning the toggle on with no date set fills in today's date, so the shown field never
    /// displays the MinValue placeholder.
    /// </summary>
    private void ScenStartDateToggle_onChanged(Property obj)
    {
        if (!(obj as ToggleProperty).value)
        {
            scenStartDate.SetToDefault();
        }
        else if (scenStartDate.value == DateTime.MinValue)
        {
            scenStartDate.SetValue(DateTime.Now);
        }
    }

    /// <summary>
    /// Called from outside when the disease lab is removed, because the custom victory fields are
    /// only shown while a disease lab is active.
    /// </summary>
    public void UnsetDiseaseLab()
    {
        scenGameWinToggle.SetValue(false);
        ResetCustomVictory();
    }

    private void ScenGameWinToggle_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            ResetCustomVictory();
        }
    }

    /// <summary>
    /// Resets every field guarded by scen_game_win_toggle so stale victory text is not exported
    /// once the feature is off.
    /// </summary>
    private void ResetCustomVictory()
    {
        FindProperty<SelectionProperty>("scen_game_win_tech").SetToDefault();
        FindProperty<IconProperty>("scen_end_message_image").SetToDefault();
        FindProperty<TextProperty>("scen_end_message_title").SetToDefault();
        FindProperty<LongTextProperty>("scen_end_message_text").SetToDefault();
        FindProperty<TextProperty>("scen_end_game_tagline").SetToDefault();
    }

    /// <summary>
    /// With a disease lab present and the NECROA type chosen, custom victory is switched off and
    /// cleared.
    /// </summary>
    private void DiseaseType_onChanged(Property obj)
    {
        if (scenario.diseaseLab != null && scenario.IsDisease(Disease.EDiseaseType.NECROA))
        {
            scenGameWinToggle.SetValue(false);
            ResetCustomVictory();
        }
        this.onDiseaseChanged?.Invoke();
    }

    private void Description_onChanged(Property obj)
    {
        scenario.metaData.description = ((TextProperty)obj).value;
    }

    /// <summary>
    /// After the base import, each editor-only toggle is switched on when the value it guards came
    /// back non-empty, because the toggles themselves are never saved.
    /// </summary>
    public override void Import(string mainContent)
    {
        base.Import(mainContent);
        if (nexus.GetExportValue(true).Length > 0)
        {
            FindProperty<ToggleProperty>("scen_nexus_toggle").SetValue(true);
        }
        if (difficultyList.GetExportValue(true).Length > 0)
        {
            FindProperty<ToggleProperty>("scen_difficulty_toggle").SetValue(true);
        }
        // The threshold is 2 rather than 0, so an export of two characters or fewer still counts
        // as no date set.
        if (scenStartDate.GetExportValue(true).Length > 2)
        {
            scenStartDateToggle.SetValue(true);
        }
        // Either a win tech or an end title is enough to show that custom victory was in use.
        if (FindProperty<SelectionProperty>("scen_game_win_tech").GetExportValue(true).Length > 0 || FindProperty<TextProperty>("scen_end_message_title").GetExportValue(true).Length > 0)
        {
            scenGameWinToggle.SetValue(true);
        }
    }

    /// <summary>
    /// Writes one " id:value" line per exported property, in subsection order, beneath a fixed
    /// header.
    /// </summary>
    public override void Export(StreamWriter sw)
    {
        sw.WriteLine("Scenario Information:");
        for (int count = subSections.Count, num = 0; num < count; num++)
        {
            LabSubSection labSubSection = subSections[num];
            for (int count2 = labSubSection.properties.Count, num2 = 0; num2 < count2; num2++)
            {
                Property property = labSubSection.properties[num2];
                if (property.isExport)
                {
                    sw.WriteLine(" " + property.id + ":{0}", property.GetExportValue(true));
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh instance bound to newScenario and copies values through the same text round
    /// trip used for saving. Properties are matched by id, not by position.
    /// </summary>
    public ScenarioData Clone(CustomScenario newScenario)
    {
        ScenarioData scenarioData = new ScenarioData();
        scenarioData.Init(newScenario);
        for (int count = scenarioData.subSections.Count, num = 0; num < count; num++)
        {
            LabSubSection labSubSection = scenarioData.subSections[num];
            for (int count2 = labSubSection.properties.Count, num2 = 0; num2 < count2; num2++)
            {
                Property property = labSubSection.properties[num2];
                Property property2 = FindPropertyById(property.id);
                if (property2 != null)
                {
                    try
                    {
                        // GetExportValue(false) is used so that any custom export conversion is
                        // skipped, which should keep values such as the population percentages in
                        // their editor form during the copy.
                        property.ImportValue(property2.GetExportValue(false));
                    }
                    catch (Exception)
                    {
                        Debug.LogException(new Exception($"Error getting Export Value for property {property2.id}, setting to default"));
                        property.ImportValue(string.Empty);
                    }
                }
                else
                {
                    // Ids with no match in the source are logged and keep the defaults set by
                    // Init.
                    Debug.Log($"Unable to locate property {property.id} when cloning");
                }
            }
        }
        return scenarioData;
    }
}
