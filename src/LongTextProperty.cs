/*
 * Multi-line text kept desanitised in memory and passed through CUtils.SanitiseString only when
 * exported.
 */
using System;

public class LongTextProperty : TextProperty
{
    public override void Init()
    {
        type = Type.LongText;
        value = defaultValue;
    }

    public override void ImportValue(string val)
    {
        value = CUtils.DesanitiseString(val);
    }

    protected override string GenerateExportValue(bool isSave)
    {
        return CUtils.SanitiseString(value);
    }
}
