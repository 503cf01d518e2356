/*
 * Groups the variable select rows of one category under a toggle and decides which rows, and
 * whether the group itself, are shown. UpdateContents copies the toggle state onto every row. It
 * marks a row's type as matching when the row has no disease type, or when its disease type is
 * among the current scenario's disease types, and counts rows that match both type and scope. The
 * category object is hidden when no row matches.
 */
using static Disease;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VariableSelectCategory : MonoBehaviour
{
    public string category;
    // Serialised fields
    [SerializeField] protected UGUIAutoTranslate labelTranslate = null;
    [SerializeField] protected UIScenarioEditor_Comp_Event_Toggle toggle = null;


    protected List<VariableSelectRow> contents = new List<VariableSelectRow>();

    #region Search

    public void AddRow(VariableSelectRow row)
    {
        contents.Add(row);
    }

    public void UpdateVisibility(bool clearToggle = false)
    {
        // IsVisible is first set from whether any row is active; UpdateContents then overrides it
        // using the match count.
        IsVisible = contents.Find(a => a.IsActive);
        if(clearToggle)
            toggle.SetState(false);
        UpdateContents();
    }
    private void UpdateContents()
    {
        //probably slow but just do it

        HashSet<EDiseaseType> activeDiseasesHashed = new HashSet<EDiseaseType>(ScenarioCreator.instance.currentScenario.scenarioData.diseaseType.values);


        int matchingRows = 0;
        for (int i = 0; i < contents.Count; i ++)
        {
            contents[i].IsActive = toggle.isOn;
            if (!String.IsNullOrEmpty(contents[i].variable.diseaseType))
            {
                try
                {
                    // A disease type string that fails to parse is swallowed by the catch, leaving
                    // the row's IsType at its previous value.
                    EDiseaseType type = (EDiseaseType)Enum.Parse(typeof(EDiseaseType), contents[i].variable.diseaseType);
                    contents[i].IsType = activeDiseasesHashed.Contains(type);
                }
                catch { };
            }
            else
            {
                contents[i].IsType = true;
            }
            if (contents[i].IsType && contents[i].IsScope)
                matchingRows++;
            contents[i].SetVisibility();
        }
        // The count uses only type and scope, so a group can stay shown with its toggle off and
        // all of its rows hidden.
        gameObject.SetActive(matchingRows > 0);
    }

    #endregion

    #region Properties

    public void Configure(string cat)
    {
        category = cat;
        gameObject.name = "Category: " + cat;
        // Spaces in the category become underscores to form the localisation key; for example,
        // "Public Health" gives UI_Event_Variable_Category_Public_Health.
        labelTranslate.SetInitialText("UI_Event_Variable_Category_" + cat.Replace(" ", "_"));
    }

    public bool IsVisible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    #endregion SetActive

}
