/*
 * Shows a tech's icon by borrowing a shared tech hex from the editor cache and parenting it under
 * this component. Changing it opens the icon chooser. Reset hands the hexes back to the cache.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_TechIconEdit : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;
	public Transform iconHolder;

	private TechIconProperty property;
	private TechHex techHex;

	// Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((TechIconProperty)property);
		CreateIcon();
		base.Init(property);
	}

	private void CreateIcon()
	{
		// Always takes the first cached hex, moving it under this holder at zero offset and unit
		// scale.
		techHex = UIScenarioEditor_CacheManager.instance.techHexes[0];

		techHex.transform.SetParent(iconHolder);
		techHex.transform.localPosition = Vector3.zero;
		techHex.transform.localScale = Vector3.one;

		techHex.gameObject.SetActive(true);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		mainLbl.text = CLocalisationManager.GetText(property.textId);
		techHex.UpdateTech(property.tech);
	}

	public override void Reset()
	{
		// Resets the cache's hexes before the base reset.
		UIScenarioEditor_CacheManager.instance.ResetTechHexes();
		base.Reset();
	}

	public void ClickChange()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_ChooseIcon_Window>(new UIScenarioEditor_ChooseIcon_WindowParams
			{
				tech = property.tech,
				iconType = Game.IconType.Tech,
				closeFunc = delegate
				{
					// The hex is taken and reparented again before Refresh, so the update lands on
					// a hex under this holder.
					CreateIcon();
					Refresh();
				}
			});
	}
}
