/*
 * One row of a numeric expression, holding an operator, optional open and close brackets and a
 * variable term, plus buttons to move or delete the row. The owning ExpressionEditorSubpanel,
 * stored in Panel, sets FirstRow, LastRow and Advanced and calls Refresh, so the controls grey out
 * or hide to match the row's position. Clicks on the operator, bracket and variable controls open
 * selection windows. Moves, deletes, bracket changes and variable changes are passed back to
 * Panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpressionEditorRow : MonoBehaviour
{

    public enum SubexpressionType
    {
        Variable,
        Literal,
        RandomInt,
        RandomFloat
    }

    #region Serialised Fields

    [Header("Terms")]
    [SerializeField] protected Transform table = null;
    [SerializeField] public OperatorDropdown operator_ = null;
    [SerializeField] public BracketDropdown openBracket = null;
    [SerializeField] public VariableHandle variable = null;
    [SerializeField] public BracketDropdown closeBracket = null;

    [Header("Buttons")]
    [SerializeField] public GreyOutButton deleteButton = null;
    [SerializeField] public GreyOutButton moveUpButton = null;
    [SerializeField] public GreyOutButton moveDownButton = null;

    #endregion

    #region Properties

    /// <summary>
    /// The owning sub-panel. It must be set before the move, delete, bracket or variable handlers
    /// run, because each of them calls into it.
    /// </summary>
    public ExpressionEditorSubpanel Panel { get; set; }
    public bool FirstRow { get; set; }
    public bool LastRow { get; set; }
    public bool Advanced { get; set; }

    #endregion

    #region Methods

    // Refresh the states so that the rows can match up with eachother
    public void Refresh()
    {
        // The first row has no leading operator and cannot move up. Delete is greyed out only when
        // the row is both first and last, so a lone row cannot be deleted from here.
        operator_.    Valid   = !FirstRow;
        moveUpButton. Valid   = !FirstRow;
        moveDownButton.Valid  = !LastRow;
        deleteButton. Valid   = !FirstRow || !LastRow;

        // Advanced controls whether these controls are shown (Active), which is separate from the
        // greyed-out state (Valid) set above.
        moveUpButton.    Active = Advanced;
        moveDownButton.  Active = Advanced;
        openBracket.     Active = Advanced;
        closeBracket.    Active = Advanced;
    }

    public void Start()
    {
        // Hooks OnVariableUpdate onto the handle's onVariableSelected list, which
        // VariableHandle.OnApply executes.
        EventDelegate.Set(variable.onVariableSelected, OnVariableUpdate);
    }

    public void OnVariableUpdate()
    {
        Debug.Log("VARAIBLE UPDATED");
        // Lets the panel re-check the whole expression each time this row's term changes.
        Panel.CheckExpressionSyntaxTree();

        if (variable.Mode == VariableHandle.VariableMode.Variable)
        {
            Debug.Log("OPEN VARIABLE WINDOW!!!!");
        }



    }

    #endregion

    #region Events

    public void ClickChangeOpenBracket()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Expression_BracketSelection_Window>
            (new UIScenarioEditor_Comp_Event_Expression_BracketSelection_WindowParams { bracketSelection = openBracket });
    }

    public void ClickChangeClosedBracket()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Expression_BracketSelection_Window>
            (new UIScenarioEditor_Comp_Event_Expression_BracketSelection_WindowParams { bracketSelection = closeBracket });
    }

    public void ClickChangeOperator()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Expression_OperatorSelection_Window>
            (new UIScenarioEditor_Comp_Event_Expression_OperatorSelection_WindowParams { operatorSelection = operator_ });
    }

    public void ClickChangeVariable()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Comp_Event_Expression_Numeric_Window>
            (new UIScenarioEditor_Comp_Event_Expression_Numeric_WindowParams { variableHandle = variable });
    }

    /// <summary>
    /// A row keeps brackets on one side only. A positive count on one side clears the other side
    /// and reports that clearance to Panel as a negative change before the requested change is
    /// reported. For example, with two close brackets and the open count raised to 1, Panel first
    /// gets closeBracket with -2, then openBracket with the original change.
    /// </summary>
    public void ChangedBracket(BracketDropdown bracket, int change)
    {
        // is it an open bracket and we're increasing our count?
        if (bracket == openBracket && bracket.Count>0)
        {
            // decrease the close count
            int change2 = closeBracket.Count;
            closeBracket.Count = 0;
            Panel.ChangedBracket(this, closeBracket, -change2);

        }
        else if (bracket == closeBracket && bracket.Count>0)
        {
            // decrease the open count
            int change2 = openBracket.Count;
            openBracket.Count = 0;
            Panel.ChangedBracket(this, openBracket, -change2);
        }

        Panel.ChangedBracket(this, bracket, change);
    }

    public void ClickedMoveRowUp()
    {
        Panel.MoveRowUp(this);
    }

    public void ClickedMoveRowDown()
    {
        Panel.MoveRowDown(this);
    }

    public void ClickedDeleteRow()
    {
        Panel.DeleteRow(this);
    }

    #endregion
}
