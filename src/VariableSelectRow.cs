/*
 * A selectable row for one EventVariable in the variable menu, shown only when its scope, type and
 * active flags are all true. The owning category sets those flags and then calls SetVisibility.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VariableSelectRow : MonoBehaviour
{

    [SerializeField] protected UGUIAutoTranslate label = null;
    [SerializeField] protected UIScenarioEditor_Comp_Event_Toggle toggle = null;


    public static VariableSelectRow current;

    private bool _isScope = false;
    private bool _isType = false;
    private bool _isActive = false;

    public EventVariable variable;


    public bool IsScope
    {
        get { return _isScope; }
        set { _isScope = value; }
    }

    public bool IsType
    {
        get { return _isType; }
        set { _isType = value; }
    }

    public bool IsActive
    {
        get { return _isActive; }
        set { _isActive = value; }
    }

    public bool GetVisibility()
    {
        return _isScope && _isType && _isActive;
    }

    public void SetVisibility()
    {

        gameObject.SetActive(_isScope && _isType && _isActive);
    }

    /// <summary>
    /// Case-insensitive substring test against the translated label text.
    /// </summary>
    public bool Match(string str)
    {
        return label.CurrentText.ToLower().Contains(str.ToLower());
    }


    /// <summary>
    /// Names the GameObject after the variable's CamelCaseID and uses its variableString as the
    /// label key.
    /// </summary>
    public void Configure(EventVariable var)
    {
        variable = var;
        gameObject.name = "Row: " + var.CamelCaseID;

        label.SetInitialText(variable.variableString);
    }

    public void OnToggleChange()
    {
    }

    public void SetSelected(bool b)
    {
        toggle.SetState(b);
    }

}
