/*
 * Shows a selected value as a label and opens an expression selection window over its own values
 * list. Under Default the label is the localised value itself; under Country it is the localised
 * title of the country with that id. Names and values are built as parallel lists, either from an
 * enum with a name prefix or one element at a time. Update redraws the label every frame from
 * currentValue.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class UIScenarioEditor_Comp_Event_Selection : MonoBehaviour
{
	public enum Type
	{
		Default,
		Country,
	}

	public bool IncreaseOnly { get; set; }

	public TextMeshProUGUI selectionLbl;
	public UnityEngine.UI.Button changeBtn;

	private ExpressionEditorRow row;

	[HideInInspector]
	public string currentValue;

	[HideInInspector]
	public Type currentType;

	#region String Changing

	[HideInInspector]
	public string value;

	[HideInInspector]
	public List<string> items = new List<string>();

	/// <summary>
	/// Setting Count clamps it to Limit and redraws, e.g. Limit 3 with Count set to 5 stores 3.
	/// </summary>
	public int Count
	{
		get
		{
			return _count;
		}
		set
		{
			_count = Mathf.Min( Limit, value );
			Refresh();
		}
	}

	/// <summary>
	/// Setting Limit re-clamps the count through the Count setter, e.g. lowering Limit to 2 with a
	/// count of 4 leaves 2.
	/// </summary>
	public int Limit
	{
		get
		{
			return _limit;
		}
		set
		{
			_limit = value;
			Count = Mathf.Min( _limit, _count );
		}
	}


	private int _count;
	private int _limit;

	private List<string> names = new List<string>();
	private List<string> values = new List<string>();
	#endregion

	/// <summary>
	/// Clears both names and values.
	/// </summary>
	public void Clear()
	{
		names.Clear();
		values.Clear();
	}

	/// <summary>
	/// Replaces both lists. Names get the prefix and values keep the bare enum names, so names[i]
	/// and values[i] stay paired; prefix "X_" with member "A" gives name "X_A" and value "A".
	/// </summary>
	public void CreateNameListFromEnum( System.Type enumType, string enumPrefix )
	{
		string[] nameArray = System.Enum.GetNames( enumType );

		names.Clear();
		values.Clear();

		for( int i = 0; i < nameArray.Length; i++ )
		{
			names.Add( enumPrefix + nameArray[i] );
			values.Add( nameArray[i].ToString() );
		}
	}

	/// <summary>
	/// Without a value the name doubles as its value, keeping both lists the same length.
	/// </summary>
	public void AddElement( string name, bool active = true, string value = null, bool sortByData = true, bool sortByValue = true )
	{
		names.Add( name );
		values.Add( value != null ? value : name );
	}

	/// <summary>
	/// Stores the value only; the label catches up on the next Refresh, which Update runs each
	/// frame.
	/// </summary>
	public void SetByValue( string val )
	{
		currentValue = val;
	}

	public void Refresh()
	{
		switch( currentType )
		{
			case Type.Country:
				string cId = string.Empty;
				// Looks the id up in the scenario's own country list when there is one, else
				// through WorldLab.FindCountry.
				if (ScenarioCreator.instance.currentScenario.worldLab != null)
				{
					CountryData country = ScenarioCreator.instance.currentScenario.worldLab.FindCountryById(currentValue);
					if (country != null)
					{
						cId = country.title.value;
					}
				}
				else
				{
					CountryData country = WorldLab.FindCountry(currentValue);
					if (country != null)
					{
						cId = country.title.value;
					}
				}

				if (cId != null)
				{
					selectionLbl.text = CLocalisationManager.GetText(cId, true);
				}
			break;	
			case Type.Default:
				selectionLbl.text = CLocalisationManager.GetText( currentValue, true );
			break;
		}
	}

	/// <summary>
	/// Redraws every frame, so direct writes to currentValue or currentType show without an
	/// explicit call.
	/// </summary>
	private void Update()
	{
		Refresh();
	}

	public void ClickChange()
	{
		// Passes this component and its values list itself, not a copy, and Refresh runs when the
		// window closes.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Expression_Selection_Window>(new UIScenarioEditor_Comp_Event_Expression_Selection_WindowParams()
		{
			comp = this,
			values = values,
			closeFunc = Refresh,
		});
	}
}
