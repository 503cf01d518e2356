/*
 * One row of an or-group that shows a single expression through its ExpressionHandle. Its tree
 * reads and writes straight through to that handle, and its static conversions pass to
 * ExpressionHandle unchanged.
 */
using UnityEngine;

public class ExpressionBlock : Block {
	[SerializeField] protected ExpressionHandle condition;

	//-----------------------------------------------------------------------------------------
	//
	//		Encapsulation
	//
	//-----------------------------------------------------------------------------------------

	/// Get/Set state from SyntaxTree
	public override EventNode SyntaxTree {
		get { return condition.SyntaxTree; }
		set { condition.SyntaxTree = value; }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static ParameterCondition XMLFromTree (EventNode expression) {
		return ExpressionHandle.XMLFromTree (expression);
	}

	public static EventNode TreeFromXML (ParameterCondition condition) {
		return ExpressionHandle.TreeFromXML (condition);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Initialisation
	//
	//-----------------------------------------------------------------------------------------

	public override void Initialise () {
		base.Initialise ();
		// The block's Panel is copied to the handle before the handle's own Initialise runs, so
		// the handle already has its panel while it initialises.
		condition.Panel = Panel;
		condition.Initialise ();
	}
}
