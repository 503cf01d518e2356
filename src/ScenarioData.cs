/*
 * Builds the editable "Scenario Information" block of a custom scenario. It lays out six
 * sub-sections of typed properties, passes each property through InitProperty, then caches the
 * properties it reacts to and subscribes change handlers to them. Init must run before anything
 * else, because Import, Export, Clone and every handler read the fields it resolves by id. Several
 * editor-only toggles (isExport false) gate other properties through show requirements: switching
 * one off resets its dependents, and Import switches toggles back on when their dependents hold
 * values. The three starting-country population fields are edited as percentages but imported and
 * exported as head counts of the chosen country's original population.
 */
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

    /// <summary>
    /// Editor-only switch that gates the country selection and the three population fields; it is
    /// never exported, so Import infers it from nexus.
    /// </summary>
    private ToggleProperty nexusToggle;

    private SelectionProperty nexus;

    /// <summary>
    /// Holds a percentage from 0 to 100 of the starting country's original population, not a head
    /// count; the bound checks of the three population fields stop any one of them from going past
    /// what the other two leave.
    /// </summary>
    private IntegerProperty nexusPopInfected;

    private IntegerProperty nexusPopDead;

    private IntegerProperty nexusPopZombie;

    private ToggleProperty difficultyListToggle;

    private DifficultyListProperty difficultyList;

    /// <summary>
    /// Raised on every change to the disease list, after the custom victory reset that
    /// DiseaseType_onChanged may do first.
    /// </summary>
    public event Action onDiseaseChanged;

    public TextProperty defaultLanguage;

    public DiseaseListProperty diseaseType;

    private ToggleProperty scenStartDateToggle;

    private ToggleProperty scenGameWinToggle;

    /// <summary>
    /// Its default is DateTime.MinValue, which ScenStartDateToggle_onChanged reads as "no date
    /// chosen".
    /// </summary>
    private DateProperty scenStartDate;

    /// <summary>
    /// Must run before any other member is used. It calls base.Init, builds the sections in the
    /// order overview, settings, detail, start country, victory and advanced, registers every
    /// property, and only then looks properties up by id. List order is also the order Export
    /// writes lines in.
    /// </summary>
    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);
        type = Lab.Type.ScenarioData;
        List<LabSubSection> sections = new List<LabSubSection>();
        LabSubSection labSubSection = new LabSubSection();
        labSubSection.id = "UI_Scenario_Overview_Title";
        List<Property> overviewProperties = new List<Property>();
        overviewProperties.Add(new TextProperty
        {
            id = "scen_title",
            limit = 30,
            textId = "UI_Scenario_Name",
            placeholderTextId = "UI_Enter_Scenario_Name_Default_Text",
            helpId = "Help_Scenario_Name"
        });
        overviewProperties.Add(new LongTextProperty
        {
            id = "scen_description",
            limit = 8000,
            textId = "UI_Meta_Scenario_Description",
            placeholderTextId = "UI_Enter_Scenario_Description_Default_Text",
            helpId = "Help_Scenario_Description"
        });
        overviewProperties.Add(new IconProperty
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
        overviewProperties.Add(new TextProperty
        {
            id = "scen_private_email",
            limit = 70,
            validation = TMPro.TMP_InputField.CharacterValidation.EmailAddress,
            textId = "UI_Email_Private_Feedback",
            placeholderTextId = "UI_Enter_Private_Feedback_Email",
            helpId = "Help_Email_Private_Feedback"
        });
        overviewProperties.Add(new TextProperty
        {
            id = "scen_public_email",
            limit = 70,
            validation = TMPro.TMP_InputField.CharacterValidation.EmailAddress,
            textId = "UI_Email_Public_Feedback",
            placeholderTextId = "UI_Enter_Public_Feedback_Email",
            helpId = "Help_Email_Public_Feedback"
        });
        // These properties are hidden from the editor (isShow false) but are still properties, so
        // Import, Clone and Export all handle them.
        overviewProperties.Add(new TextProperty
        {
            id = "scen_author_name",
            isShow = false
        });
        overviewProperties.Add(new DateProperty
        {
            id = "scen_created_date",
            isShow = false
        });
        overviewProperties.Add(new DateProperty
        {
            id = "scen_edited_date",
            isShow = false
        });
        overviewProperties.Add(new IntegerProperty
        {
            id = "scen_auto_load",
            isShow = false,
            defaultValue = 0
        });
        overviewProperties.Add(new IntegerProperty
        {
            id = "scen_free",
            isShow = false,
            defaultValue = 0
        });
        // customExport supplies Application.version, the running build's version string, as the
        // value written out for this property.
        overviewProperties.Add(new TextProperty
        {
            id = "scen_version",
            isShow = false,
            customExport = (() => Application.version)
        });
        labSubSection.properties = overviewProperties;
        sections.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Scenario_Settings_Title";
        List<Property> settingsProperties = new List<Property>();
        // Editor-only: it is not exported and is shown under a DiseaseLab requirement with isOn
        // false. The disease list below needs this toggle as well.
        ToggleProperty lockDiseaseToggle = new ToggleProperty();
        lockDiseaseToggle.id = "scen_lock_disease_toggle";
        lockDiseaseToggle.isExport = false;
        List<Requirement> lockDiseaseRequirements = new List<Requirement>();
        lockDiseaseRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = false
        });
        lockDiseaseToggle.showRequirements = lockDiseaseRequirements;
        lockDiseaseToggle.textId = "UI_Disease_Tech_Select_Diseases";
        lockDiseaseToggle.helpId = "Help_Meta_Lock_Disease";
        settingsProperties.Add(lockDiseaseToggle);
        DiseaseListProperty diseaseListProperty = new DiseaseListProperty();
        diseaseListProperty.id = "scen_plague_type";
        // The default allows all eleven disease types listed here.
        List<Disease.EDiseaseType> defaultDiseaseTypes = new List<Disease.EDiseaseType>();
        defaultDiseaseTypes.Add(Disease.EDiseaseType.BACTERIA);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.VIRUS);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.FUNGUS);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.PARASITE);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.PRION);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.NANO_VIRUS);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.BIO_WEAPON);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.NEURAX);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.NECROA);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.SIMIAN_FLU);
        defaultDiseaseTypes.Add(Disease.EDiseaseType.VAMPIRE);
        diseaseListProperty.defaultValues = defaultDiseaseTypes;
        List<Requirement> diseaseListRequirements = new List<Requirement>();
        diseaseListRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = false
        });
        // Both requirements apply, so the list is shown only when the DiseaseLab condition holds
        // and the lock toggle is on.
        diseaseListRequirements.Add(new Requirement
        {
            type = Requirement.Type.Toggle,
            id = "scen_lock_disease_toggle"
        });
        diseaseListProperty.showRequirements = diseaseListRequirements;
        diseaseListProperty.helpId = "Help_Meta_Lock_Disease";
        settingsProperties.Add(diseaseListProperty);
        settingsProperties.Add(new TextProperty
        {
            id = "scen_name",
            limit = 12,
            textId = "UI_Disease_Info_Name",
            placeholderTextId = "FE_Plagues_Default_Name_Text",
            helpId = "Help_Scenario_Default_Plague_Name"
        });
        labSubSection.properties = settingsProperties;
        sections.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Scenario_Detail_Title";
        List<Property> detailProperties = new List<Property>();
        detailProperties.Add(new TextProperty
        {
            id = "scen_init_popup1_title",
            limit = 30,
            textId = "Scenario_Description_PopUp_1_Title",
            placeholderTextId = "UI_Enter_First_Popup_Title_Default_Text",
            helpId = "Help_Scenario_Popup_01_Name"
        });
        detailProperties.Add(new LongTextProperty
        {
            id = "scen_init_popup1_text",
            limit = 300,
            textId = "Scenario_Description_PopUp_1_Text",
            placeholderTextId = "UI_Enter_First_Popup_Description_Default_Text",
            helpId = "Help_Scenario_Popup_01_Description"
        });
        detailProperties.Add(new TextProperty
        {
            id = "scen_init_popup2_title",
            limit = 30,
            textId = "Scenario_Description_PopUp_2_Title",
            placeholderTextId = "UI_Enter_Second_Popup_Title_Default_Text",
            helpId = "Help_Scenario_Popup_02_Name"
        });
        detailProperties.Add(new LongTextProperty
        {
            id = "scen_init_popup2_text",
            limit = 300,
            textId = "Scenario_Description_PopUp_2_Text",
            placeholderTextId = "UI_Enter_Second_Popup_Description_Default_Text",
            helpId = "Help_Scenario_Popup_02_Description"
        });
        labSubSection.properties = detailProperties;
        sections.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Customise_Start_Country_Title";
        List<Property> startCountryProperties = new List<Property>();
        // Editor-only gate for the whole start-country section; a Requirement that sets only an id
        // refers to this toggle.
        startCountryProperties.Add(new ToggleProperty
        {
            id = "scen_nexus_toggle",
            isExport = false,
            textId = "UI_Meta_Custom_Starting_Country_Toggle",
            helpId = "Help_Meta_Lock_Nexus"
        });
        SelectionProperty nexusSelection = new SelectionProperty();
        nexusSelection.id = "scen_nexus";
        nexusSelection.selectionType = SelectionProperty.SelectionType.Country;
        List<Requirement> nexusRequirements = new List<Requirement>();
        nexusRequirements.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        nexusSelection.showRequirements = nexusRequirements;
        nexusSelection.textId = "UI_World_Is_Starting_Country";
        nexusSelection.helpId = "Help_Game_Start_Location";
        startCountryProperties.Add(nexusSelection);
        IntegerProperty popInfectedProperty = new IntegerProperty();
        popInfectedProperty.id = "scen_nexus_pop_infected";
        List<Requirement> popInfectedRequirements = new List<Requirement>();
        popInfectedRequirements.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        popInfectedProperty.showRequirements = popInfectedRequirements;
        // Caps the entered percentage at what the other two fields leave. For example, with dead
        // at 30 and zombie at 20, an entry of 70 becomes 50. The lambda reads the fields through
        // this, so it works only after Init has assigned them.
        popInfectedProperty.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopDead.value - nexusPopZombie.value));
        // Turns the head count stored in the file into a percentage of the starting country's
        // original population. For example, 250000 of 5000000 gives 0.05 × 100 = 5, and the result
        // is capped at 100. An empty country or unparsable text gives "0". The conversion depends
        // on nexus already holding its value when this runs.
        popInfectedProperty.customImport = ((string val) => {
            if (nexus.value == null || nexus.value.Length == 0)
            {
                return "0";
            }
            long result = 0L;
            if (long.TryParse(val, out result))
            {
                return Mathf.Min(100, Mathf.RoundToInt((float)result / (float)WorldLab.FindCountry(nexus.value).FindProperty<LongProperty>("original_population").value * 100f)).ToString();
            }
            return "0";
        });
        // Reverses the import, turning a percentage into a head count. For example, 5 percent of
        // 5000000 is 250000, rounded to an int. When no country matches nexus, it writes "0".
        popInfectedProperty.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopInfected.value / 100f)).ToString();
            }
            return "0";
        });
        popInfectedProperty.minimum = 0;
        popInfectedProperty.maximum = 100;
        popInfectedProperty.textId = "UI_World_Infected";
        popInfectedProperty.helpId = "Help_Country_Infected";
        startCountryProperties.Add(popInfectedProperty);
        IntegerProperty popDeadProperty = new IntegerProperty();
        popDeadProperty.id = "scen_nexus_pop_dead";
        List<Requirement> popDeadRequirements = new List<Requirement>();
        popDeadRequirements.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        popDeadProperty.showRequirements = popDeadRequirements;
        // Same cap as for infected, computed from the infected and zombie percentages.
        popDeadProperty.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopZombie.value));
        // Same head-count-to-percentage conversion as for infected, applied to the dead count.
        popDeadProperty.customImport = ((string val) => {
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
        // Writes the dead percentage back out as a head count of the country's original
        // population.
        popDeadProperty.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopDead.value / 100f)).ToString();
            }
            return "0";
        });
        popDeadProperty.minimum = 0;
        popDeadProperty.maximum = 100;
        popDeadProperty.textId = "UI_World_Dead";
        popDeadProperty.helpId = "Help_Country_Dead";
        startCountryProperties.Add(popDeadProperty);
        IntegerProperty popZombieProperty = new IntegerProperty();
        popZombieProperty.id = "scen_nexus_pop_zombie";
        List<Requirement> popZombieRequirements = new List<Requirement>();
        popZombieRequirements.Add(new Requirement
        {
            id = "scen_nexus_toggle"
        });
        popZombieProperty.showRequirements = popZombieRequirements;
        // Same cap, computed from the infected and dead percentages.
        popZombieProperty.customValidateBounds = ((IntegerProperty prop, int val) => Mathf.Min(val, 100 - nexusPopInfected.value - nexusPopDead.value));
        // Same conversion as for infected, applied to the zombie count.
        popZombieProperty.customImport = ((string val) => {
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
        // Writes the zombie percentage back out as a head count.
        popZombieProperty.customExport = (() => {
            CountryData country = WorldLab.FindCountry(nexus.value);
            if (country != null)
            {
                return Mathf.RoundToInt(country.FindProperty<LongProperty>("original_population").value * (nexusPopZombie.value / 100f)).ToString();
            }
            return "0";
        });
        popZombieProperty.minimum = 0;
        popZombieProperty.maximum = 100;
        popZombieProperty.textId = "UI_World_Zombie";
        popZombieProperty.helpId = "Help_Country_Zombies";
        startCountryProperties.Add(popZombieProperty);
        labSubSection.properties = startCountryProperties;
        sections.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Customise_Victory_Condition_Title";
        List<Property> victoryProperties = new List<Property>();
        // A non-exported text label, shown under a Disease requirement with val 8. The win toggle
        // below uses the opposite IsNotDisease requirement with the same value, so the two show
        // under complementary disease conditions.
        LabelProperty labelProperty = new LabelProperty();
        labelProperty.id = "scen_custom_win_disabled";
        labelProperty.isExport = false;
        List<Requirement> labelRequirements = new List<Requirement>();
        labelRequirements.Add(new Requirement
        {
            type = Requirement.Type.Disease,
            val = 8
        });
        labelProperty.showRequirements = labelRequirements;
        labelProperty.textId = "UI_Custom_Victory_Conditions_Enable";
        victoryProperties.Add(labelProperty);
        // Editor-only gate for the custom victory fields. It needs the DiseaseLab requirement with
        // isOn true and the IsNotDisease requirement.
        ToggleProperty gameWinToggle = new ToggleProperty();
        gameWinToggle.id = "scen_game_win_toggle";
        gameWinToggle.isExport = false;
        List<Requirement> gameWinRequirements = new List<Requirement>();
        gameWinRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        gameWinRequirements.Add(new Requirement
        {
            type = Requirement.Type.IsNotDisease,
            val = 8
        });
        gameWinToggle.showRequirements = gameWinRequirements;
        gameWinToggle.textId = "UI_Meta_Custom_Victory_Toggle";
        gameWinToggle.helpId = "Help_Meta_Custom_Victory_Toggle";
        victoryProperties.Add(gameWinToggle);
        // This field and the four after it each need both the DiseaseLab condition and the win
        // toggle. ResetCustomVictory restores exactly these five.
        SelectionProperty winTechSelection = new SelectionProperty();
        winTechSelection.id = "scen_game_win_tech";
        winTechSelection.selectionType = SelectionProperty.SelectionType.Tech;
        List<Requirement> winTechRequirements = new List<Requirement>();
        winTechRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        winTechRequirements.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        winTechSelection.showRequirements = winTechRequirements;
        winTechSelection.textId = "UI_Meta_Game_Win_Tech";
        winTechSelection.helpId = "Help_Meta_Game_Win_Tech";
        victoryProperties.Add(winTechSelection);
        IconProperty iconProperty = new IconProperty();
        iconProperty.id = "scen_end_message_image";
        iconProperty.iconType = IconType.CustomWin;
        iconProperty.width = 184;
        iconProperty.height = 184;
        iconProperty.defaultValue = "popup_disease";
        List<Requirement> iconRequirements = new List<Requirement>();
        iconRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        iconRequirements.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        iconProperty.showRequirements = iconRequirements;
        iconProperty.textId = "UI_Meta_End_Message_Image";
        iconProperty.helpId = "Help_Meta_End_Message_Icon";
        victoryProperties.Add(iconProperty);
        TextProperty endTitleProperty = new TextProperty();
        endTitleProperty.id = "scen_end_message_title";
        endTitleProperty.limit = 30;
        List<Requirement> endTitleRequirements = new List<Requirement>();
        endTitleRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        endTitleRequirements.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        endTitleProperty.showRequirements = endTitleRequirements;
        endTitleProperty.textId = "UI_Meta_End_Message_Title";
        endTitleProperty.placeholderTextId = "UI_Meta_End_Message_Title_Input";
        endTitleProperty.helpId = "Help_Meta_End_Message_Title";
        victoryProperties.Add(endTitleProperty);
        LongTextProperty longTextProperty = new LongTextProperty();
        longTextProperty.id = "scen_end_message_text";
        longTextProperty.limit = 300;
        List<Requirement> longTextRequirements = new List<Requirement>();
        longTextRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        longTextRequirements.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        longTextProperty.showRequirements = longTextRequirements;
        longTextProperty.textId = "UI_Meta_End_Message_Text";
        longTextProperty.placeholderTextId = "UI_Meta_End_Message_Text_Input";
        longTextProperty.helpId = "Help_Scenario_End_Message_Text";
        victoryProperties.Add(longTextProperty);
        TextProperty taglineProperty = new TextProperty();
        taglineProperty.id = "scen_end_game_tagline";
        taglineProperty.limit = 65;
        List<Requirement> taglineRequirements = new List<Requirement>();
        taglineRequirements.Add(new Requirement
        {
            type = Requirement.Type.DiseaseLab,
            isOn = true
        });
        taglineRequirements.Add(new Requirement
        {
            id = "scen_game_win_toggle"
        });
        taglineProperty.showRequirements = taglineRequirements;
        taglineProperty.textId = "UI_Meta_End_Message_Tag";
        taglineProperty.placeholderTextId = "UI_Meta_End_Message_Tag_Input";
        taglineProperty.helpId = "Help_Scenario_End_Message_Tag";
        victoryProperties.Add(taglineProperty);
        labSubSection.properties = victoryProperties;
        sections.Add(labSubSection);
        labSubSection = new LabSubSection();
        labSubSection.id = "UI_Meta_Advanced_Scenario_Settings_Title";
        List<Property> advancedProperties = new List<Property>();
        // The multiplier is bounded to the range from -0.2 to 0.2.
        advancedProperties.Add(new FloatProperty
        {
            id = "scen_score_multiplier",
            maximum = 0.2f,
            minimum = -0.2f,
            limit = 3,
            textId = "UI_Meta_Score_Multiplier",
            helpId = "Help_Meta_Score_Multiplier"
        });
        advancedProperties.Add(new ToggleProperty
        {
            id = "scen_event_restriction",
            toggleType = ToggleProperty.ToggleType.Word,
            textId = "UI_Meta_Event_Restriction",
            helpId = "Help_Meta_Event_Restriction"
        });
        // Editor-only yes/no gate for the difficulty list; Import turns it on when the list
        // exports a value.
        advancedProperties.Add(new ToggleProperty
        {
            id = "scen_difficulty_toggle",
            isExport = false,
            displayType = ToggleProperty.DisplayType.YesNo,
            textId = "UI_Lock_Difficulty",
            helpId = "Help_Meta_Lock_Difficulty"
        });
        DifficultyListProperty difficultyListProperty = new DifficultyListProperty();
        difficultyListProperty.id = "scen_difficulty";
        List<Requirement> difficultyListRequirements = new List<Requirement>();
        difficultyListRequirements.Add(new Requirement
        {
            id = "scen_difficulty_toggle"
        });
        difficultyListProperty.showRequirements = difficultyListRequirements;
        difficultyListProperty.textId = "UI_Lock_Difficulty";
        advancedProperties.Add(difficultyListProperty);
        // A Negative toggle type that defaults to true.
        advancedProperties.Add(new ToggleProperty
        {
            id = "scen_genes",
            toggleType = ToggleProperty.ToggleType.Negative,
            defaultValue = true,
            textId = "UI_Gene_Selection",
            helpId = "Help_Scenario_Gene_Selection"
        });
        // A Default toggle type that also defaults to true.
        advancedProperties.Add(new ToggleProperty
        {
            id = "scen_cheats",
            toggleType = ToggleProperty.ToggleType.Default,
            defaultValue = true,
            textId = "UI_Allow_Cheats",
            helpId = "Help_Allow_Cheats"
        });
        // Editor-only gate for the start date. Its handler fills in a date when it is switched on
        // and clears the date when it is switched off.
        advancedProperties.Add(new ToggleProperty
        {
            id = "scen_start_date_toggle",
            isExport = false,
            textId = "UI_Disease_Info_Start_Date",
            helpId = "Help_Game_Start_Date"
        });
        // MinValue stands for "not set" here. Import treats an export value longer than two
        // characters as a real date.
        DateProperty dateProperty = new DateProperty();
        dateProperty.id = "scen_start_date";
        dateProperty.defaultValue = DateTime.MinValue;
        List<Requirement> dateRequirements = new List<Requirement>();
        dateRequirements.Add(new Requirement
        {
            id = "scen_start_date_toggle"
        });
        dateProperty.showRequirements = dateRequirements;
        dateProperty.textId = "UI_Disease_Info_Start_Date";
        dateProperty.helpId = "Help_Game_Start_Date";
        advancedProperties.Add(dateProperty);
        // Both language fields are hidden. The class exposes them publicly as masterLanguage and
        // defaultLanguage for other code to read and set.
        advancedProperties.Add(new TextProperty
        {
            id = "scen_main_language",
            isShow = false,
            defaultValue = string.Empty,
            textId = "UI_Select_Main_Language",
            helpId = "Help_Select_Main_Language"
        });
        advancedProperties.Add(new TextProperty
        {
            id = "scen_default_language",
            isShow = false,
            defaultValue = string.Empty
        });
        // Exports the events lab's current default event list when an events lab exists. Otherwise
        // it exports the same comma-separated list used as defaultValue.
        advancedProperties.Add(new TextProperty
        {
            id = "scen_default_events",
            isShow = false,
            defaultValue = "general_narrative,news,tutorial,cure,nature,human,disease,transmission,symptom_combos",
            customExport = (() => (scenario.eventsLab != null) ? scenario.eventsLab.defaultEventsData.GetCurrentDefaultEvents() : "general_narrative,news,tutorial,cure,nature,human,disease,transmission,symptom_combos")
        });
        labSubSection.properties = advancedProperties;
        sections.Add(labSubSection);
        // The sections are appended to the inherited subSections, and the loop below registers
        // every property found there.
        subSections.AddRange(sections);
        for (int sectionCount = subSections.Count, i = 0; i < sectionCount; i++)
        {
            LabSubSection subSection = subSections[i];
            for (int propertyCount = subSection.properties.Count, j = 0; j < propertyCount; j++)
            {
                // Every property is registered here before any FindProperty lookup below.
                InitProperty(subSection.properties[j]);
            }
        }
        // Lookups by id that the handlers and Import use. Only some fields get handlers; title and
        // customIcon, for example, are cached without one.
        title = FindProperty<TextProperty>("scen_title");
        description = FindProperty<TextProperty>("scen_description");
        // Keeps scenario.metaData.description matching this property on every edit.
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
    /// Switching the lock off returns the difficulty list to its default. A choice made while the
    /// toggle was on therefore does not linger once the list is hidden.
    /// </summary>
    private void DifficultyList_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            difficultyList.SetToDefault();
        }
    }

    /// <summary>
    /// Only the country selection is reset here; the three population percentages keep their
    /// values.
    /// </summary>
    private void NexusToggle_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            nexus.SetToDefault();
        }
    }

    /// <summary>
    /// Off resets the date to MinValue. On with no date set fills in DateTime.Now, so the field
    /// starts from the current local time rather than year 1. On with a date already set keeps that
    /// date.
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
    /// Public entry that switches custom victory off. It also calls ResetCustomVictory directly, so
    /// the five victory fields are cleared whether or not SetValue raises onChanged.
    /// </summary>
    public void UnsetDiseaseLab()
    {
        scenGameWinToggle.SetValue(false);
        ResetCustomVictory();
    }

    /// <summary>
    /// Only switching off acts; switching on leaves the victory fields as they are.
    /// </summary>
    private void ScenGameWinToggle_onChanged(Property obj)
    {
        if (!((ToggleProperty)obj).value)
        {
            ResetCustomVictory();
        }
    }

    /// <summary>
    /// Looks each victory property up by id on every call instead of caching it, and restores all
    /// five to their defaults.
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
    /// When the scenario has a disease lab and its disease is NECROA, custom victory is switched
    /// off and cleared before listeners hear of the change. The null-conditional invoke skips the
    /// event when no one is subscribed.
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

    /// <summary>
    /// Copies the new text into the scenario's metadata.
    /// </summary>
    private void Description_onChanged(Property obj)
    {
        scenario.metaData.description = ((TextProperty)obj).value;
    }

    /// <summary>
    /// The editor-only toggles are never exported, so after the base import each one is switched on
    /// when its dependent property holds a value. Those are a non-empty country, a non-empty
    /// difficulty list, a date export longer than two characters, or a win tech or end title. A
    /// toggle whose dependents are empty keeps whatever value it had. Switching a toggle on here
    /// resets nothing, because the reset handlers act only on false.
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
        if (scenStartDate.GetExportValue(true).Length > 2)
        {
            scenStartDateToggle.SetValue(true);
        }
        if (FindProperty<SelectionProperty>("scen_game_win_tech").GetExportValue(true).Length > 0 || FindProperty<TextProperty>("scen_end_message_title").GetExportValue(true).Length > 0)
        {
            scenGameWinToggle.SetValue(true);
        }
    }

    /// <summary>
    /// Writes a header line, then one line per exportable property in section order, as a space,
    /// the id, a colon and the value. For example, " scen_title:My Scenario". Editor-only toggles
    /// are skipped because their isExport is false.
    /// </summary>
    public override void Export(StreamWriter sw)
    {
        sw.WriteLine("Scenario Information:");
        for (int sectionCount = subSections.Count, i = 0; i < sectionCount; i++)
        {
            LabSubSection labSubSection = subSections[i];
            for (int propertyCount = labSubSection.properties.Count, j = 0; j < propertyCount; j++)
            {
                Property property = labSubSection.properties[j];
                if (property.isExport)
                {
                    // The id and colon are joined into the format string, and the export value
                    // fills {0}.
                    sw.WriteLine(" " + property.id + ":{0}", property.GetExportValue(true));
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh instance bound to newScenario and copies values by matching ids, through each
    /// property's export and import text. Every property is copied, editor-only toggles included,
    /// since this loop ignores isExport. Properties are copied in list order, so the new instance's
    /// nexus is filled before the population fields that read it during import.
    /// </summary>
    public ScenarioData Clone(CustomScenario newScenario)
    {
        ScenarioData scenarioData = new ScenarioData();
        scenarioData.Init(newScenario);
        for (int sectionCount = scenarioData.subSections.Count, i = 0; i < sectionCount; i++)
        {
            LabSubSection labSubSection = scenarioData.subSections[i];
            for (int propertyCount = labSubSection.properties.Count, j = 0; j < propertyCount; j++)
            {
                Property property = labSubSection.properties[j];
                Property sourceProperty = FindPropertyById(property.id);
                if (sourceProperty != null)
                {
                    try
                    {
                        // This passes false to GetExportValue, whereas Export and Import pass
                        // true.
                        property.ImportValue(sourceProperty.GetExportValue(false));
                    }
                    catch (Exception)
                    {
                        // A failed copy is logged with the property id, and the property is then
                        // imported from an empty string.
                        Debug.LogException(new Exception($"Error getting Export Value for property {sourceProperty.id}, setting to default"));
                        property.ImportValue(string.Empty);
                    }
                }
                else
                {
                    // A property with no match in the source is logged and keeps the default it
                    // got from Init.
                    Debug.Log($"Unable to locate property {property.id} when cloning");
                }
            }
        }
        return scenarioData;
    }
}
