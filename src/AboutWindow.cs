/*
 * Fills in the about screen and routes its buttons to other windows or to outside links. Opening
 * the window writes the application version into the version label. Buttons can return to the main
 * menu, open the terms overlay, start a rating, or launch mail and social pages.
 */
using System.Collections;
using TMPro;

public class AboutWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI versionLbl;
    public TextMeshProUGUI bodyLbl;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        versionLbl.text = UnityEngine.Application.version;
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickClose()
    {
        WindowManager.instance.OpenWindow<MainMenuWindow>();
    }

    public void ClickContact()
    {
        string title = "Android Scenario Creator";
        UnityEngine.Application.OpenURL(string.Format("mailto:support@studio.example?subject={0}", EscapeUrlParameters(title)));
    }

    private string EscapeUrlParameters(string parameters)
    {
        return UnityEngine.WWW.EscapeURL(parameters).Replace("+", "%20");
    }

    public void ClickRateUs()
    {
        ScenarioCreator.instance.RateApp();
    }

    public void ClickTerms()
    {
        // doesRequireConfirm is false because the terms are shown for reading here, not for
        // acceptance.
        WindowManager.instance.OpenWindowOverlay<TermsWindow>(new TermsWindowParams { doesRequireConfirm = false });
    }

    public void ClickFacebook()
    {
        UnityEngine.Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }

    public void ClickTwitter()
    {
        UnityEngine.Application.OpenURL("https://twitter.com/ExampleStudio");
    }
}
