// Stands in for the Unity engine: Component, Behaviour and MonoBehaviour with their lifecycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines and CancelInvoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectInternal;

		public GameObject gameObject { get { return gameObjectInternal; } }
		public Transform transform { get { return gameObjectInternal.transform; } }
		public override string name { get { return gameObjectInternal.name; } set { gameObjectInternal.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool enabledInternal = true;
		internal bool awoken, onEnabled, started;

		public bool enabled
		{
			get { return enabledInternal; }
			set
			{
				if (enabledInternal == value) return;
				enabledInternal = value;
				if (gameObjectInternal == null || !gameObject.activeInHierarchy) return;
				if (value) HierarchyChanged(true);
				else if (onEnabled) { onEnabled = false; Message("OnDisable"); }
			}
		}

		public bool isActiveAndEnabled { get { return enabledInternal && gameObjectInternal != null && gameObject.activeInHierarchy; } }

		internal void HierarchyChanged(bool active)
		{
			if (active)
			{
				if (!awoken) { awoken = true; PlayerLoop.Register(this); Message("Awake"); }
				if (enabledInternal && !onEnabled && !destroyed && gameObject.activeInHierarchy) { onEnabled = true; Message("OnEnable"); }
			}
			else
			{
				if (this is MonoBehaviour mb) mb.StopAllCoroutines();
				if (onEnabled) { onEnabled = false; Message("OnDisable"); }
			}
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			HierarchyChanged(false);
			if (awoken) Message("OnDestroy");
			destroyed = true;
			PlayerLoop.Unregister(this);
		}

		internal virtual void Message(string method)
		{
			var m = FindMethod(GetType(), method, Type.EmptyTypes);
			if (m != null) PlayerLoop.Guard(this, () => m.Invoke(this, null));
		}

		internal static MethodInfo FindMethod(Type t, string name, Type[] args)
		{
			for (; t != null && t != typeof(Behaviour); t = t.BaseType)
			{
				var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (m != null) return m;
			}
			return null;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// This stub starts the routine even when the object is inactive, whereas Unity logs an
		/// error and starts nothing then.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = FindMethod(GetType(), methodName, Type.EmptyTypes);
			// A name with no matching parameterless method throws here, since Invoke is called on
			// a null method; Unity logs that the coroutine couldn't be started instead.
			var co = StartCoroutine((IEnumerator)m.Invoke(this, null));
			co.methodName = methodName;
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in coroutines.ToArray())
				if (co.methodName == methodName) StopCoroutine(co);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.Stop();
			coroutines.Remove(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (var co in coroutines.ToArray()) co.Stop();
			coroutines.Clear();
		}

		public void CancelInvoke() { PlayerLoop.Cancel(this); }

		/// <summary>Calls a method by name with no argument or with the one given, as SendMessage does.</summary>
		internal bool CallByName(string methodName, object value)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName) continue;
					var ps = m.GetParameters();
					object result = null;
					if (ps.Length == 0) PlayerLoop.Guard(this, () => result = m.Invoke(this, null));
					else if (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) PlayerLoop.Guard(this, () => result = m.Invoke(this, new[] { value }));
					else if (ps.Length == 1 && value is IConvertible && ps[0].ParameterType.IsPrimitive) PlayerLoop.Guard(this, () => result = m.Invoke(this, new[] { Convert.ChangeType(value, ps[0].ParameterType) }));
					else continue;
					if (result is IEnumerator e) StartCoroutine(e);
					return true;
				}
			}
			return false;
		}
	}
}
