/*
 * Hub of the scenario editor for its four optional labs: disease, world, gov actions and events.
 * Refresh compares each lab on the current scenario with null to decide whether to show the lab's
 * placeholder image or its close button. Clicking a lab that is off turns it on with ToggleLab and
 * stays on this screen. Clicking a lab that is on opens its window. Close buttons turn a lab off
 * only after a confirmation. Back warns about unsaved changes when the scenario is dirty.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Home_Window : ScenarioCreatorWindow {
	/// <summary>
	/// Header only groups the fields in the inspector.
	/// </summary>
	[Header("Disease Lab")]
    public Button diseaseLabBtn;
    public Image diseaseLabImg;
    public Button closeDiseaseLabBtn;

	[Header("World Lab")]
    public Button worldLabBtn;
    public Image worldLabImg;
    public Button closeWorldLabBtn;

	[Header("Gov Actions Lab")]
    public Button govActionsLabBtn;
    public Image govActionsLabImg;
    public Button closeGovActionsLabBtn;

	[Header("Events Lab")]
    public Button eventsLabBtn;
    public Image eventsLabImg;
    public Button closeEventsLabBtn;

    private void Refresh ()
    {
        // Exactly one of each image and close-button pair is visible: the image while the lab is
        // off, the close button while it is on.
        diseaseLabImg.gameObject.SetActive(ScenarioCreator.instance.currentScenario.diseaseLab == null);
        closeDiseaseLabBtn.gameObject.SetActive(ScenarioCreator.instance.currentScenario.diseaseLab != null);

        worldLabImg.gameObject.SetActive(ScenarioCreator.instance.currentScenario.worldLab == null);
        closeWorldLabBtn.gameObject.SetActive(ScenarioCreator.instance.currentScenario.worldLab != null);

        govActionsLabImg.gameObject.SetActive(ScenarioCreator.instance.currentScenario.govActionsLab == null);
        closeGovActionsLabBtn.gameObject.SetActive(ScenarioCreator.instance.currentScenario.govActionsLab != null);

        eventsLabImg.gameObject.SetActive(ScenarioCreator.instance.currentScenario.eventsLab == null);
        closeEventsLabBtn.gameObject.SetActive(ScenarioCreator.instance.currentScenario.eventsLab != null);
    }

    protected override IEnumerator ProcessOpen (WindowParams parameters, int dir)
    {
        // Runs before the base open so the lab states are correct on the first frame shown.
        Refresh();
        return base.ProcessOpen (parameters, dir);
    }
    
    public void ClickScenarioData ()
    {
        WindowManager.instance.OpenWindow<UIScenarioEditor_ScenarioData_Window> (1);
    }
    
    /// <summary>
    /// The first click only turns the lab on, and Refresh updates the pair; the lab window opens on
    /// a later click. The world, gov actions and events handlers below follow the same pattern.
    /// </summary>
    public void ClickDiseaseLab ()
    {
        if (ScenarioCreator.instance.currentScenario.diseaseLab == null)
        {
            ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.DiseaseLab);
            Refresh();
        }
        else
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_DiseaseLab_Window>(1);
        }
    }

    public void ClickCloseDiseaseLab ()
    {
        // Does nothing if the lab is already off; otherwise the same ToggleLab call turns it off.
        if (ScenarioCreator.instance.currentScenario.diseaseLab != null)
        {
            WindowManager.instance.OpenWindowOverlay <AlertWindow>(new AlertWindowParams () {message = CLocalisationManager.GetText("UI_Plague_Editor_Deactivate"), yesFunc =()=>{
                // Runs only on yes, so Refresh is needed here and not after opening the alert.
                ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.DiseaseLab);
                Refresh();
            }});
        }
    }
    
    public void ClickWorldLab ()
    {
        if (ScenarioCreator.instance.currentScenario.worldLab == null)
        {
            ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.WorldLab);
            Refresh();
        }
        else
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_WorldLab_Window>(1);
        }
    }

    public void ClickCloseWorldLab ()
    {
        if (ScenarioCreator.instance.currentScenario.worldLab != null)
        {
            WindowManager.instance.OpenWindowOverlay <AlertWindow>(new AlertWindowParams () {message = CLocalisationManager.GetText("UI_World_Editor_Deactivate"), yesFunc =()=>{
                ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.WorldLab);
                Refresh();
            }});
        }
    }

    public void ClickGovActionsLab ()
    {
        if (ScenarioCreator.instance.currentScenario.govActionsLab == null)
        {
            ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.GovActionsLab);
            Refresh();
        }
        else
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_GovActionsLab_Window>(1);
        }
    }

    public void ClickCloseGovActionsLab ()
    {
        if (ScenarioCreator.instance.currentScenario.govActionsLab != null)
        {
            WindowManager.instance.OpenWindowOverlay <AlertWindow>(new AlertWindowParams () {message = CLocalisationManager.GetText("UI_Government_Action_Editor_Deactivate"), yesFunc =()=>{
                ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.GovActionsLab);
                Refresh();
            }});
        }
    }

    public void ClickEventsLab ()
    {
        if (ScenarioCreator.instance.currentScenario.eventsLab == null)
        {
            ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.EventsLab);
            Refresh();
        }
        else
        {
            WindowManager.instance.OpenWindow<UIScenarioEditor_EventsLab_Window>(1);
        }
    }

    public void ClickCloseEventsLab ()
    {
        if (ScenarioCreator.instance.currentScenario.eventsLab != null)
        {
            WindowManager.instance.OpenWindowOverlay <AlertWindow>(new AlertWindowParams () {message = CLocalisationManager.GetText("UI_Event_Editor_Deactivate"), yesFunc =()=>{
                ScenarioCreator.instance.currentScenario.ToggleLab(Lab.Type.EventsLab);
                Refresh();
            }});
        }
    }

    public void ClickBack ()
    {
        // Asks first only when the scenario has unsaved changes; otherwise it exits at once.
        if (ScenarioCreator.instance.currentScenario.isDirty)
        {
            WindowManager.instance.OpenWindowOverlay<AlertWindow> (new AlertWindowParams (){message = CLocalisationManager.GetText ("UI_Confirm_Close_No_Save"), yesFunc = () => {
                ExitToMainMenu ();
            }});
        }
        else
        {
            ExitToMainMenu();
        }
    }

    private void ExitToMainMenu ()
    {
        // Direction 0, unlike the 1 and -1 used within the editor.
        WindowManager.instance.OpenWindow<CreateMenuWindow> (0);
    }

    public void ClickMenu ()
    {
        WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_Options_Window> ();
    }

    public void ClickTooltip() {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams () { message = CLocalisationManager.GetText ("Help_SCM_LabControl") });
    }
}
