/*
 * Edits a date property through separate day, month and year fields, whose listeners are
 * registered once in Awake. Each edit parses its field and builds a new date from it and the two
 * current parts. Refresh then rewrites all three fields from the stored value. Day and year edits
 * that form no valid date are dropped, while month edits are clamped and go through SetMonth.
 */
using System;
using TMPro;

public class UIScenarioEditor_Comp_Date : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;
    public TMP_InputField dayIpt;
    public TMP_InputField monthIpt;
    public TMP_InputField yearIpt;
        
    private DateProperty property;

	private void Awake()
	{
        dayIpt.onEndEdit.AddListener(OnEndEditDay);
        monthIpt.onEndEdit.AddListener(OnEndEditMonth);
        yearIpt.onEndEdit.AddListener(OnEndEditYear);
	}
	
	public override void Init(Property property)
    {
        this.property = (DateProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		mainLbl.text = CLocalisationManager.GetText(property.textId);
        dayIpt.text = property.value.Day.ToString();
        monthIpt.text = property.value.Month.ToString();
        yearIpt.text = property.value.Year.ToString();
    }

    private void OnEndEditDay(string text)
    {
        text = text.Trim();
        int day = 0;
        // Unparsable text leaves day 0, so the DateTime constructor throws, the exception is
        // swallowed and Refresh puts the old day back. A day past the month's end, such as 31 in
        // April, is dropped the same way.
        int.TryParse(text, out day);
        try
        {
            property.SetValue(new DateTime(property.value.Year, property.value.Month, day));
        }
        catch (Exception)
        {
        }
        Refresh();
    }

    private void OnEndEditMonth(string text)
    {
        text = text.Trim();
        int month = 0;
        int.TryParse(text, out month);
        // The month is clamped to 1..12, and SetMonth clamps the day to its length, e.g. 31 moved to
        // month 2 gives 28 or 29.
        if (month < 1)
        {
            month = 1;
        }
        if (month > 12)
        {
            month = 12;
        }
        property.SetMonth((Game.Month)month);
        Refresh();
    }

    /// <summary>
    /// Offers the month through a small selection window on the same property, as an alternative to
    /// typing it.
    /// </summary>
    public void ClickMonth()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_SmallSelection_Window>(new UIScenarioEditor_Comp_SmallSelection_WindowParams()
        {
            property = property,
            closeFunc = Refresh,
        });
    }

    private void OnEndEditYear(string text)
    {
        text = text.Trim();
        int year = 0;
        // Year 0 from unparsable text, or a year outside 1 to 9999, makes DateTime throw and the
        // old year is restored. 29 February moved to a non-leap year fails the same way.
        int.TryParse(text, out year);
        try
        {
            property.SetValue(new DateTime(year, property.value.Month, property.value.Day));
        }
        catch (Exception)
        {
        }
        Refresh();
    }
}
