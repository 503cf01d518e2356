/*
 * Edits an integer property through a text field and writes back the result when editing ends.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_Integer : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI titleLbl;

	public TMP_InputField textIpt;

	public TextMeshProUGUI extraLbl;

	public IntegerProperty property;

	private void Awake()
	{
		textIpt.onEndEdit.AddListener(OnEndEdit);
	}

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((IntegerProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		titleLbl.text = CLocalisationManager.GetText(property.textId);
		textIpt.text = property.value.ToString();
	}

	/// <summary>
	/// Builds the new value in a fixed order: parse, bounds check, custom bounds, then custom
	/// validation. If validation rejects the result, the value from before the edit is kept. Empty
	/// text becomes the default value, and non-numeric text becomes int.MaxValue before the bounds
	/// step. For example, with bounds 0 to 10, "abc" yields int.MaxValue, which CheckBounds then
	/// processes.
	/// </summary>
	private void OnEndEdit(string text)
	{
		int previous;
		int value = previous = property.value;
        if (!int.TryParse(text, out value))
        {
			if (text.Length == 0)
			{
				value = property.defaultValue;
			}
			else
			{
				value = int.MaxValue;
			}
		}
		if (property.doesCheckBounds)
		{
			value = property.CheckBounds(value);
		}
		if (property.customValidateBounds != null)
		{
			value = property.customValidateBounds(property, value);
		}
		if (property.customValidate != null && !property.customValidate(property, value))
		{
			value = previous;
		}
		// Refresh rewrites the field from the stored value, so the field shows what was actually
		// kept.
		property.SetValue(value);
		Refresh();
	}
}
