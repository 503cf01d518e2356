/*
 * Scopes passed when opening editors; scope stores one per component.
 */
using UnityEngine;

public class ExpressionMenu : MonoBehaviour {
	public enum Scope {
		Local,
		Global,
		Outcome,
		Expression,
		Condition
	}

	public Scope scope;
}
