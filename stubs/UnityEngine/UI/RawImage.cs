// Stands in for the Unity engine: RawImage, a UI graphic showing a texture.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}
}
