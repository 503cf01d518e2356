/*
 * Replaces a TextMeshPro label's text with the localised text for id on each enable and records it
 * as CurrentText. The other public setters run the stored original text through localisation while
 * the component is enabled, and show it unchanged otherwise.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class UGUIAutoTranslate : MonoBehaviour {
	private TextMeshProUGUI mainLbl;
	public string id;
	private string originalLabelText;
	private string lastTranslation;

	void Awake() {

	}
	
	private TextMeshProUGUI GetMainLbl() {
		if (mainLbl == null) {
			mainLbl = GetComponent<TextMeshProUGUI>();
		}
		return mainLbl;
	}

	void OnEnable() {
		AutoTranslate();
	}

	private void AutoTranslate() {
		// This stores the label's current text as the original; the id lookup below then
		// overwrites the label.
		CaptureInitialText();

		ScenarioCreator.instance.CheckCJKTextField(GetMainLbl());
		GetMainLbl().text = CLocalisationManager.GetText(id, false, string.Empty);
		lastTranslation = GetMainLbl().text;
	}

	public string CurrentText {
		get {
			return lastTranslation;
		}
	}

	public void SetInitialText(string newText) {
		originalLabelText = newText;

		var text = this.enabled ? CLocalisationManager.GetText(originalLabelText, false, string.Empty) : originalLabelText;
		GetMainLbl().text = text;
		lastTranslation = text;
	}

	/// <summary>
	/// AutoTranslate resets originalLabelText through CaptureInitialText, so the earlier value is
	/// saved first and restored when it is non-null.
	/// </summary>
	public void UseOriginalLabel() {
        var original = originalLabelText;
        AutoTranslate();
        if (original != null) {
            originalLabelText = original;
        }
        var text = this.enabled ? CLocalisationManager.GetText(originalLabelText, false, string.Empty) : originalLabelText;
		GetMainLbl().text = text;
		lastTranslation = text;
	}

	public void CaptureInitialText() {
		originalLabelText = GetMainLbl().text;

		var text = this.enabled ? CLocalisationManager.GetText(originalLabelText, false, string.Empty) : originalLabelText;
		GetMainLbl().text = text;
		lastTranslation = text;
	}
}
