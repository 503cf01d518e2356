/*
 * Top-level menu. Each open ends any active editing and checks for an autosave. Create, share,
 * about and debug open as full windows, while settings, flag and merch open as overlays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MainMenuWindow : ScenarioCreatorWindow
{
    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {
        // Runs before the base open, so editing is finished before the autosave check and before
        // the menu animates in.
        ScenarioCreator.instance.FinishEditing();
        ScenarioCreator.instance.CheckIfAutoSaveExists();
        return base.ProcessOpen(parameters, dir);
    }

    public void ClickCreate() {
        WindowManager.instance.OpenWindow<CreateMenuWindow>(1);
    }

    public void ClickShare() {
        WindowManager.instance.OpenWindow<ShareMenuWindow>(1);
    }

    public void ClickSettings() {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickFlag() {
        WindowManager.instance.OpenWindowOverlay<FlagWindow>();
    }

    public void ClickMerch() {
        WindowManager.instance.OpenWindowOverlay<MerchWindow>();
    }

    public void ClickAbout() {
        WindowManager.instance.OpenWindow<AboutWindow>(1);
    }

    public void ClickDebugScenarios() {
        WindowManager.instance.OpenWindow<UIScenarioManagerWindow>(0);
    }
}
