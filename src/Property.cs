/*
 * Base for editable scenario values: subclasses supply parsing, display and export text, while
 * this class handles export overrides, change and enable events, and cloning of shared fields. In
 * these subclasses ImportValue writes the value silently and SetValue ends in OnUpdated, which
 * marks the open scenario dirty and raises onChanged.
 */
using System.Collections.Generic;

public abstract class Property
{
    public delegate string CustomImportFunc(string value);
    public delegate string CustomExportFunc();

    public CustomScenario scenario;
    public Type type;
    public string id;

    public bool isShow = true;
    public bool isExport = true;
    public List<Requirement> showRequirements = new List<Requirement>();
    public List<Requirement> exportRequirements = new List<Requirement>();

    public CustomImportFunc customImport;
    public CustomExportFunc customExport;

    public string textId = string.Empty;
    public string helpId = string.Empty;

    /// <summary>
    /// onChanged is raised from OnUpdated and onEnableChanged from SetEnabled.
    /// </summary>
    public event System.Action<Property> onChanged;
    public event System.Action<Property> onEnableChanged;
    public bool isEnabled { get; private set; }

    #region Abstract

    public abstract void Init();
    public abstract void ImportValue(string val);
    public abstract void SetValue(string val);
    public abstract string GetValue();
    protected abstract string GenerateExportValue(bool isSave = true);
    public abstract Property Clone();

    #endregion

    public virtual void SetToDefault()
    {
    }

    public virtual void SetEnabled(bool isEnabled)
    {
        this.isEnabled = isEnabled;

        if (onEnableChanged != null)
            onEnableChanged(this);
    }

    public string GetExportValue(bool isSave = true)
    {
        if (customExport != null)
        {
            // A set customExport replaces GenerateExportValue entirely.
            return customExport();
        }

        return GenerateExportValue(isSave);
    }

    protected void PopulateClone(Property clone)
    {
        // Copies only these shared fields; each subclass Clone sets its own value fields before
        // calling this.
        clone.type = type;
        clone.id = id;
        clone.isShow = isShow;
        clone.customExport = customExport;
    }

    protected void OnUpdated()
    {
        // ScenarioCreator.instance must exist here, while currentScenario may be null.
        if (ScenarioCreator.instance.currentScenario != null)
        {
            ScenarioCreator.instance.currentScenario.SetDirty();
        }

        if (onChanged != null)
            onChanged(this);
    }

    public virtual void OnDisable()
    {
    }

    public override string ToString()
    {
        // Uses GetExportValue with isSave true, so for an IconProperty building this string can
        // write image files.
        return "[" + GetType() + "] " + id + ":" + GetExportValue();
    }

    public enum Type
    {
        Text,
        Integer,
        Float,
        Icon,
        Toggle,
        Selection,
        DateTime,
        DiseaseList,
        DifficultyList,
        Label,
        BorderStatus,
        AllowedStatus,
        IgnoredStatus,
        NewsPriority,
        HexType,
        Double,
        Long,
        SeaRoute,
        AirRoute,
        TechIcon,
        LongText,
        MainLanguage,
        LanguageEntry,
        DefaultLanguage,
        ActiveAbilityHeader,
        TechList,
        LanguageTagList,
        ActiveAbilityList,
    }
}
