/*
 * Selectable card for one disease type, showing its localised name and description and an icon
 * taken from the cache manager's disease sprites. Every refresh also activates the object, so both
 * Init and ToggleSelected make the card visible. A click passes the card to the listener without
 * changing its own selection.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_DiseaseIconItem : MonoBehaviour
{
    public event Action<UIScenarioEditor_DiseaseIconItem> onClick;

    //components
    public Image background;
    public Image icon;
    public GameObject selectedGrp;
    public GameObject unselectedGrp;
    public TextMeshProUGUI mainLbl;
    public TextMeshProUGUI descriptionLbl;
    public Disease.EDiseaseType diseaseType { get; private set; }

    bool isSelected;

    public void Init(Disease.EDiseaseType diseaseType, bool isSelected)
    {
        this.diseaseType = diseaseType;
        this.isSelected = isSelected;
        Refresh();
    }

    void Refresh()
    {
        mainLbl.text = CLocalisationManager.GetText(Game.GetDiseaseName(diseaseType));
        descriptionLbl.text = CLocalisationManager.GetText(Game.GetDiseaseDescription(diseaseType));
        // Relies on the manager's Create having registered the disease sprites; otherwise this
        // returns null.
        icon.sprite = UIScenarioEditor_CacheManager.instance.GetDiseaseIcon(diseaseType);
        // Resizes the image to the sprite's own pixel dimensions.
        icon.SetNativeSize();
        selectedGrp.SetActive(isSelected);
        if (unselectedGrp != null)
        {
            unselectedGrp.SetActive(!isSelected);
        }
        gameObject.SetActive(true);
    }

    public void ToggleSelected(bool isOn)
    {
        isSelected = isOn;
        Refresh();
    }

    public void Reset()
    {
        onClick = null;
    }

    public void Click()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
