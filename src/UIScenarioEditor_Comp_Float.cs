using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor widget for a float setting, edited as text and written back to the property when editing
/// ends.
/// </summary>
public class UIScenarioEditor_Comp_Float : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

	public TMP_InputField textIpt;

	public TextMeshProUGUI extraLbl;

	public FloatProperty property;

	private void Awake()
	{
		textIpt.onEndEdit.AddListener(OnEndEdit);
	}

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((FloatProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		titleLbl.text = CLocalisationManager.GetText(property.textId);
		// Prints the float's own digits with no trailing zeros and no exponent form, so 0.45 shows
		// as "0.45", 2.5 as "2.5" and 3 as "3".
		textIpt.text = property.value.ToString("0." + new string('#', 99));
	}

	private void OnEndEdit(string text)
	{
		float val = property.value;
		// An empty field falls back to the default value, and any other text that fails to parse
		// is stored as float.MaxValue.
		if (!float.TryParse(text, out val))
		{
			if (text.Length == 0)
			{
				val = property.defaultValue;
			}
			else
			{
				val = float.MaxValue;
			}
		}
		property.SetValue(val);
		Refresh();
	}
}
