// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object, with
// Destroy and Instantiate (a copy of an object with its children, components and serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return instanceId; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>
		/// With no delay, a GameObject or Component goes at once here, and DestroyImmediate does
		/// the same; in Unity, Destroy takes effect only after the current frame's updates.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) { PlayerLoop.After(t, () => Destroy(obj)); return; }
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Transform tr) tr.gameObject.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DestroyImmediate(Object obj) { Destroy(obj); }

		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }

		/// <summary>
		/// worldPositionStays is ignored: the clone is always parented with its local values kept,
		/// as Unity does only when the flag is false.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return (T)Clone(original, parent);
		}

		public static Object Instantiate(Object original) { return Clone(original, null); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in GameObject.all)
				if (go.activeInHierarchy)
				{
					var c = go.GetComponent(typeof(T));
					if (c != null) return c as T;
				}
			return null;
		}

		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original is GameObject g ? g : original is Component c ? c.gameObject : null;
			if (sourceGo == null)
			{
				var copy = (Object)original.MemberwiseClone();
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(sourceGo, map, pairs);
			root.name = sourceGo.name + "(Clone)";
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			root.Awaken();
			if (original is GameObject) return root;
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name, src.transform is RectTransform, false);
			dst.activeSelfInternal = src.activeSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, dst.transform));
			foreach (var comp in src.components)
			{
				if (comp is Transform) continue;
				var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
				dst.Attach(copy);
				map[comp] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(comp, copy));
			}
			foreach (var child in src.transform.children)
			{
				var cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.SetParentInternal(dst.transform);
			}
			return dst;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) return !f.IsDefined(typeof(NotCopiedAttribute), true);
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledInternal = sb.enabledInternal;
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
				}
			}
		}

		static object CopyValue(object v, Type declared, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || typeof(Delegate).IsAssignableFrom(t)) return v;
			if (t.IsArray)
			{
				var a = (Array)v;
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) nl.Add(CopyValue(item, t.GetGenericArguments()[0], map));
				return nl;
			}
			if (t.IsValueType) return v;
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				object copy;
				try { copy = Activator.CreateInstance(t, true); } catch (MissingMethodException) { return v; }
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}

	/// <summary>Marks a stand-in field that Instantiate leaves to the copy's own initialiser.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal sealed class NotCopiedAttribute : Attribute { }
}
