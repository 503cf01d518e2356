// Stands in for the Unity engine: the data that the event system hands to the pointer handlers.
namespace UnityEngine.EventSystems
{
	public abstract class AbstractEventData
	{
		public virtual void Use() { }
	}

	public class BaseEventData : AbstractEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Camera pressEventCamera { get; internal set; }
	}
}
