/*
 * Promotional window whose Get It Now button opens a store page through Application.OpenURL and
 * whose Close button dismisses it.
 */
using System.Collections;
using UnityEngine;

public class FlagWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickGetItNow()
    {
        Application.OpenURL("market://details?id=com.example.scenariogame"); 
    }

    public void ClickClose()
    {
        CloseSelf();
    }
}
