/*
 * One row in the scenario list that shows a scenario's id, filename and icon. It lets the user
 * rename, edit, test or open more actions. Renaming shows an inline input, and the listener for
 * the end of editing is added in OnEnable and removed in OnDisable. That listener hides the input
 * and saves the new name through SetFilename.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioManager_ScenarioEntry : MonoBehaviour
{
    public Color localCol;
    public Color serverCol;
    public Color publishedCol;

    public Text filenameLbl;
    public InputField filenameIpt;
    public Text statusLbl;
    public Image bgImg;
    public RawImage iconImg;

    public CustomScenario scenario { get; private set; }

    public void Init(CustomScenario scenario)
    {
        this.scenario = scenario;
        // The label combines the uniq id and filename, for example "[12] myscen".
        filenameLbl.text = "[" + scenario.metaData.uniqId + "] " + scenario.metaData.filename;
        filenameIpt.gameObject.SetActive(false);
        gameObject.SetActive(true);
        // The icon texture comes from the scenario's "scen_icon" IconProperty.
        iconImg.texture = scenario.scenarioData.FindProperty<IconProperty>("scen_icon").GetTexture();
    }

    private void OnEnable()
    {
        filenameIpt.onEndEdit.AddListener(OnFilenameEditFinished);
    }

    private void OnDisable()
    {
        filenameIpt.onEndEdit.RemoveListener(OnFilenameEditFinished);
    }

    private void OnFilenameEditFinished(string text)
    {
        // The input is hidden before saving, so the row returns to label view even if the name
        // stays the same.
        filenameIpt.gameObject.SetActive(false);
        scenario.SetFilename(text, true);
        // The label is refreshed from metaData instead of the typed text, so it shows whatever
        // SetFilename stored.
        filenameLbl.text = scenario.metaData.filename;
    }

    public void ClickEditName()
    {
        filenameIpt.gameObject.SetActive(true);
        // The input is prefilled with the current name and focused, so editing starts right away.
        filenameIpt.text = scenario.metaData.filename;
        filenameIpt.Select();
    }

    public void ClickEdit()
    {
        ScenarioCreator.instance.EditScenario(scenario);
    }

    public void ClickMore()
    {
        UIScenarioManagerWindow.instance.ShowMoreActionsPanel(this);
    }

    public void ClickTest()
    {
        // The test coroutine runs on the ScenarioCreator instance, so it keeps running if this row
        // is later deactivated.
        ScenarioCreator.instance.StartCoroutine(scenario.TestCo());
    }
}
