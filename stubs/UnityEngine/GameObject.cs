// Stands in for the Unity engine: GameObject, a named node of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfInternal = true;

		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, true) { }

		public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)), true)
		{
			foreach (var t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool rect, bool awaken)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			Attach(transform);
			all.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObjectInternal = this;
			components.Add(c);
		}

		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public bool activeSelf { get { return activeSelfInternal; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfInternal) return false;
				var p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfInternal == value) return;
			bool before = activeInHierarchy;
			activeSelfInternal = value;
			bool after = activeInHierarchy;
			if (before != after) HierarchyActiveChanged(after);
		}

		internal void HierarchyActiveChanged(bool nowActive)
		{
			if (!nowActive) TreeChanged(false);
			else Awaken();
		}

		/// <summary>Runs Awake and OnEnable on the components of this active tree that have not had them, or OnDisable when it goes inactive.</summary>
		internal void Awaken() { TreeChanged(activeInHierarchy); }

		void TreeChanged(bool active)
		{
			foreach (var c in components.ToArray())
			{
				if (c is Behaviour b) b.HierarchyChanged(active);
			}
			foreach (var child in transform.children.ToArray())
				if (child.gameObject.activeSelfInternal) child.gameObject.TreeChanged(active);
		}

		/// <summary>
		/// RequireComponent is honoured here, but DisallowMultipleComponent is not: a second copy
		/// of such a component is added, where Unity refuses it.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour b && activeInHierarchy) b.HierarchyChanged(true);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components)
				if (c is T t) list.Add(t);
			foreach (var child in go.transform.children)
				Collect(child.gameObject, includeInactive, list);
		}

		/// <summary>
		/// Only whole names are matched here; Unity's Find also accepts a path through the
		/// hierarchy separated by slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var go in all)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && mb.CallByName(methodName, value)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Behaviour b) b.DestroyNow();
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (var c in components.ToArray())
			{
				if (c is Behaviour b) b.DestroyNow();
				c.destroyed = true;
			}
			transform.SetParentInternal(null);
			destroyed = true;
			all.Remove(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
