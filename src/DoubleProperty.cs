/*
 * Holds a double-valued setting read from and written to scenario text; when isSwitchNegative is
 * set, the stored value is the negation of the number in the file.
 */
using System;

public class DoubleProperty : Property
{
    public double value;
    public double defaultValue;
    public double minimum;
    public double maximum;
    public bool isSwitchNegative;

    public override void Init()
    {
        type = Type.Integer;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // On a failed parse double.TryParse leaves value at 0 before the error is logged.
        if (double.TryParse(val, out value))
        {
            if (isSwitchNegative)
            {
                // Export negates again, so "5" imports as -5 and GenerateExportValue writes "5"
                // back.
                value = -value;
            }
            maximum = double.MaxValue;
        }
        else
        {
            UnityEngine.Debug.LogError("parsing failed for integer[" + id + "]:" + val);
        }
    }

    public override void SetValue(string val)
    {
        // double.Parse throws FormatException on text that is not a number, unlike ImportValue.
        SetValue(double.Parse(val));
    }

    public void SetValue(double val)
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
        DoubleProperty clone = new DoubleProperty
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
}
