// Stands in for NGUI's EventDelegate script (the outside EventDelegate.cs of the Unity project):
// a list of callbacks that a variable handle runs when a variable is picked.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	/// <summary>
	/// Replaces whatever the list held with this one callback.
	/// </summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>
	/// Adds the callback unless the list already holds it.
	/// </summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate existing in list)
		{
			if (existing.callback == callback)
			{
				return existing;
			}
		}

		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// <summary>
	/// Runs the callbacks in list order.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			list[i].callback();
		}
	}
}
