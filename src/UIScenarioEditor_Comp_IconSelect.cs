/*
 * Shows an icon property as a localised title and a picture, and opens the icon chooser to change
 * it. Custom icons are drawn from a texture in a RawImage, and built-in icons from a cached sprite
 * in an Image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIScenarioEditor_Comp_IconSelect : UIScenarioEditor_CompCore
{
	public TextMeshProUGUI mainLbl;

	public RawImage mainRawImg;
	public Image mainImg;

	public Button changeBtn;

	private IconProperty property;

	//Called once to setup the components
	public override void Init(Property property)
	{
		this.property = ((IconProperty)property);
		base.Init(property);
	}

	//Called everytime the component gets flipped to.
	public override void Refresh()
	{
		// Both images are hidden first, so a missing texture or sprite leaves no stale picture
		// showing.
		mainRawImg.gameObject.SetActive(false);
		mainImg.gameObject.SetActive(false);
		mainLbl.text = CLocalisationManager.GetText(property.textId);

		if (property.IsCustom())
		{
			Texture2D tex = property.GetTexture();
			mainRawImg.gameObject.SetActive(tex != null);
			if (tex != null)
			{
				mainRawImg.texture = tex;
			}
		}
		else
		{
			// A value with no cached sprite returns null here, and the Image stays hidden.
			Sprite spr = UIScenarioEditor_CacheManager.instance.GetIcon(property.value);
			mainImg.gameObject.SetActive(spr != null);
			if (spr != null)
			{
				mainImg.sprite = spr;
			}
		}
	}

	public void ClickChange()
	{
		WindowManager.instance.OpenWindowOverlay<UIScenarioEditor_ChooseIcon_Window>(new UIScenarioEditor_ChooseIcon_WindowParams
		{
			iconType = property.iconType,
			iconProperty = property,
			closeFunc = delegate
			{
				Refresh();
			}
		});
	}
}
