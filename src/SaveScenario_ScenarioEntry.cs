/*
 * A save-dialog row that shows one scenario's filename and a highlight group, which OnSelect and
 * OnDeselect turn on and off. Click forwards the row to onSelect subscribers.
 */
using UnityEngine;
using TMPro;

public class SaveScenario_ScenarioEntry : AssetPoolItem
{
    public CustomScenario scenario { get; private set; }

    public TextMeshProUGUI filenameLbl;
    public GameObject selectedGrp;


    public event System.Action<SaveScenario_ScenarioEntry> onSelect;
    public void Init(CustomScenario scenario)
    {
        this.scenario = scenario;

        filenameLbl.text = scenario.metaData.filename;
    }

    public void OnSelect()
    {
        selectedGrp.gameObject.SetActive(true);
    }

    public void OnDeselect()
    {
        selectedGrp.gameObject.SetActive(false);
    }

    public override void Deactivate()
    {
        // The listeners are cleared first, and then the base deactivation runs.
        onSelect = null;
        base.Deactivate();
    }

    public void Click()
    {
        if (onSelect != null)
        {
            onSelect(this);
        }
    }

}
