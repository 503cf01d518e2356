/*
 * Shows the user's custom scenarios and switches between the scenario list and the log-in,
 * register and forgotten-password panels. Scenario rows come from a pool of prefab clones that
 * grows in blocks of CACHE_AMOUNT. The list is redrawn from User.me.scenarios on open, on
 * switching to the list panel, and whenever User raises onScenariosUpdated while the window is
 * enabled. Choosing a row's more-actions opens an overlay whose buttons act on that stored entry
 * and then hide the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioManagerWindow : ScenarioCreatorWindow
{
	public enum PanelType
	{
		Scenarios,
		LogIn,
		Register,
		ForgottenPassword
	}

	private const int CACHE_AMOUNT = 20;

	/// <summary>
	/// Set in Awake and cleared in FinaliseDestroy.
	/// </summary>
	public static UIScenarioManagerWindow instance;

	public UIScenarioManager_ScenarioEntry scenarioEntryPrefab;
	public Transform scenarioEntryHolder;
	public Mask scenarioScrollMask;
	public Image scenarioScrollMaskImage;

	public GameObject mainPanel;
	public GameObject logInPanel;
	public GameObject registerPanel;
	public GameObject forgottenPasswordPanel;

	public GameObject moreActionsOverlayPanel;

	public Button moreActionsSaveBtn;
	public Button moreActionsPublishBtn;
	public Text emptyLbl;

	/// <summary>
	/// Set by ShowMoreActionsPanel. The rename, copy, save, publish, share and delete handlers read
	/// it, so they rely on the overlay having been opened for an entry.
	/// </summary>
	private UIScenarioManager_ScenarioEntry moreActionsScenarioEntry;
	private List<UIScenarioManager_ScenarioEntry> scenarioEntries = new List<UIScenarioManager_ScenarioEntry>();

	public bool isScrollingMaskOn = true;

	//-------------------------------------------------------------------//
	public static event System.Action<bool> onChangeScrolling;

	protected override void Awake()
	{
		instance = this;

		base.Awake();
	}

	internal override void FinaliseDestroy()
	{
		instance = null;
		base.FinaliseDestroy();
	}

	protected override void Enable()
	{
		base.Enable();

		// Paired with the removal in Disable, so a disabled window neither redraws nor stays
		// subscribed.
		User.onScenariosUpdated += User_onScenariosUpdated;
	}

	protected override void Disable()
	{
		base.Disable();

		User.onScenariosUpdated -= User_onScenariosUpdated;
	}

	private void User_onScenariosUpdated(List<CustomScenario> scenarios, CustomScenario.UpdateType updateType)
	{
		// The event arguments are ignored, and the list is always redrawn from User.me.scenarios.
		DrawScenarios(User.me.scenarios);
	}

	private void CreateCache()
	{
		for (int a = 0; a < CACHE_AMOUNT; a++)
		{
			// Created inactive, on the first draw and whenever the list outgrows the pool.
			UIScenarioManager_ScenarioEntry scenarioEntry = this.CustomInstantiate(scenarioEntryPrefab, false);
			scenarioEntry.transform.SetParent(scenarioEntryHolder);
			scenarioEntry.transform.localScale = Vector3.one;
			scenarioEntries.Add(scenarioEntry);
		}
	}

	private void ClearScenarios()
	{
		for (int a = scenarioEntries.Count-1; a >= 0; --a)
		{
			scenarioEntries[a].gameObject.SetActive(false);
		}
	}

	private void DrawScenarios(List<CustomScenario> scenarios)
	{
		// With no scenarios the pool is still filled once, because the loop below would not run.
		if (scenarioEntries.Count == 0)
		{
			CreateCache();
		}

		// Grows in blocks of 20 until it covers the list: 45 scenarios from an empty pool give 20,
		// then 40, then 60 entries. The pool never shrinks.
		while (scenarioEntries.Count < scenarios.Count)
		{
			CreateCache();
		}

		// All rows are deactivated first, then the first scenarios.Count entries are initialised
		// in order. Rows beyond that stay inactive.
		ClearScenarios();
		emptyLbl.gameObject.SetActive(scenarios.Count == 0);

		for (int a = 0, count = scenarios.Count; a < count; a++)
		{
			UIScenarioManager_ScenarioEntry scenarioEntry = scenarioEntries[a];
			scenarioEntry.Init(scenarios[a]);
		}
	}

	public void UpdatePanel(PanelType panelType)
	{
		// Exactly one of the four panels is active after this.
		mainPanel.gameObject.SetActive(panelType == PanelType.Scenarios);
		logInPanel.gameObject.SetActive(panelType == PanelType.LogIn);
		registerPanel.gameObject.SetActive(panelType == PanelType.Register);
		forgottenPasswordPanel.gameObject.SetActive(panelType == PanelType.ForgottenPassword);

		if (panelType == PanelType.Scenarios)
		{
			DrawScenarios(User.me.scenarios);
		}
	}

	public void ShowMoreActionsPanel(UIScenarioManager_ScenarioEntry scenarioEntry)
	{
		moreActionsScenarioEntry = scenarioEntry;
		RefreshMoreActions();

		moreActionsOverlayPanel.gameObject.SetActive(true);
	}

	public void HideMoreActionsPanel()
	{
		moreActionsOverlayPanel.gameObject.SetActive(false);
	}

	private void RefreshMoreActions()
	{
		// Both buttons need a logged-in user and either a scenario already on the server or room
		// to store another one.
		moreActionsSaveBtn.interactable = User.me.isLoggedIn && (moreActionsScenarioEntry.scenario.isOnServer || User.me.CanStoreAnotherScenarioOnServer());
		moreActionsPublishBtn.interactable = User.me.isLoggedIn && (moreActionsScenarioEntry.scenario.isOnServer || User.me.CanStoreAnotherScenarioOnServer());
	}

	//-------------------------------------------------------------------//
	protected override System.Collections.IEnumerator ProcessOpen(WindowParams parameters, int dir)
	{
		UpdatePanel(PanelType.Scenarios);

		moreActionsOverlayPanel.SetActive(false);

		DrawScenarios(User.me.scenarios);

		return base.ProcessOpen(parameters, dir);
	}

	public void ClickCreateScenario()
	{
		User.me.CreateNewScenario();
	}

	public void ClickRename()
	{
		moreActionsScenarioEntry.ClickEditName();
		HideMoreActionsPanel();
	}

	public void ClickCopy()
	{
		User.me.DuplicateScenario(moreActionsScenarioEntry.scenario);
		HideMoreActionsPanel();
	}

	public void ClickSave()
	{
		// Acts as a toggle: a scenario already on the server is removed from it, otherwise it is
		// stored.
		if (moreActionsScenarioEntry.scenario.isOnServer)
		{
			User.me.RemoveScenarioFromServer(moreActionsScenarioEntry.scenario);
		}
		else
		{
			User.me.StoreScenarioOnServer(moreActionsScenarioEntry.scenario, null);
		}
		HideMoreActionsPanel();
	}

	public void ClickPublish()
	{
		User.me.StoreScenarioOnServer(moreActionsScenarioEntry.scenario, null);
		HideMoreActionsPanel();
	}

	public void ClickShare()
	{
		// Started on ScenarioCreator.instance, so the coroutine is tied to that object rather than
		// to this window.
		ScenarioCreator.instance.StartCoroutine(moreActionsScenarioEntry.scenario.ShareCo());
		HideMoreActionsPanel();
	}

	public void ClickDelete()
	{
		User.me.DeleteScenario(moreActionsScenarioEntry.scenario);
		HideMoreActionsPanel();
	}

	public void ClickClose()
	{
		HideMoreActionsPanel();
	}

	public void ClickChangeScrolling()
	{
		isScrollingMaskOn = !isScrollingMaskOn;

		scenarioScrollMask.enabled = isScrollingMaskOn;
		scenarioScrollMaskImage.enabled = isScrollingMaskOn;
	}

	public void ClickMainMenu()
	{
		WindowManager.instance.OpenWindow<MainMenuWindow>(0);
	}
}
