/*
 * Holds a single string setting that import and export pass through unchanged; validation holds a
 * TMP_InputField.CharacterValidation value.
 */
using TMPro;

public class TextProperty : Property
{
    public string defaultValue = string.Empty;
    public int limit;
    public string placeholderTextId = string.Empty;
    public TMP_InputField.CharacterValidation validation;

    /// <summary>
    /// The protected setter lets LongTextProperty store its desanitised text.
    /// </summary>
    public string value { get; protected set; }

    public override void Init()
    {
        type = Type.Text;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        value = val;
    }

    public override void SetValue(string val)
    {
        value = val;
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
        TextProperty clone = new TextProperty
        {
            value = this.value,
            limit = this.limit
        };
        PopulateClone(clone);
        return clone;
    }

    public override void SetToDefault()
    {
        // Resets without OnUpdated, so the scenario is not marked dirty.
        value = defaultValue;
    }
}
