/*
 * A selectable handle for a condition block. It joins a toggle group and forwards toggle changes
 * to its block as a selection. Its syntax tree is the base handle's tree relabelled "condition".
 * Initialise picks the group, hooks the listener, runs the base set-up, and only then loads the
 * blank condition tree.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConditionHandle : BlockHandle
{

    [Header("ConditionHandle UI Elements")]
    [SerializeField]
    public Toggle handle;

    private HandleEditorOverlay conditionOverlay;

    public override EventNode SyntaxTree
    {
        get
        {
            EventNode tree = base.SyntaxTree;
            tree.Label = "condition";
            return tree;
        }
        set
        {
            base.SyntaxTree = value;
        }
    }

    public override void Initialise()
    {
        // The outcome condition window's group is used when that window exists; otherwise the
        // group comes from the event core window.
        if (UIScenarioEditor_Event_Outcome_Condition_Window.instance != null)
        {
            handle.group = UIScenarioEditor_Event_Outcome_Condition_Window.instance.toggleGroup;
        }
        else
        {
            handle.group = UIScenarioEditor_EventCore_Window.instance.toggleGroup;
        }
        
        handle.onValueChanged.AddListener(OnToggleChanged);
        base.Initialise();
        SyntaxTree = ConditionEditorOverlay.BlankTree;
    }
    
    private void OnToggleChanged(bool isOn)
    {
        block.ClickedSelected(isOn, this);
    }

    public void ClickedEdit()
    {
        // The scope always comes from the event core window, whichever window supplied the toggle
        // group.
        OpenEditor(EditorOverlayType.Condition, UIScenarioEditor_EventCore_Window.instance.Scope);
    }
}
