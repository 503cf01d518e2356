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
		// Prints with many decimals and then strips trailing zeros and the dot, so 2.5 shows as
		// "2.5" and 3 shows as "3" with no exponent form.
		textIpt.text = string.Format("{0:f99}", property.value).TrimEnd('0').TrimEnd('.');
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
