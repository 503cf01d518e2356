/*
 * Edits a literal as text. The tree is a "literal" node whose Data is the input field's text, and
 * the static pair converts that node to and from a ParameterCondition.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class LiteralInput : MonoBehaviour {
	[Header ("UI Elements")]
	[SerializeField] protected TMP_InputField input;

	private void OnEnable () {
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static ParameterCondition XMLFromTree (EventNode tree) {
		// The tree's Data becomes the value of the condition's single LiteralVal argument.
		ParameterCondition condition = new ParameterCondition ();
		LiteralVal valueArg = new LiteralVal ();
		condition.arguments = new BaseArgument [] { valueArg };
		valueArg.val = tree.Data;
		return condition;
	}

	public static EventNode TreeFromXML (ParameterCondition condition) {
		// The value is read from the condition's literal field.
		return new EventNode ("literal", condition.literal.val);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Data
	//
	//-----------------------------------------------------------------------------------------
	public static EventNode BlankTree {
		// Each read returns a new node holding the placeholder text "not set".
		get { return new EventNode ("literal", "not set"); }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Encapulation
	//
	//-----------------------------------------------------------------------------------------

	public EventNode SyntaxTree {
		// The getter builds a new node from the current text on every read, so edits to the
		// returned node do not reach the input field.
		get { return new EventNode ("literal", input.text); }
		set { input.text = value.Data; }
	}
}
