/*
 * Stores a DateTime that is saved as its tick count, with DateTime.MinValue standing for no date.
 * ImportValue and export are inverses: "-1" maps to MinValue and back, and every other value
 * round-trips through Ticks. GetValue gives the culture-formatted date string instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DateProperty : Property
{
    public DateTime value;
    public DateTime defaultValue;

    public DateProperty() { }

    public override void Init()
    {
        type = Type.DateTime;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        // Resetting first means that "-1" or unparseable text leaves MinValue rather than throwing
        // or keeping the old date.
        value = DateTime.MinValue;
        long ticks;
        if (val != "-1" && long.TryParse(val, out ticks))
        {
            value = new DateTime(ticks);
        }
    }

    public override void SetValue(string val)
    {
        ImportValue(val);
        OnUpdated();
    }

    public void SetValue(DateTime val)
    {
        value = val;
        OnUpdated();
    }

    public override string GetValue()
    {
        return value.ToString();
    }

    protected override string GenerateExportValue(bool isSave = true)
    {
        return value == DateTime.MinValue ? "-1" : value.Ticks.ToString();
    }

    public override global::Property Clone()
    {
        DateProperty p = new DateProperty { value = this.value };
        PopulateClone(p);
        return p;
    }

    public override void SetToDefault()
    {
        // Unlike SetValue, this resets the value without calling OnUpdated.
        value = defaultValue;
    }

    public void SetMonth(Game.Month month)
    {
        // Clamps the day to the target month's length, so day 31 moved into a 30-day month becomes
        // day 30 instead of making the DateTime constructor throw.
        int day = Math.Min(value.Day, DateTime.DaysInMonth(value.Year, (int)month));
        SetValue(new DateTime(value.Year, (int)month, day));
    }
}
