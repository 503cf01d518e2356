/*
 * Shows the terms and conditions, built from a fixed sequence of localised sections, in either a
 * confirm mode or a read-only mode. With doesRequireConfirm set, the confirm group is shown and
 * the close button hidden. Agreeing records agreement through User.me.AgreeToTerms, and both agree
 * and reject close the window and then open the main menu. Without it, only the close button is
 * shown, and it simply closes the window.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TermsWindowParams : WindowParams
{
    public bool doesRequireConfirm;
}

public class TermsWindow : ScenarioCreatorWindow
{
    public TextMeshProUGUI bodyLbl;
    public GameObject confirmGrp;
    public Button closeBtn;

    private TermsWindowParams param;

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir)
    {
        this.param = parameters as TermsWindowParams;

        // Eighteen localised strings are joined in order, each followed by a blank line, so the
        // body ends with two newlines.
        string body = CLocalisationManager.GetText("UI_Terms_And_Conditions_Text") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Translation") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Title") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Text") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_1") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_2") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_3") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_4") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_5") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_6") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_7") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Key_Rules_Point_8") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Moderation_Title") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Moderation_Text") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_User_Content_Title") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_User_Content_Text") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Ownership_Title") + "\n\n";
        body += CLocalisationManager.GetText("UI_Terms_And_Conditions_Ownership_Text") + "\n\n";
        this.bodyLbl.text = body;

        // Exactly one of the confirm group and the close button is visible.
        this.confirmGrp.SetActive(this.param.doesRequireConfirm);
        this.closeBtn.gameObject.SetActive(!this.param.doesRequireConfirm);

        return base.ProcessOpen(parameters, dir);
    }

    public void ClickAgree()
    {
        // Agreement is recorded before the window closes.
        User.me.AgreeToTerms();
        this.SetCloseFunc(delegate {
            WindowManager.instance.OpenWindow<MainMenuWindow>(0);
        });
        this.CloseSelf();
    }

    public void ClickReject()
    {
        // Rejecting records nothing, but it also returns to the main menu after closing.
        this.SetCloseFunc(delegate {
            WindowManager.instance.OpenWindow<MainMenuWindow>(0);
        });
        this.CloseSelf();
    }

    public void ClickClose()
    {
        // In confirm mode the close path opens the main menu directly, without calling CloseSelf.
        if (this.param.doesRequireConfirm) {
            WindowManager.instance.OpenWindow<MainMenuWindow>(0);
        }
        else {
            this.CloseSelf();
        }
    }
}
