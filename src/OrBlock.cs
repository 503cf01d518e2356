/*
 * One "and" row of a condition, holding a container of expressions that are joined by "or". Its
 * tree and its XML conversions pass straight through to that container, and
 * ExpressionBlockContainer does the or-combining.
 */
using UnityEngine;

public class OrBlock : Block {
	[Header ("UI Elements")]
	[SerializeField] protected BlockContainer subconditions;

	public BlockContainer Expressions {
		get { return subconditions; }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static ParameterCondition XMLFromTree (EventNode child) {
		return ExpressionBlockContainer.XMLFromTree (child);
	}

	public static EventNode TreeFromXML (ParameterCondition condition) {
		return ExpressionBlockContainer.TreeFromXML (condition);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	/// Get/Set state from SyntaxTree
	public override EventNode SyntaxTree {
		get { return subconditions.SyntaxTree; }
		set { subconditions.SyntaxTree = value; }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public override void Initialise () {
		base.Initialise ();
		// Panel and Parent are set on the subcontainer before its Initialise runs, so both are in
		// place during that call.
		subconditions.Panel = Panel;
		subconditions.Parent = this;
		subconditions.Initialise ();
	}
}
