using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BracketDropdown : GreyOutButton {

	public enum Type {
		Open,
		Close
	}
	public Type type;

	/// The dropdown content
	public UIScenarioEditor_Comp_Event_Selection dropdown;

	[SerializeField] protected ExpressionEditorRow row;

	/// Properties
	private int _count;
	private int _limit;
	private bool _suppressSelectedCount;

	/// Flag to restrict the count to not fall below its initial value
	public bool IncreaseOnly {
		get;
		set;
	}

	/// Active bracket count
	public int Count {
		get {
			return _count;
		}
		set {
			// The count is capped at Limit, so writing a larger value stores Limit.
			_count = Mathf.Min (Limit, value);
			Refresh ();
		}
	}

	/// Maximum number of brackets that could be opened/closed
	public int Limit {
		get {
			return _limit;
		}
		set {
			_limit = value;
			Valid = Limit > 0;
			// Lowering the limit also lowers the count; for example limit 1 with count 3 leaves
			// count 1.
			Count = Mathf.Min (_limit, _count);
		}
	}

	// Update options
	public void Refresh () {
		char bracket = type == Type.Open ? '(' : ')';
		dropdown.items.Clear ();
		// In increase-only mode the list starts at the current count, so a smaller count can't be
		// chosen.
		int first = (IncreaseOnly ? Count : 0);
		for (int i = first; i <= Limit; i++) {
			dropdown.items.Add (new string (bracket, i));
		}

		// Assign selected value and prevent callbacks 
		_suppressSelectedCount = true;
		dropdown.value = dropdown.items [_count - first];
		_suppressSelectedCount = false;
	}

	public string Summary () {
		return dropdown.value;
	}

	public void SelectedCount () {
		if (_suppressSelectedCount) return;
		int newCount = dropdown.value.Length;
		// For example going from "(" to "(((" reports a change of +2 to the row.
		int change = newCount - _count;

		_count = newCount;
		row.ChangedBracket (this, change);
	}
}
