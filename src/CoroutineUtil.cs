/*
 * Waits the given number of seconds in real time, so Time.timeScale has no effect.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
	public static IEnumerator WaitForRealSeconds(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}
