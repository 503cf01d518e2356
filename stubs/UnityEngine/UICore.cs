// Stands in for the Unity engine: the UnityEngine types that only the UI uses.
namespace UnityEngine
{
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = screenPoint - (Vector2)rect.position;
			return true;
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = screenPoint;
			return true;
		}
	}
}
