// Stands in for the Unity engine: ScrollRect, a scrolled view over its content (nothing scrolls).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		float m_VerticalNormalizedPosition = 1f;

		/// <summary>The scroll position from 0 (bottom) to 1 (top).</summary>
		public float verticalNormalizedPosition { get { return m_VerticalNormalizedPosition; } set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); } }
	}
}
