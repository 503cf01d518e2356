/*
 * Shows one of two containers by validity and activity: the enabled one when valid and active, the
 * disabled one when invalid and active, and neither when inactive.
 */
using UnityEngine;

public class GreyOutButton : GreyOutElement {
	[Header ("UI Elements")]
	[Tooltip ("This container is active when the element is active.")] [SerializeField] protected GameObject enabledContainer;
	[Tooltip ("This container is active when the element is inactive.")] [SerializeField] protected GameObject disabledContainer;

	/// Properties
	private bool _valid;
	public override bool Valid {
		get {
			return _valid;
		}
		set {
			_valid = value;
			if (enabledContainer) enabledContainer.SetActive (value && Active);
			if (disabledContainer) disabledContainer.SetActive (!value && Active);
		}
	}
	private bool _active = true;
	public override bool Active {
		get {
			return _active;
		}
		set {
			_active = value;
			// Assigning Valid to itself reruns its setter, so both containers follow the new
			// Active value.
			Valid = Valid;
		}
	}
}

public abstract class GreyOutElement: MonoBehaviour {
	public abstract bool Valid {
		get;
		set;
	}
	public abstract bool Active {
		get;
		set;
	}
}
