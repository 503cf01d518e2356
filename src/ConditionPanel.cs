using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConditionPanel : BlockPanel {

	/// Returns true if any of the container's child blocks is an OrBlock
	public bool ElsesValid {
		// Throws if the container is not an OrBlockContainer.
		get { return (container as OrBlockContainer).ElsesValid; }
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Serialisation
	//
	//-----------------------------------------------------------------------------------------

	public static DiseaseCondition XMLFromTreeGlobal (EventNode tree) {
		DiseaseCondition globalCondition = new DiseaseCondition {
			parameterConditions = XMLFromTree(tree).ToArray()
		};
		// An empty condition list is saved as null rather than as an empty array.
		if (globalCondition.parameterConditions.Length == 0) return null;
		return globalCondition;
	}

	public static LocalCondition XMLFromTreeLocal (EventNode tree) {
		LocalCondition localCondition = new LocalCondition {
			parameterConditions = XMLFromTree (tree).ToArray ()
		};
		if (localCondition.parameterConditions.Length == 0) return null;
		return localCondition;
	}

	/// Serialise ui to a list of ParameterConditions to write into a local condition
	public static List<ParameterCondition> XMLFromTree (EventNode tree) {
		return OrBlockContainer.XMLFromTree (tree);
	}

	public static EventNode TreeFromXMLGlobal (DiseaseCondition diseaseCondition) {
		// A null saved condition reads back as an empty "and" tree, matching the null written for
		// an empty list.
		if (diseaseCondition == null) return OrBlockContainer.TreeFromXML (new List<ParameterCondition> ());
		return OrBlockContainer.TreeFromXML (diseaseCondition.parameterConditions);
	}

	public static EventNode TreeFromXMLLocal (LocalCondition localCondition) {
		if (localCondition == null) return OrBlockContainer.TreeFromXML (new List<ParameterCondition> ());
		return OrBlockContainer.TreeFromXML (localCondition.parameterConditions);
	}

	//-----------------------------------------------------------------------------------------
	//
	//		Internal Editing
	//
	//-----------------------------------------------------------------------------------------

	/// Add a new OrBlock containing a single expression block
	public void ClickedAddAnd () {
		// Each new OrBlock starts with one expression block so the new row is never empty.
		OrBlock newFirstChild = container.InstantiateBlock<OrBlock> ();
		if (newFirstChild != null) newFirstChild.Expressions.InstantiateBlock<ExpressionBlock> ();
	}

	public void ClickedAddOr () {
		OrBlock block = Block.GetCurrentWindow().GetSelectedBlock() as OrBlock;
		// If no selected block, or the selected block is not a block in this panel, choose the last block or null
		if (block == null || block.Panel != this) {
			block = container.Last as OrBlock;
		}
		if (block != null) block.Expressions.InstantiateBlock<ExpressionBlock> ();
	}
}
