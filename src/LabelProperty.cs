/*
 * Holds display-only text: Init turns export off, ImportValue sets the text silently, and SetValue
 * also marks the scenario dirty and raises onChanged.
 */
using System;

public class LabelProperty : Property
{
    public string value { get; private set; }

    public override void Init()
    {
        type = Type.Label;
        value = string.Empty;
        // GovActionsLabCore.Export skips properties whose isExport is false.
        isExport = false;
    }

    public override void ImportValue(string val)
    {
        this.value = val;
    }

    public override void SetValue(string val)
    {
        this.value = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return value;
    }

    protected override string GenerateExportValue(bool isSave)
    {
        return value;
    }

    public override Property Clone()
    {
        LabelProperty clone = new LabelProperty
        {
            value = this.value,
        };
        PopulateClone(clone);
        return clone;
    }
}
