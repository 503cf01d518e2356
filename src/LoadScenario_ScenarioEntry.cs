/*
 * A pooled list row that shows one saved scenario's filename and icon and switches between
 * selected and unselected visuals. Click only raises onSelect with the row itself; the visuals
 * change only when OnSelect or OnDeselect is called.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LoadScenario_ScenarioEntry : AssetPoolItem
{
    public TextMeshProUGUI filenameLbl;
    public GameObject unselectedGrp;
    public GameObject selectedGrp;

    public RawImage iconImg;



    public CustomScenario scenario { get; private set; }





    private bool isSelected = false;





    public event System.Action<LoadScenario_ScenarioEntry> onSelect;
    public void Init(CustomScenario scenario)
    {
        this.scenario = scenario;

        filenameLbl.text = scenario.metaData.filename;

        // The icon comes from the scenario data's "scen_icon" IconProperty.
        iconImg.texture = scenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();

        Refresh();       
        gameObject.SetActive(true);
    }



    /// <summary>
    /// Exactly one of the two groups is active at a time, chosen by isSelected.
    /// </summary>
    void Refresh()
    {
        unselectedGrp.gameObject.SetActive(!isSelected);
        selectedGrp.gameObject.SetActive(isSelected);
    }

    public void OnSelect()
    {
        isSelected = true;
        Refresh();
    }




    public void OnDeselect()
    {
        isSelected = false;
        Refresh();
    }

    public override void Deactivate()
    {
        // Dropping every subscriber means a reused row does not call the handlers of its previous
        // owner.
        onSelect = null;
    }

    public void Click()
    {
        if (onSelect != null)
        {
            onSelect(this);
        }
    }

}
