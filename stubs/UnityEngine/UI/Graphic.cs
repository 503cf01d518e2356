// Stands in for the Unity engine: Graphic and MaskableGraphic, the drawn UI components (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
