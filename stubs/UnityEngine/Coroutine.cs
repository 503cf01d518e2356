// Stands in for the Unity engine: coroutines and what they yield (null, WaitForSeconds, nested
// IEnumerator and Coroutine, CustomYieldInstruction such as WWW).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitingOn;
		Coroutine waiter;
		float waitUntil;
		int waitFrame = -1;
		internal bool done;
		internal string methodName;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Stop() { done = true; stack.Clear(); }

		/// <summary>True while it waits on no more than a frame, a short wait or an outside answer.</summary>
		internal bool IsBusy(float horizon)
		{
			if (done) return false;
			if (waitingOn is CustomYieldInstruction) return true;
			if (waitingOn is Coroutine c) return c.done;
			return waitUntil - Time.time <= horizon;
		}

		internal void Step()
		{
			while (!done)
			{
				if (waitFrame >= Time.frameCount) return;
				if (Time.time < waitUntil) return;
				if (waitingOn is Coroutine c && !c.done) return;
				if (waitingOn is CustomYieldInstruction y && y.keepWaiting) return;
				waitingOn = null;
				var top = stack.Peek();
				bool moved = false;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); owner.coroutines.Remove(this); return; }
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { done = true; owner.coroutines.Remove(this); if (waiter != null && !waiter.owner.destroyed && waiter.owner.gameObject.activeInHierarchy) waiter.Step(); return; }
					continue;
				}
				object current = top.Current;
				// WaitForEndOfFrame is treated like null here and resumes on a later frame's
				// coroutine pass; Unity resumes it after the rendering of the same frame.
				if (current == null || current is WaitForEndOfFrame) { waitFrame = Time.frameCount; return; }
				if (current is WaitForSeconds w) { waitUntil = Time.time + w.seconds; return; }
				if (current is Coroutine || current is CustomYieldInstruction) { waitingOn = current; if (current is Coroutine child) child.waiter = this; continue; }
				if (current is IEnumerator e2) { stack.Push(e2); continue; }
				waitFrame = Time.frameCount;
				return;
			}
		}
	}

	/// <summary>The engine's frame loop: Start and Update of every live behaviour, coroutines and timed calls, on simulated time.</summary>
	public static class PlayerLoop
	{
		public const float FrameTime = 1f / 30f;
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<Timer> timers = new List<Timer>();

		class Timer { public float at; public Action action; public object owner; }

		internal static void Register(Behaviour b) { behaviours.Add(b); }
		internal static void Unregister(Behaviour b) { behaviours.Remove(b); }

		internal static void After(float seconds, Action action, object owner = null)
		{
			timers.Add(new Timer { at = Time.time + seconds, action = action, owner = owner });
		}

		internal static void Cancel(object owner)
		{
			timers.RemoveAll(t => t.owner == owner);
		}

		internal static void Guard(Behaviour b, Action action)
		{
			try { action(); }
			catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			// Every frame advances simulated time by the fixed FrameTime and runs only Start,
			// Update, coroutines, timed calls and LateUpdate; unlike Unity it never calls
			// FixedUpdate or OnGUI.
			Time.Advance(FrameTime);
			foreach (var b in behaviours.ToArray())
			{
				if (b.destroyed || !b.isActiveAndEnabled || b.started) continue;
				b.started = true;
				var start = Behaviour.FindMethod(b.GetType(), "Start", Type.EmptyTypes);
				if (start == null) continue;
				object result = null;
				Guard(b, () => result = start.Invoke(b, null));
				if (result is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.isActiveAndEnabled) b.Message("Update");
			foreach (var b in behaviours.ToArray())
				if (b is MonoBehaviour mb && !b.destroyed && b.gameObject.activeInHierarchy)
					foreach (var co in mb.coroutines.ToArray()) co.Step();
			foreach (var t in timers.ToArray())
				if (t.at <= Time.time && timers.Remove(t)) t.action();
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.isActiveAndEnabled) b.Message("LateUpdate");
		}

		/// <summary>True while something will happen within the horizon: a behaviour not yet started, a coroutine or timed call due, or a component that says it is busy.</summary>
		public static bool IsBusy(float horizon)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (b.destroyed || !b.isActiveAndEnabled) continue;
				if (!b.started) return true;
				if (b is MonoBehaviour mb)
				{
					foreach (var co in mb.coroutines) if (co.IsBusy(horizon)) return true;
					if (Busy != null && Busy(mb)) return true;
				}
			}
			foreach (var t in timers) if (t.at - Time.time <= horizon) return true;
			return false;
		}

		/// <summary>Lets a host say that a component is still at work (a tween running, say).</summary>
		public static Func<MonoBehaviour, bool> Busy;

		/// <summary>Runs frames for that much simulated time.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end) Frame();
		}

		internal static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToArray())
			{
				var m = b.destroyed || !b.isActiveAndEnabled ? null : Behaviour.FindMethod(b.GetType(), "OnApplicationPause", new[] { typeof(bool) });
				if (m != null) Guard(b, () => m.Invoke(b, new object[] { paused }));
			}
		}

		internal static void Quit()
		{
			foreach (var b in behaviours.ToArray())
				if (!b.destroyed && b.isActiveAndEnabled) b.Message("OnApplicationQuit");
		}
	}
}
