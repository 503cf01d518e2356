/*
 * Holds an int setting with optional sign flipping on import and export, an optional customImport
 * transform, and clamping through CheckBounds.
 */
using System;

public class IntegerProperty : Property
{
    public int value;
    public int defaultValue;
    public int minimum;
    public int maximum;
    public bool isSwitchNegative;
    public bool doesCheckBounds;

    public delegate int CustomValidateBoundsFunc(IntegerProperty prop, int val);
    public delegate bool CustomValidateFunc(IntegerProperty prop, int val);

    public CustomValidateFunc customValidate;
    public CustomValidateBoundsFunc customValidateBounds;

    public override void Init()
    {
        type = Type.Integer;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        if (customImport != null)
        {
            // With customImport the transformed text is parsed, and a failed parse silently leaves
            // 0; isSwitchNegative is not applied on this path.
            value = 0;
            int.TryParse(customImport(val), out value);
        }
        else if (int.TryParse(val, out value))
        {
            if (isSwitchNegative)
            {
                value = -value;
                // Unlike DoubleProperty, maximum is raised only when the sign is flipped.
                maximum = int.MaxValue;
            }
        }
        else
        {
            UnityEngine.Debug.LogError("parsing failed for integer[" + id + "]:" + val);
        }
    }

    public override void SetValue(string val)
    {
        SetValue(int.Parse(val));
    }

    public void SetValue(int val)
    {
        value = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return value.ToString();
    }

    protected override string GenerateExportValue(bool isSave)
    {
        return (isSwitchNegative ? -value : value).ToString();
    }

    public override Property Clone()
    {
        IntegerProperty clone = new IntegerProperty
        {
            value = this.value,
            minimum = this.minimum,
            maximum = this.maximum,
            defaultValue = this.defaultValue,
            isSwitchNegative = this.isSwitchNegative
        };
        PopulateClone(clone);
        return clone;
    }

    public void CheckBounds()
    {
        // Goes through SetValue, so the scenario is marked dirty even when the value was already
        // in range.
        SetValue(CheckBounds(value));
    }

    public int CheckBounds(int val)
    {
        // Minimum is checked first, so with minimum 0 and maximum 100, -5 becomes 0 and 150
        // becomes 100; if minimum exceeds maximum, the result is maximum.
        if (val < minimum)
            val = minimum;
        if (val > maximum)
            val = maximum;
        return val;
    }
}
