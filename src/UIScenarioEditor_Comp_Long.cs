/*
 * Edits a long property through a text field and writes back the parsed number when editing ends.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Long : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

	public TMP_InputField textIpt;

	public TextMeshProUGUI extraLbl;

	public LongProperty property;

	private void Awake()
	{
		textIpt.onEndEdit.AddListener(OnEndEdit);
	}

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((LongProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		titleLbl.text = CLocalisationManager.GetText(property.textId);
		textIpt.text = property.value.ToString();
	}

	private void OnEndEdit(string text)
	{
		long val = property.value;
		// Any text that fails to parse, including empty text, becomes long.MaxValue. No default
		// value or bounds are applied here.
		if (!long.TryParse(text, out val))
		{
			val = long.MaxValue;
		}
		property.SetValue(val);
		Refresh();
	}
}
