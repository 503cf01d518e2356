/*
 * Entry screen of the government actions lab. On open it shows only the sub-group buttons that fit
 * the current scenario's disease type. Each button opens the list window for one
 * GovAction.SubGroupType, moving with direction 1, while Back returns home with -1. The menu and
 * help buttons open overlays on top of this window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_GovActionsLab_Window : ScenarioCreatorWindow {
	public Button standardBtn;
	public Button neuraxBtn;
	public Button necroaBtn;
	public Button simianBtn;
	public Button vampireBtn;

	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
	{
		// The standard button covers seven disease types: bacteria, bio weapon, fungus, nano
		// virus, parasite, prion and virus. Each button below matches exactly one type.
		standardBtn.gameObject.SetActive (ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.BACTERIA) || ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.BIO_WEAPON) || ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.FUNGUS) || ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.NANO_VIRUS) ||
			ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.PARASITE) || ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.PRION) || ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.VIRUS));
		neuraxBtn.gameObject.SetActive (ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.NEURAX));
		necroaBtn.gameObject.SetActive (ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.NECROA));
		simianBtn.gameObject.SetActive (ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.SIMIAN_FLU));
		vampireBtn.gameObject.SetActive (ScenarioCreator.instance.currentScenario.IsDisease (Disease.EDiseaseType.VAMPIRE));

        return base.ProcessOpen (parameters, dir);
	}

	/// <summary>
	/// Each click handler differs only in the sub-group it passes, which the list window uses to
	/// choose the lab core whose actions it shows.
	/// </summary>
	public void ClickStandardGovActions() {
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window> (new UIScenarioEditor_GovActionsList_WindowParams () { subGroupType = GovAction.SubGroupType.STANDARD }, 1);
	}
	public void ClickNeuraxGovActions() {
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window> (new UIScenarioEditor_GovActionsList_WindowParams () { subGroupType = GovAction.SubGroupType.NEURAX }, 1);
	}
	public void ClickNecroaGovActions() {
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window> (new UIScenarioEditor_GovActionsList_WindowParams () { subGroupType = GovAction.SubGroupType.NECROA }, 1);
	}
	public void ClickSimianGovActions() {
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window> (new UIScenarioEditor_GovActionsList_WindowParams () { subGroupType = GovAction.SubGroupType.SIMIAN_FLU }, 1);
	}
	public void ClickVampireGovActions() {
		WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsList_Window> (new UIScenarioEditor_GovActionsList_WindowParams () { subGroupType = GovAction.SubGroupType.VAMPIRE }, 1);
	}

	public void ClickBack ()
	{
		// Direction -1 here against 1 on the sub-group buttons.
		WindowManager.instance.OpenWindow<UIScenarioEditor_Home_Window> (-1);
	}

	public void ClickMenu ()
	{
		// Opened as an overlay, so this window stays in place underneath.
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window> ();
	}

	public void ClickTooltip ()
	{
		// The help text is fetched by localisation key each time it is opened.
		WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_GovActionsLab") });
	}
}
