using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExt
{
	/// <summary>
	/// Runs the routine on obj. Value holds the first yielded T, or rethrows an exception raised
	/// inside the routine.
	/// </summary>
	public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
	{
		Coroutine<T> coroutineObj = new Coroutine<T>();
		coroutineObj.coroutine = obj.StartCoroutine(coroutineObj.InternalRoutine(coroutine));
		return coroutineObj;
	}

	//---------------------------------------------------------------------------------------//
	/**
     * This function is a wrapper for Instantiate to create new instances of an object.
     * It works in the same way as Object.Instantiate, with the extra that it sets the _passedIn_ object's active state
     * to 'isInitiallyVisible' before duplicating it, so the newly created object starts in that same state.
     * @param prefab
     * @param isInitiallyVisible
     */
	public static T CustomInstantiate<T>(this MonoBehaviour obj, T prefab, bool isInitiallyVisible = true) where T : MonoBehaviour
	{
		// This changes the active state of the prefab itself, not just the copy, and that state
		// stays on the prefab afterwards.
		prefab.gameObject.SetActive(isInitiallyVisible);

		return (T)GameObject.Instantiate(prefab);
	}
}

public class Coroutine<T>
{
	private T returnVal;
	private Exception e;
	public Coroutine coroutine;

	public T Value
	{                                    
		get                                    
		{                                            
			if (e != null) throw e;                                            
			return returnVal;                                    
		}                            
	}

	/// <summary>
	/// Steps the wrapped routine by hand so exceptions can be caught. The try cannot wrap a yield,
	/// so Current is yielded outside it.
	/// </summary>
	public IEnumerator InternalRoutine(IEnumerator coroutine)
	{
		while (true)
		{
			try
			{
				if (!coroutine.MoveNext()) break;
			}
			catch (Exception e)
			{
				this.e = e;
				break;
			}

			object yielded = coroutine.Current;
			// Only an exact type match is captured. A subclass of T, null or any other value is
			// passed on to Unity as a normal yield.
			if (yielded != null && yielded.GetType() == typeof(T))
			{
				returnVal = (T)yielded;
				// Stops at the first T. Any code after that yield in the wrapped routine never
				// runs.
				yield break;
			}

			yield return coroutine.Current;
		}
	}
}
