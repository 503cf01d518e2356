// Stands in for the Unity engine's prefabs and scene files, which are not here: a template is
// built from the component class named in the path. Its serialized fields of a component or
// GameObject type get an object of that type named after the field: a child, or, for an item
// prefab (a field named ...Pfb or ...Prefab, which the code hands to Instantiate), an inactive
// template of its own. As in Unity, serialized arrays, lists, strings and [Serializable] class
// fields are never null, and art that is missing is blank. An Animator field stays empty: the start
// gives an animator controller to the prefabs that have one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Prefabs
	{
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

		/// <summary>The component class of that name in the loaded assemblies, or null.</summary>
		public static Type FindType(string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) return t;
			}
			return null;
		}

		/// <summary>The template of the prefab at that path (the last part names its component class), made once.</summary>
		internal static GameObject Load(string path)
		{
			if (templates.TryGetValue(path, out var made)) return made;
			var type = FindType(path.Substring(path.LastIndexOf('/') + 1));
			if (type == null) return null;
			made = Template(type, path.Substring(path.LastIndexOf('/') + 1));
			templates[path] = made;
			return made;
		}

		/// <summary>An inactive GameObject with a component of that type, its fields filled.</summary>
		public static GameObject Template(Type type, string name)
		{
			var go = new GameObject(name, true, false);
			go.activeSelfInternal = false;
			var c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
			Fill(c, 0);
			return go;
		}

		/// <summary>Gives each serialized field of the object that is still empty a value, as a scene file would.</summary>
		public static void Fill(object target, int depth)
		{
			var go = (target as Component)?.gameObject;
			for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Object.IsSerialized(f) || f.GetValue(target) != null && !(f.FieldType == typeof(string))) continue;
					if (f.FieldType == typeof(string)) { if (f.GetValue(target) == null) f.SetValue(target, ""); continue; }
					var v = Make(f.FieldType, f.Name, go, depth);
					if (v != null) f.SetValue(target, v);
				}
			}
		}

		static object Make(Type ft, string name, GameObject owner, int depth)
		{
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (ft == typeof(Sprite)) return Sprite.Blank(name);
			if (ft == typeof(Texture2D) || ft == typeof(Texture)) return new Texture2D(4, 4) { name = name };
			if (ft == typeof(Material) || ft == typeof(Font) || ft == typeof(AudioClip)) { var o = (Object)Activator.CreateInstance(ft); o.name = name; return o; }
			// An animator controller is the prefab's own choice: the start gives one to the windows that have it.
			if (ft == typeof(Animator)) return null;
			bool isObject = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft);
			if (isObject && owner != null && depth < 4 && !ft.IsAbstract)
			{
				bool prefab = name.EndsWith("Pfb") || name.EndsWith("Prefab") || name.EndsWith("prefab");
				var child = new GameObject(name, true, false);
				if (prefab) child.activeSelfInternal = false;
				else child.transform.SetParentInternal(owner.transform);
				if (ft == typeof(GameObject)) return child;
				var c = typeof(Transform).IsAssignableFrom(ft) ? child.transform : child.AddComponent(ft);
				if (c is UI.Button) child.AddComponent<UI.Image>(); // a button control carries its image, as Unity makes it
				Fill(c, depth + 1);
				return c;
			}
			if (!isObject && !ft.IsAbstract && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null && depth < 4)
			{
				var o = Activator.CreateInstance(ft);
				Fill(o, depth + 1);
				return o;
			}
			return null;
		}
	}
}
