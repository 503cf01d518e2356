/*
 * Edits a double property through one text field. At the end of an edit the text is stored when it
 * parses, and Refresh rewrites the field from the stored value either way.
 */
using TMPro;

public class UIScenarioEditor_Comp_Double : UIScenarioEditor_CompCore
{
    public TextMeshProUGUI titleLbl;
    public TMP_InputField textIpt;
    public TextMeshProUGUI extraLbl;
    public DoubleProperty property;

	private void Awake()
	{
		textIpt.onEndEdit.AddListener(OnEndEdit);
	}

	public override void Init(Property property)
    {
        this.property = (DoubleProperty)property;
        base.Init(property);
    }

    public override void Refresh()
    {
		titleLbl.text = CLocalisationManager.GetText( property.textId );
        textIpt.text = property.value.ToString();
    }

    private void OnEndEdit(string text)
    {
		// Text that does not parse keeps the old value.
		double d;
		// Parsing follows the current culture, as does the value's ToString in Refresh.
		if (double.TryParse(text, out d))
			property.SetValue(d);

        Refresh();
    }
}
