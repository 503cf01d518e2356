using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Block Handle : a script that defines a <see cref="Block"/>'s region in 
/// ScenarioEditorEditEvent window.  It folds the block into the same gameobject,
/// allowing the block UI to be designed in an isolated prefab.
/// </summary>
public class BlockHandle : SyntaxHandle
{
    /// <summary>
    /// The wrapped block supplies the handle's label.
    /// </summary>
    [Header("BlockHandle UI Elements")]
    [SerializeField]
    protected Block block;

    public override string Label
    {
        get
        {
            return block.Label;
        }
    }
}

/// <summary>
/// Windows that take block selections implement this; Block forwards its clicks here along with the
/// handle that was clicked.
/// </summary>
public interface IBlockSelector {
	void BlockSelected(Block block);
	void BlockSelected(Block block, ConditionHandle conditionHandle);
	void BlockSelected(Block block, ExpressionHandle expressionHandle);
	void BlockSelected(Block block, EffectHandle effectHandle);
	Block GetSelectedBlock();
	void ResetSelectedBlock();
}
