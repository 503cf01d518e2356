/*
 * Lists the user's published scenarios in pages of fixed entry slots. Each slot shows either a
 * scenario or an empty slot that starts a new publish. The page index, the page count and the
 * server limit decide which slots are visible and whether the next and previous buttons appear.
 * The list is rebuilt on open, on page changes and whenever User raises onScenariosUpdated;
 * selecting a slot opens either the info overlay or the selection screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class PublishScenarioWindow : ScenarioCreatorWindow
{
    public Button nextBtn;
    public Button prevBtn;
    public TextMeshProUGUI pageTxt;

    /// <summary>
    /// UI slots reused on every page: slot i shows scenario startIndex + i.
    /// </summary>
    public List<PublishScenario_ScenarioEntry> scenarioEntries = new List<PublishScenario_ScenarioEntry>();

    protected int pageIndex;
    protected int maxPages;

    protected int displayAmount = 3;
    /// <summary>
    /// Page stride: page n begins at scenario index 7 × n.
    /// </summary>
    protected int scenariosPerPage = 7;

    /// <summary>
    /// Maximum number of scenarios the user may publish; it also sets the page count.
    /// </summary>
    protected int serverLimit { get { return User.me.scenarioServerLimit; } }

    protected override void Enable() {
        UpdateButtons();
        UpdatePageText();
        base.Enable();
        User.onScenariosUpdated += User_onScenariosUpdated;
    }

    protected override void Disable() {
        base.Disable();
        User.onScenariosUpdated -= User_onScenariosUpdated;
    }

    protected virtual void User_onScenariosUpdated(List<CustomScenario> arg1, CustomScenario.UpdateType arg2) {
        // Steps back one page when the current page no longer has a first scenario. For example,
        // on page 1 with 7 per page, dropping to 7 published gives 7 >= 7, so the index becomes 0.
        pageIndex = (pageIndex > 0 && (scenariosPerPage * pageIndex) >= User.me.GetPublishedScenarios().Count) ? pageIndex - 1: pageIndex;
        UpdateButtons();
        PopulateScenarios(User.me.GetPublishedScenarios(), (scenariosPerPage * pageIndex));
    }

    protected void PopulateScenarios(List<CustomScenario> scenarios, int startIndex = 0) {
        // Detaching first keeps repeated calls from subscribing a slot twice; slots hidden below
        // stay detached.
        foreach (var item in scenarioEntries) {
            item.onSelect -= Entry_onSelect;
        }

        int scenarioIndex = 0;
        int entryIndex = startIndex;
        while (scenarioIndex < scenarioEntries.Count) {
            PublishScenario_ScenarioEntry entry = scenarioEntries[scenarioIndex];
            // Slots past the server limit are hidden only on later pages. With a limit of 10, page
            // 1 starts at 7, so indexes 7 to 9 show and 10 onward hide; page 0 shows every slot.
            if (entryIndex >= serverLimit && startIndex >= scenariosPerPage) { // second check is if startIndex is greater than or equal to scenariosPerPage
                entry.gameObject.SetActive(false);
            } else {
                entry.gameObject.SetActive(true);
                // Slots beyond the published list get null, which Entry_onSelect treats as a
                // request to pick a new scenario to publish.
                entry.Init((entryIndex < scenarios.Count && scenarios.Count != 0) ? scenarios[entryIndex] : null);
                entry.onSelect += Entry_onSelect;
            }

            scenarioIndex++;
            entryIndex++;
        }
    }

    protected virtual void Entry_onSelect(PublishScenario_ScenarioEntry scenarioEntry) {
        if (scenarioEntry.scenario != null) {
            WindowManager.instance.OpenWindowOverlay<PublishedScenarioInfoWindow>(new PublishedScenarioInfoWindowParams {
                scenario = scenarioEntry.scenario
            });
        } else {
            // removeScenario is null on this branch, so the selection screen gets nothing to
            // replace.
            WindowManager.instance.OpenWindow<SelectPublishScenarioWindow>(new SelectPublishScenarioWindowParams {
                 removeScenario = scenarioEntry.scenario
            }, 1);
        }
    }

    protected override IEnumerator ProcessOpen(WindowParams parameters, int dir) {        
        PopulateScenarios(User.me.GetPublishedScenarios(), 0);
        if (!User.me.HasSeenRatingPrompt() && User.me.GetPublishedScenarios().Count > 0) {
            User.me.ShowRatingPrompt();
        }
        return base.ProcessOpen(parameters, dir);
    }

    public void UpdatePageText() {
        if (pageTxt) {
            pageTxt.text = string.Format("{0} {1}/{2}", CLocalisationManager.GetText("UI_Page"), (pageIndex + 1), maxPages);
        }
    }

    public void UpdateButtons() {
        if (nextBtn && prevBtn) {
            // Pages are counted from the server limit, not from the published count: a limit of 10
            // gives ceil(10 / 7) = 2 pages.
            maxPages = Mathf.CeilToInt(serverLimit / (float)scenariosPerPage);
            Color nextBtnColor = nextBtn.GetComponent<Image>().color;
            // Next is offered only when at least one full page is published and a later page
            // exists; previous shows whenever the index is past 0.
            if (User.me.publishedScenarios.Count >= scenariosPerPage && (pageIndex + 1) < maxPages) {
                nextBtnColor.a = 1f;
                nextBtn.enabled = true;
                nextBtn.gameObject.SetActive(true);
                pageTxt.gameObject.SetActive(true);
                UpdatePageText();
                bool active = pageIndex != 0;
                prevBtn.enabled = active;
                prevBtn.gameObject.SetActive(active);
            } else {
                nextBtn.enabled = false;
                nextBtn.gameObject.SetActive(false);
                UpdatePageText();
                bool active = pageIndex != 0;
                prevBtn.enabled = active;
                prevBtn.gameObject.SetActive(active);
            }
        }
    }

    public void ClickBack() {
        WindowManager.instance.OpenWindow<ShareMenuWindow>(-1);
    }

    public void ClickSettings() {
        WindowManager.instance.OpenWindowOverlay<SettingsWindow>();
    }

    public void ClickTooltip() {
        WindowManager.instance.OpenWindowOverlay<TooltipWindow>(new TooltipWindowParams {
            message = CLocalisationManager.GetText("Help_SCM_PublishScenario")
        });
    }

    public void ClickNext() {
        // Leaving page 0 reveals the previous button if it was hidden.
        if (pageIndex == 0 && !prevBtn.IsActive()) {
            prevBtn.gameObject.SetActive(true);
            prevBtn.enabled = true;
        }
        pageIndex++;
        UpdatePageText();
        PopulateScenarios(User.me.GetPublishedScenarios(), (scenariosPerPage * pageIndex));
        // Hides next on reaching the last page, for example index 1 with 2 pages.
        if ((pageIndex + 1) >= maxPages) {
            nextBtn.enabled = false;
            nextBtn.gameObject.SetActive(false);
        }
    }

    public void ClickPrevious() {
        // Leaving the last page restores next before stepping back.
        if ((pageIndex + 1) >= maxPages) {
            nextBtn.gameObject.SetActive(true);
            nextBtn.enabled = true;
        }
        pageIndex--;
        UpdatePageText();
        PopulateScenarios(User.me.GetPublishedScenarios(), (scenariosPerPage * pageIndex));
        if (pageIndex == 0) {
            prevBtn.enabled = false;
            prevBtn.gameObject.SetActive(false);
        }
    }
}
