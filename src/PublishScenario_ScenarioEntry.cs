/*
 * A publish-slot row that shows either a scenario's title, description and icon or, when Init gets
 * null, a greyed placeholder asking the user to add one. Init sets the label colours, the texts
 * and which of the two images is visible by whether the scenario is null. UnInit clears the
 * scenario, Deactivate clears the listeners, and Click passes the row to onSelect subscribers.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PublishScenario_ScenarioEntry : AssetPoolItem
{
    /// <summary>
    /// Label colour for the empty-slot state; filled slots reset both labels to white.
    /// </summary>
    public Color emptyCol;

    public CustomScenario scenario { get; private set; }


    public event System.Action<PublishScenario_ScenarioEntry> onSelect;

    public TextMeshProUGUI nameLbl;
    public TextMeshProUGUI descriptionLbl;

    public RawImage iconImg;
    public Image emptyImg;



    public void Init(CustomScenario scenario)
    {
        this.scenario = scenario;

        if(scenario != null)
        {
            nameLbl.color = Color.white;
            descriptionLbl.color = Color.white;

            nameLbl.text = scenario.metaData.title;
            // An empty description falls back to the localised UI_No_Description text.
            descriptionLbl.text = scenario.metaData.description.Length > 0 ? scenario.metaData.description : CLocalisationManager.GetText("UI_No_Description", false, string.Empty);

            // A non-empty iconUrl means the metadata's iconTexture is used; a null or empty one
            // means the icon is taken from the "scen_icon" property in the scenario data.
            if(scenario.metaData.iconUrl != null && scenario.metaData.iconUrl.Length > 0)
            {
                iconImg.texture = scenario.metaData.iconTexture;
            }
            else
            {
                iconImg.texture = scenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
            }
            



            // Exactly one of emptyImg and iconImg is visible in either branch.
            emptyImg.gameObject.SetActive(false);
            iconImg.gameObject.SetActive(true);
        }
        else
        {
            nameLbl.color = emptyCol;
            descriptionLbl.color = emptyCol;

            nameLbl.text = CLocalisationManager.GetText("Empty Slot", false, string.Empty);
            descriptionLbl.text = CLocalisationManager.GetText("UI_Press_To_Add", false, string.Empty);

            emptyImg.gameObject.SetActive(true);
            iconImg.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);      
    }

    /// <summary>
    /// This clears only the reference; the labels and images keep their last content until Init
    /// runs again.
    /// </summary>
    public void UnInit()
    {
        scenario = null;
    }

    public override void Deactivate()
    {
        onSelect = null;
    }



    public void Click()
    {
        if(onSelect != null)
        {
            onSelect(this);
        }
    }
}
