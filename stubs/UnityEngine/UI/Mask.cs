// Stands in for the Unity engine: Mask and RectMask2D, which clip their children (nothing is clipped).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Mask : UIBehaviour
	{
		[SerializeField] bool m_ShowMaskGraphic = true;

		public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }
	}

	public class RectMask2D : UIBehaviour
	{
	}
}
