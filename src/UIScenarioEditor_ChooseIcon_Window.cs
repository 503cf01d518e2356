/*
 * Lets the scenario editor pick an icon for a scenario, custom win, event news popup, active
 * ability or tech, and upload a picture for some tech icons. ProcessOpen saves the current values
 * for Cancel, sets up the tabs, selects the first tab and draws the icons. Clicking an icon writes
 * its sprite name straight into the icon property or the matching tech field. Uploaded images come
 * back through OnProcessImage as a "width||height||path" string. They are scaled to the target's
 * size, stored as a texture, and then the temporary file is deleted. For techs, a pooled hex
 * preview is refreshed after each change.
 */
using static Game;
using HexType = Technology.EHexType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_ChooseIcon_Window : ScenarioCreatorWindow
{
	/// <summary>
	/// The order of these values must match the four tabs, because SelectTab casts the clicked
	/// tab's index straight to this type: tab 0 is HexColour and tab 3 is Numeral.
	/// </summary>
	private enum TechSubType
	{
		HexColour,
		TraitIcon,
		OverlayIcon,
		Numeral
	}

	public TextMeshProUGUI titleLbl;
	public Transform itemHolder;
	public GameObject standaloneTabGrp;
	public TextMeshProUGUI standaloneTabLbl;
	public GameObject tabHolderGrp;
	public List<Button> tabButtons;
	public List<TextMeshProUGUI> tabLabels;
	public Transform iconHolder;
	public Button uploadBtn;

	private UIScenarioEditor_ChooseIcon_WindowParams param;
	/// <summary>
	/// Copies taken in ProcessOpen so that ClickCancel can undo changes that clicks have already
	/// applied to the live properties.
	/// </summary>
	private IconProperty[] originalIcons;
	private string[] originalIconNames;
	private Texture2D[] originalTextures;
	private string originalHexType;
	private UIScenarioEditor_IconHolder selectedIcon;
	/// <summary>
	/// Only used when iconType is Tech; SelectTab sets it and it decides which tech field is read,
	/// written or cleared.
	/// </summary>
	private UIScenarioEditor_ChooseIcon_Window.TechSubType currentTechSubType;
	private TechHex previewHex;
	/// <summary>
	/// Maps each hex-colour sprite name to a hex type; the same map is used in both directions.
	/// Clicking a sprite looks up its type here, so every sprite in the hex colour set must be a
	/// key. Drawing searches backwards from the stored type name to find which sprite is selected.
	/// </summary>
	private Dictionary<string, HexType> hexNameConversions = new Dictionary<string, HexType> () {
		{"Hex_Evolved", HexType.GENERAL},
		{"Hex_Evolved_Nurax", HexType.NEURAX},
		{"Hex_Evolved_Necroa", HexType.NECROA},
		{"Hex_Evolved_Pota_Humans", HexType.YELLOW},
		{"Hex_Evolved_Pota_Apes", HexType.GREEN},
		{"Hex_Evolved_Vampire", HexType.VAMP},
		{"Hex_Evolved_Vampire_White", HexType.VAMP_WHITE}
	};

	/// <summary>
	/// Non-tech icon types show one fixed label in place of the tab row. Tech gets four labelled
	/// tabs, all disabled, and SelectTab then re-enables every tab except the one that was picked.
	/// </summary>
	private void InitTabs () {
		switch (param.iconType) {
			case IconType.Scenario:
				tabHolderGrp.SetActive (false);
				standaloneTabGrp.SetActive (true);
				standaloneTabLbl.text = CLocalisationManager.GetText ("FE_Game_Mode_Scenario");
				break;
			case IconType.CustomWin:
				tabHolderGrp.SetActive (false);
				standaloneTabGrp.SetActive (true);
				standaloneTabLbl.text = CLocalisationManager.GetText ("UI_Custom_Win");
				break;
			case IconType.EventNewsIcon:
				tabHolderGrp.SetActive (false);
				standaloneTabGrp.SetActive (true);
				standaloneTabLbl.text = CLocalisationManager.GetText ("UI_Event_News_Popup_Icon");
				break;
			case IconType.Tech:
				standaloneTabGrp.SetActive (false);
				tabButtons [0].interactable = false;
				tabLabels [0].text = CLocalisationManager.GetText ("UI_Disease_Tech_Select_Icons");
				tabButtons [1].interactable = false;
				tabLabels [1].text = CLocalisationManager.GetText ("UI_TechTree_Tech_Icon_Title");
				tabButtons [2].interactable = false;
				tabLabels [2].text = CLocalisationManager.GetText ("UI_Icon_Overlay");
				tabButtons [3].interactable = false;
				tabLabels [3].text = CLocalisationManager.GetText ("UI_Icon_Number");
				break;
			case IconType.ActiveAbility:
				tabHolderGrp.SetActive (false);
				standaloneTabGrp.SetActive (true);
				standaloneTabLbl.text = CLocalisationManager.GetText ("UI_Disease_AA_Icon");
				break;
		}
	}

	/// <summary>
	/// Returns the pooled holders to the cache, builds the sprite list for the current type or tab,
	/// and finds the stored value to highlight. Holders are then taken from the pool by index, so
	/// the pool must hold at least as many holders as there are sprites.
	/// </summary>
	private void DrawIcons () {
		UIScenarioEditor_CacheManager.instance.ResetIconHolders ();
		string selectedVal = string.Empty;
		List<Sprite> iconSet = new List<Sprite>();
		switch (param.iconType) {
			case IconType.Scenario:
				iconSet = UIScenarioEditor_CacheManager.instance.scenarioIcons;
				selectedVal = param.iconProperty.value;
				break;
			case IconType.CustomWin:
				// This builds a new list, so adding the scenario icons after the event icons
				// leaves the cached lists unchanged.
				iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.eventIcons);
				iconSet.AddRange(UIScenarioEditor_CacheManager.instance.scenarioIcons);
				selectedVal = param.iconProperty.value;
				break;
			case IconType.EventNewsIcon:
				iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.eventIcons);
				iconSet.AddRange(UIScenarioEditor_CacheManager.instance.scenarioIcons);
				selectedVal = param.iconProperty.value;
				break;
			case IconType.Tech:
				switch (currentTechSubType) {
					case TechSubType.HexColour:
						iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.hexColourIcons);
						// The tech stores a hex type name, not a sprite name. For example,
						// "NEURAX" is mapped back to "Hex_Evolved_Nurax" so that it can be
						// compared with sprite names below.
						selectedVal = param.tech.hexType.value;

						if (selectedVal.Length > 0) {
							foreach (var item in hexNameConversions) {
								if (item.Value == EnumUtil.ParseEnum<HexType>(selectedVal)) {
									selectedVal = item.Key;
									break;
								}
							}
						}
						break;
					case TechSubType.TraitIcon:
						iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.techIcons);
						selectedVal = param.tech.baseGraphic.value;
						break;
					case TechSubType.OverlayIcon:
						iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.overlayIcons);
						// Overlay and numeral lists start with the shared empty sprite; clicking
						// it resets the field instead of storing a name.
						iconSet.Insert(0, UIScenarioEditor_CacheManager.instance.emptyIcon);
						selectedVal = param.tech.graphicOverlay.value;
						break;
					case TechSubType.Numeral:
						iconSet = new List<Sprite>(UIScenarioEditor_CacheManager.instance.numeralIcons);
						iconSet.Insert(0, UIScenarioEditor_CacheManager.instance.emptyIcon);
						selectedVal = param.tech.techOverlay.value;
						// When the tech has no numeral value, the graphic overlay value is used
						// for the highlight instead.
						if (selectedVal == string.Empty) {
							selectedVal = param.tech.graphicOverlay.value;
						}
						break;
				}
				break;
		}

		// drawing icons
		int count = iconSet.Count;
		for (int i = 0; i < count; i ++) {
			UIScenarioEditor_IconHolder component = UIScenarioEditor_CacheManager.instance.iconHolders [i];
			component.transform.SetParent (itemHolder);
			component.transform.localScale = Vector3.one;

			// Matching is by sprite name. If the stored value is empty or unknown, nothing is
			// highlighted and selectedIcon keeps its previous value.
			bool isSelected = selectedVal == iconSet [i].name;
			if (isSelected) {
				selectedIcon = component;
			}
			component.Init (iconSet [i], isSelected);
			component.gameObject.SetActive (true);
			component.onClick += ComponentItem_onClick;
		}
	}

	/// <summary>
	/// Changes the highlight first, then applies the choice at once. Confirm only closes the
	/// window, and Cancel restores the copies taken in ProcessOpen.
	/// </summary>
	private void ComponentItem_onClick (UIScenarioEditor_IconHolder iconHolder) {
		if (selectedIcon != null) {
			selectedIcon.Deselect ();
		}

		selectedIcon = iconHolder;
		selectedIcon.Select ();

		// The empty sprite is compared by reference to the cached instance, not by name.
		if (iconHolder.icon == UIScenarioEditor_CacheManager.instance.emptyIcon) {
			if (param.iconProperty != null) {
				param.iconProperty.Reset ();
			} else if (param.tech != null) {
				switch (currentTechSubType) {
					case TechSubType.OverlayIcon:
						param.tech.graphicOverlay.Reset ();
						break;
					case TechSubType.Numeral:
						param.tech.techOverlay.Reset ();
						break;
				}
			}
			RefreshPreview ();
		} else {
			if (param.iconProperty != null) {
				param.iconProperty.SetValue (selectedIcon.icon.name);
			} else if (param.tech != null) {
				switch (currentTechSubType) {
					case TechSubType.HexColour:
						HexType hexVal = hexNameConversions [selectedIcon.icon.name];
						param.tech.hexType.SetValue (hexVal.ToString ());
						break;
					case TechSubType.TraitIcon:
						param.tech.baseGraphic.SetValue (selectedIcon.icon.name);
						break;
					case TechSubType.OverlayIcon:
						param.tech.graphicOverlay.SetValue (selectedIcon.icon.name);
						break;
					case TechSubType.Numeral:
						param.tech.techOverlay.SetValue (selectedIcon.icon.name);
						break;
				}
				RefreshPreview ();
			}
		}
	}

	/// <summary>
	/// Enables every tab, then disables only the clicked one, so the disabled tab marks the current
	/// selection. For tech, the tab's position in the list becomes currentTechSubType. Upload is
	/// offered only on tabs 1 and 2 (trait and overlay), the only sub-types OnCompleteProcessImage
	/// handles.
	/// </summary>
	private void SelectTab (Button tabButton) {
		for (int i = 0; i < tabButtons.Count; i ++) {
			tabButtons [i].interactable = true;
			if (param.iconType == IconType.Tech && tabButton == tabButtons [i]) {
				currentTechSubType = (UIScenarioEditor_ChooseIcon_Window.TechSubType)i;
			}
		}
		tabButton.interactable = false;
		if (param.iconType == IconType.Tech) {
			uploadBtn.gameObject.SetActive (tabButton == tabButtons [1] || tabButton == tabButtons [2]);
		}
		DrawIcons ();
	}

	/// <summary>
	/// Wraps the real work in a loading overlay; the overlay runs onProcessFunc, which then
	/// processes the file data.
	/// </summary>
	public void OnProcessImage (string fileData) {
		WindowManager.instance.OpenWindowOverlay<UploadImageLoadingWindow> (new UploadImageLoadingWindowParams {
			onProcessFunc = () => {
				OnCompleteProcessImage (fileData);
			}
		});
	}

	/// <summary>
	/// Expects fileData such as "128||128||&lt;path&gt;": width, height, then file path. Empty
	/// entries are dropped, so fewer than three parts make indexing throw. A number that fails to
	/// parse becomes 0.
	/// </summary>
	public void OnCompleteProcessImage (string fileData) {
		Debug.Log ("SCM - [IconSelect].DoProcessImage - fileData:" + fileData);

		// data setup
		string[] fileDataSplit = fileData.Split (new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
		int texWidth = 0;
		int texHeight = 0;
		string filePath = fileDataSplit [2];
		int.TryParse (fileDataSplit [0], out texWidth);
		int.TryParse (fileDataSplit [1], out texHeight);

		Texture2D newTex = null;
		Debug.Log ("SCM --- File.Exists(filePath):" + File.Exists (filePath));
		if (File.Exists (filePath)) {
			string filename = Path.GetFileName (filePath);
			byte[] rawFile = File.ReadAllBytes (filePath);

			// LoadImage then replaces the size and contents with the decoded image, so the parsed
			// width and height only matter for this first allocation.
			newTex = new Texture2D (texWidth, texHeight, TextureFormat.RGBA32, false, true);
			newTex.name = filename;
			newTex.LoadImage (rawFile, false);

			try {
				Debug.Log ("SCM --- tex name:" + newTex.name);
				if (param.iconProperty != null) {
					// The image is resized to the target property's own width and height before it
					// is stored.
					TextureScale.Bilinear (newTex, param.iconProperty.width, param.iconProperty.height);
					param.iconProperty.SetTexture (filePath, newTex);
				} else if (param.tech != null) {
					switch (currentTechSubType) {
						case TechSubType.TraitIcon:
							Debug.Log ("SCM --- tex dimensions:" + param.tech.baseGraphic.width + "," + param.tech.baseGraphic.height);
							TextureScale.Bilinear (newTex, param.tech.baseGraphic.width, param.tech.baseGraphic.height);
							param.tech.baseGraphic.SetTexture (filePath, newTex);
							break;
						case TechSubType.OverlayIcon:
							TextureScale.Bilinear (newTex, param.tech.graphicOverlay.width, param.tech.graphicOverlay.height);
							param.tech.graphicOverlay.SetTexture (filePath, newTex);
							break;
					}
					// Marks the scenario dirty and refreshes the preview only on the tech path.
					// For tech, the window stays open so other tabs can still be edited.
					ScenarioCreator.instance.currentScenario.SetDirty ();
					RefreshPreview ();
				}
			} catch (Exception e) {
				Debug.LogException (new Exception ("SCM - e:" + e + ", filename:" + filename));
			}

			// The file is deleted after reading, even when scaling or storing threw and was
			// logged.
			File.Delete (filePath);
		}

		// Icon-property uploads close the window one frame later, through the coroutine below.
		if (param.iconProperty != null) {
			StartCoroutine (DelayedCloseSelfCo ());
		}
	}

	private IEnumerator DelayedCloseSelfCo () {
		yield return null;
		CloseSelf ();
	}

	/// <summary>
	/// previewHex exists only when a tech is being edited, because ProcessOpen calls CreatePreview
	/// only in that case.
	/// </summary>
	private void RefreshPreview () {
		previewHex.UpdateTech (param.tech);
	}

	private void CreatePreview () {
		// Uses the second pooled tech hex; it is parented under iconHolder and reset in position
		// and scale so it sits at the holder's origin.
		previewHex = UIScenarioEditor_CacheManager.instance.techHexes [1];
		previewHex.transform.SetParent (iconHolder);
		previewHex.transform.localPosition = Vector3.zero;
		previewHex.transform.localScale = Vector3.one;
		previewHex.gameObject.SetActive (true);
		RefreshPreview ();
	}

	/// <summary>
	/// Returns both pools to the cache before the base class finishes tearing down the window.
	/// </summary>
	internal override void FinaliseDestroy () {
		UIScenarioEditor_CacheManager.instance.ResetIconHolders ();
		UIScenarioEditor_CacheManager.instance.ResetTechHexes ();
		base.FinaliseDestroy ();
	}

	// protected
	protected override IEnumerator ProcessOpen (WindowParams parameters, int dir) {
		// The parameters must be this window's own type. If iconProperty is null, a tech is
		// assumed, since its fields are read without a check.
		param = parameters as UIScenarioEditor_ChooseIcon_WindowParams;
		// Kept so Cancel can restore them: the icon property, or the tech's icons and hex colour.
		originalIcons = param.iconProperty != null ? new IconProperty[] { param.iconProperty } : new IconProperty[] { param.tech.baseGraphic, param.tech.graphicOverlay, param.tech.techOverlay };
		originalIconNames = Array.ConvertAll (originalIcons, icon => icon.value);
		originalTextures = Array.ConvertAll (originalIcons, icon => icon.texture);
		if (param.tech != null) {
			originalHexType = param.tech.hexType.value;
		}

		// InitTabs must run before SelectTab, which re-enables the tab buttons that InitTabs
		// disabled. SelectTab already draws the icons, and DrawIcons runs again after it.
		InitTabs ();
		SelectTab (tabButtons [0]);

		DrawIcons ();

		if (param.tech != null) {
			CreatePreview ();
		}

		return base.ProcessOpen (parameters, dir);
	}

	// button action
	public void ClickCancel () {
		for (int i = 0; i < originalIcons.Length; i ++) {
			originalIcons [i].SetValue (originalIconNames [i], originalTextures [i]);
		}
		if (param.tech != null) {
			param.tech.hexType.SetValue (originalHexType);
		}
		CloseSelf ();
	}

	/// <summary>
	/// Only the overlay and numeral tabs are cleared to an empty value; on other tabs this only
	/// refreshes the preview.
	/// </summary>
	public void ClickClear () {
		switch (currentTechSubType) {
			case TechSubType.OverlayIcon:
				param.tech.graphicOverlay.SetValue (string.Empty);
				break;
			case TechSubType.Numeral:
				param.tech.techOverlay.SetValue (string.Empty);
				break;
		}
		RefreshPreview ();
	}

	public void ClickConfirm () {
		CloseSelf ();
	}

	public void ClickHelp () {
		switch (param.iconType) {
			case IconType.Tech:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams {
					message = CLocalisationManager.GetText ("Help_SCM_ChooseIcon_Tech")
				});
				break;
			case IconType.Scenario:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams {
					message = CLocalisationManager.GetText ("Help_Meta_Scenario_Icon")
				});
				break;
			case IconType.CustomWin:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams {
					message = CLocalisationManager.GetText ("Help_Meta_End_Message_Icon")
				});
				break;
			case IconType.EventNewsIcon:
				WindowManager.instance.OpenWindowOverlay<TooltipWindow> (new TooltipWindowParams {
					message = CLocalisationManager.GetText ("Help_Events_News_Popup_Icon")
				});
				break;
		}
	}

	public void ClickTab1 () {
		SelectTab (tabButtons [0]);
	}

	public void ClickTab2 () {
		SelectTab (tabButtons [1]);
	}

	public void ClickTab3 () {
		SelectTab (tabButtons [2]);
	}

	public void ClickTab4 () {
		SelectTab (tabButtons [3]);
	}

	public void ClickUpload () {
		// Sends the picker request through the current activity, naming this GameObject and
		// "OnProcessImage" as where the chosen file's data should be sent.
		ScenarioCreator.instance.currentActivity.Call ("selectImage", "Choose a scenario icon", gameObject.name, "OnProcessImage");
	}
}
