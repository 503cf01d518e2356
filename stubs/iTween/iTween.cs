// Stands in for the iTween tweening script (the outside iTween.cs of the Unity project): only the
// members the app calls, ValueTo with the keys it passes, and Stop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInOutSine
	}

	private float time;
	private float from;
	private float to;
	private string onUpdate;
	private string onComplete;

	private float runningTime;
	private float percentage;
	private bool isRunning;

	/// <summary>
	/// Pairs of key and value, as iTween.Hash takes them.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	/// <summary>
	/// Moves a float from "from" to "to" over "time" seconds of game time, eased in and out on a
	/// sine (the one "easetype" there is), sending "onupdate" with the value each frame and
	/// "oncomplete" at the end, both to target.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.time = Convert.ToSingle(args["time"]);
		tween.from = Convert.ToSingle(args["from"]);
		tween.to = Convert.ToSingle(args["to"]);
		tween.onUpdate = args["onupdate"] as string;
		tween.onComplete = args["oncomplete"] as string;
		tween.isRunning = true;
	}

	/// <summary>
	/// Ends every tween on target; none of them sends anything more.
	/// </summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.isRunning = false;
			Destroy(tween);
		}
	}

	private void Update()
	{
		if (!isRunning)
		{
			return;
		}

		if (percentage < 1f)
		{
			SendUpdate(from + (to - from) * 0.5f * (1f - (float)Math.Cos(Math.PI * percentage)));
			runningTime += Time.deltaTime;
			percentage = time > 0f ? runningTime / time : 1f;
		}
		else
		{
			isRunning = false;
			SendUpdate(to);
			Destroy(this);
			if (onComplete != null)
			{
				gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void SendUpdate(float value)
	{
		if (onUpdate != null)
		{
			gameObject.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
