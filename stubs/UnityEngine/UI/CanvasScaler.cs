// Stands in for the Unity engine: CanvasScaler, which scales a canvas to the screen.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
	}
}
