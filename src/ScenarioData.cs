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
        List<LabSubSection> list = subSections;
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
        List<LabSubSection> obj = list2;
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Scenario_Settings_Title";
        List<Property> list4 = new List<Property>();
        List<Property> list5 = list4;
        ToggleProperty obj2 = new ToggleProperty();
        obj2.id = "scen_lock_disease_toggle";
        // Toggles marked isExport = false are editor-only switches. Import rebuilds their state
        // from the values they guard.
        obj2.isExport = false;
        ToggleProperty obj3 = obj2;
        List<Requirement> list6 = new List<Requirement>();
        list6.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = false
        });
        obj3.showRequirements = list6;
        obj2.textId = "UI_Disease_Tech_Select_Diseases";
        obj2.helpId = "Help_Meta_Lock_Disease";
        list5.Add(obj2);
        List<Property> list7 = list4;
        DiseaseListProperty obj4 = new DiseaseListProperty();
        obj4.id = "scen_plague_type";
        DiseaseListProperty diseaseListProperty = obj4;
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
        DiseaseListProperty obj5 = obj4;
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
        obj5.showRequirements = list9;
        obj4.helpId = "Help_Meta_Lock_Disease";
        list7.Add(obj4);
        list4.Add((Property)new TextProperty
        {
            id = "scen_name",
            limit = 12,
            textId = "UI_Disease_Info_Name",
            placeholderTextId = "FE_Plagues_Default_Name_Text",
            helpId = "Help_Scenario_Default_Plague_Name"
        });
        labSubSection.properties = list4;
        obj.Add(labSubSection);
        List<LabSubSection> obj6 = list2;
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
        obj6.Add(labSubSection);
        List<LabSubSection> obj7 = list2;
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
        List<Property> list12 = list11;
        SelectionProperty obj8 = new SelectionProperty();
        obj8.id = "scen_nexus";
        obj8.selectionType = SelectionProperty.SelectionType.Country;
        SelectionProperty selectionProperty = obj8;
        List<Requirement> list13 = new List<Requirement>();
        list13.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        selectionProperty.showRequirements = list13;
        obj8.textId = "UI_World_Is_Starting_Country";
        obj8.helpId = "Help_Game_Start_Location";
        list12.Add(obj8);
        List<Property> list14 = list11;
        IntegerProperty obj9 = new IntegerProperty();
        obj9.id = "scen_nexus_pop_infected";
        IntegerProperty integerProperty = obj9;
        List<Requirement> list15 = new List<Requirement>();
        list15.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty.showRequirements = list15;
        // Clamps so infected, dead and zombie percentages together never exceed 100; e.g. with
        // dead 30 and zombie 20, infected is capped at 50. The sibling lambdas apply the same rule
        // to the other two values.
        obj9.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopDead.value - nexusPopZombie.value));
        // The saved file holds an absolute head count, but the editor shows a percentage of the
        // start country's original population, so import converts count to percent.
        obj9.customImport = ((string val) => {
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
        obj9.customExport = (() => {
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
        obj9.minimum = 0;
        obj9.maximum = 100;
        obj9.textId = "UI_World_Infected";
        obj9.helpId = "Help_Country_Infected";
        list14.Add(obj9);
        List<Property> list16 = list11;
        obj9 = new IntegerProperty();
        obj9.id = "scen_nexus_pop_dead";
        IntegerProperty integerProperty2 = obj9;
        List<Requirement> list17 = new List<Requirement>();
        list17.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty2.showRequirements = list17;
        // Same 100 percent budget as infected, measured against the other two shares.
        obj9.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopZombie.value));
        obj9.customImport = ((string val) => {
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
        obj9.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopDead.value / 100f)).ToString();
            }
            return "0";
        });
        obj9.minimum = 0;
        obj9.maximum = 100;
        obj9.textId = "UI_World_Dead";
        obj9.helpId = "Help_Country_Dead";
        list16.Add(obj9);
        List<Property> list18 = list11;
        obj9 = new IntegerProperty();
        obj9.id = "scen_nexus_pop_zombie";
        IntegerProperty integerProperty3 = obj9;
        List<Requirement> list19 = new List<Requirement>();
        list19.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        integerProperty3.showRequirements = list19;
        // Same 100 percent budget as infected, measured against the other two shares.
        obj9.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopDead.value));
        obj9.customImport = ((string val) => {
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
        obj9.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopZombie.value / 100f)).ToString();
            }
            return "0";
        });
        obj9.minimum = 0;
        obj9.maximum = 100;
        obj9.textId = "UI_World_Zombie";
        obj9.helpId = "Help_Country_Zombies";
        list18.Add(obj9);
        labSubSection.properties = list11;
        obj7.Add(labSubSection);
        List<LabSubSection> obj10 = list2;
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Customise_Victory_Condition_Title";
        List<Property> list20 = new List<Property>();
        List<Property> list21 = list20;
        LabelProperty obj11 = new LabelProperty();
        obj11.id = "scen_custom_win_disabled";
        obj11.isExport = false;
        LabelProperty labelProperty = obj11;
        List<Requirement> list22 = new List<Requirement>();
        // Val 8 is compared against the scenario's disease; this label and the toggle below use
        // the opposite condition, so only one of them is ever shown.
        list22.Add(new Requirement
        {
            type = Requirement.Type.Disease,
            val = 8
        });
        labelProperty.showRequirements = list22;
        obj11.textId = "UI_Custom_Victory_Conditions_Enable";
        list21.Add(obj11);
        List<Property> list23 = list20;
        obj2 = new ToggleProperty();
        obj2.id = "scen_game_win_toggle";
        obj2.isExport = false;
        ToggleProperty obj12 = obj2;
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
        obj12.showRequirements = list24;
        obj2.textId = "UI_Meta_Custom_Victory_Toggle";
        obj2.helpId = "Help_Meta_Custom_Victory_Toggle";
        list23.Add(obj2);
        List<Property> list25 = list20;
        obj8 = new SelectionProperty();
        obj8.id = "scen_game_win_tech";
        obj8.selectionType = SelectionProperty.SelectionType.Tech;
        SelectionProperty selectionProperty2 = obj8;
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
        obj8.textId = "UI_Meta_Game_Win_Tech";
        obj8.helpId = "Help_Meta_Game_Win_Tech";
        list25.Add(obj8);
        List<Property> list27 = list20;
        IconProperty obj13 = new IconProperty();
        obj13.id = "scen_end_message_image";
        obj13.iconType = IconType.CustomWin;
        obj13.width = 184;
        obj13.height = 184;
        obj13.defaultValue = "popup_disease";
        IconProperty iconProperty = obj13;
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
        obj13.textId = "UI_Meta_End_Message_Image";
        obj13.helpId = "Help_Meta_End_Message_Icon";
        list27.Add(obj13);
        List<Property> list29 = list20;
        TextProperty obj17 = new TextProperty();
        obj17.id = "scen_end_message_title";
        obj17.limit = 30;
        TextProperty textProperty = obj17;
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
        obj17.textId = "UI_Meta_End_Message_Title";
        obj17.placeholderTextId = "UI_Meta_End_Message_Title_Input";
        obj17.helpId = "Help_Meta_End_Message_Title";
        list29.Add(obj17);
        List<Property> list31 = list20;
        LongTextProperty obj18 = new LongTextProperty();
        obj18.id = "scen_end_message_text";
        obj18.limit = 300;
        LongTextProperty longTextProperty = obj18;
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
        obj18.textId = "UI_Meta_End_Message_Text";
        obj18.placeholderTextId = "UI_Meta_End_Message_Text_Input";
        obj18.helpId = "Help_Scenario_End_Message_Text";
        list31.Add(obj18);
        List<Property> list33 = list20;
        obj17 = new TextProperty();
        obj17.id = "scen_end_game_tagline";
        obj17.limit = 65;
        TextProperty textProperty2 = obj17;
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
        obj17.textId = "UI_Meta_End_Message_Tag";
        obj17.placeholderTextId = "UI_Meta_End_Message_Tag_Input";
        obj17.helpId = "Help_Scenario_End_Message_Tag";
        list33.Add(obj17);
        labSubSection.properties = list20;
        obj10.Add(labSubSection);
        List<LabSubSection> obj14 = list2;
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
        List<Property> list36 = list35;
        DifficultyListProperty obj15 = new DifficultyListProperty();
        obj15.id = "scen_difficulty";
        DifficultyListProperty difficultyListProperty = obj15;
        List<Requirement> list37 = new List<Requirement>();
        list37.Add(new Requirement
        {
            id = "scen_difficulty_toggle"
        });
        difficultyListProperty.showRequirements = list37;
        obj15.textId = "UI_Lock_Difficulty";
        list36.Add(obj15);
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
        List<Property> list38 = list35;
        DateProperty obj16 = new DateProperty();
        obj16.id = "scen_start_date";
        // DateTime.MinValue means no start date is set; the start date toggle handler checks for
        // this value.
        obj16.defaultValue = DateTime.MinValue;
        DateProperty dateProperty = obj16;
        List<Requirement> list39 = new List<Requirement>();
        list39.Add(new Requirement
        {
            id = "scen_start_date_toggle"
        });
        dateProperty.showRequirements = list39;
        obj16.textId = "UI_Disease_Info_Start_Date";
        obj16.helpId = "Help_Game_Start_Date";
        list38.Add(obj16);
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
        obj14.Add(labSubSection);
        list.AddRange(list2);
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
