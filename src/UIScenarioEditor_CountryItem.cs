/*
 * Shows one country as a selectable row in the scenario editor, labelled with its localised title
 * and, in the air or sea route views, with that country's route count. Init stores the data and
 * shows the row. A click flips the selection and passes the country to the listener, and Reset
 * drops listeners before the row goes back to the cache pool.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_CountryItem : MonoBehaviour
{
    public event Action<CountryData> onClick;

    //components
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;
    public CountryData country { get; private set; }

    bool isSelected;
    WorldLab.SubType worldLabSubType;

    public void Init(CountryData country, bool isSelected, WorldLab.SubType worldLabSubType)
    {
        this.country = country;
        this.isSelected = isSelected;
        this.worldLabSubType = worldLabSubType;
        Refresh();
        gameObject.SetActive(true);
    }

    void Refresh()
    {
        // The text is rebuilt from the title on every refresh, so the count suffix never piles up;
        // for example, 3 air routes gives "<title> (3)", while 0 routes leaves the bare title.
        mainLbl.text = CLocalisationManager.GetText(country.title.value, true);

        int numRoutes = 0;
        if (worldLabSubType == WorldLab.SubType.AirRoutes)
        {
            numRoutes = ScenarioCreator.instance.currentScenario.worldLab.GetAirRoutes(country).Count;
        }
        else if (worldLabSubType == WorldLab.SubType.SeaRoutes)
        {
            numRoutes = ScenarioCreator.instance.currentScenario.worldLab.GetSeaRoutes(country).Count;
        }
        if (numRoutes > 0)
        {
            mainLbl.text += " (" + numRoutes + ")";
        }


        selectedGrp.SetActive(isSelected);
        // unselectedGrp is optional here; only selectedGrp must be assigned.
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
    }

    public void Reset()
    {
        onClick = null;
    }

    public void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        Refresh();
    }

    /// <summary>
    /// The row's look is updated before the event fires, so it already shows the new state when the
    /// listener runs.
    /// </summary>
    public void Click()
    {
        isSelected = !isSelected;
        Refresh();
        if (onClick != null)
        {
            onClick(country);
        }
    }
}
