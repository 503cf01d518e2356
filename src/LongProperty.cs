/*
 * Holds a long setting that imports integer or decimal text and flips its sign on import and
 * export when isSwitchNegative is set.
 */
using System;

public class LongProperty : Property
{
    public long value;
    public long defaultValue;
    public long minimum;
    public long maximum;
    public bool isSwitchNegative;

    public override void Init()
    {
        type = Type.Long;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        if (!long.TryParse(val, out value))
        {
            double converted;
            // Falls back to double and truncates toward zero, e.g. "2.9" gives 2 and "1e3" gives
            // 1000; if both parses fail, value is 0.
            if (double.TryParse(val, out converted))
            {
                value = (long)converted;
            }
            else
            {
                UnityEngine.Debug.LogError("parsing failed for long[" + id + "]:" + val);
            }
        }

        // The sign flip runs even after a failed parse, where negating 0 still gives 0.
        if (isSwitchNegative)
        {
            value = -value;
        }

        // maximum is raised to long.MaxValue on every import, whatever the outcome.
        maximum = long.MaxValue;
    }

    public override void SetValue(string val)
    {
        SetValue(long.Parse(val));
    }

    public void SetValue(long val)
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
        LongProperty clone = new LongProperty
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
