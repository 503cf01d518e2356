// Stands in for the Unity engine: Image, a UI graphic showing a sprite.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
		}
	}
}
