// Stands in for the Unity engine's player: runs the frame loop and reads the user's commands,
// one a line, then prints the screen (the open windows with their texts, input fields, toggles
// and buttons, by their path of GameObject names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		static Transform screenRoot;

		/// <summary>Commands: call Type[#N].Method [arg], click PATH [X Y], type PATH TEXT, toggle PATH on|off, select PATH N (the N-th button under PATH), wait SECONDS, pick FILE, pause on|off (the app goes to the background or comes back), show, quit.
		/// Runs the scene whose windows are the children of screenRoot, with the commands read from input, printing to output. Returns the exit code.</summary>
		public static int Run(Transform windows, TextReader input, TextWriter output)
		{
			screenRoot = windows;
			PlayerLoop.Busy = mb => mb.GetType().Name == "iTween";
			Settle(output);
			output.Write(Screen());
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				output.WriteLine("> " + line);
				if (line == "quit")
				{
					PlayerLoop.Quit();
					return 0;
				}
				try { Execute(line, output); }
				catch (Exception e) { output.WriteLine("! " + e.Message); }
				Settle(output);
				output.Write(Screen());
			}
			return 0;
		}

		static readonly HashSet<Transform> seen = new HashSet<Transform>();

		/// <summary>Runs frames until the UI is idle, telling of each window that opens on the way.</summary>
		static void Settle(TextWriter output)
		{
			for (int i = 0; i < 100000 && PlayerLoop.IsBusy(5f); i++)
			{
				PlayerLoop.Frame();
				foreach (Transform w in screenRoot)
					if (w.gameObject.activeInHierarchy && seen.Add(w)) output.WriteLine("-- opened " + w.name);
			}
		}

		static void Execute(string line, TextWriter output)
		{
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (cmd)
			{
				case "show": break;
				case "wait": PlayerLoop.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
				case "pick": if (!Device.Pick(rest)) throw new Exception("no file picker is open"); break;
				case "call": Call(rest); break;
				case "pause": PlayerLoop.Pause(rest == "on"); break;
				case "click":
					{
						// A tap: the pointer goes down on the object (a button or any pointer handler, e.g. a grid tile), then clicks;
						// `click PATH X Y` taps that point of it (from its position).
						var parts = rest.Split(' ');
						float x = 0, y = 0;
						bool point = parts.Length > 2 && float.TryParse(parts[parts.Length - 2], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x)
							&& float.TryParse(parts[parts.Length - 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out y);
						if (point) rest = string.Join(" ", parts, 0, parts.Length - 2);
						var go = FindObject(rest, o => o.GetComponents<EventSystems.IPointerClickHandler>().Length + o.GetComponents<EventSystems.IPointerDownHandler>().Length > 0);
						var e = new EventSystems.PointerEventData { position = go.transform.TransformPoint(new Vector2(x, y)) };
						foreach (var h in go.GetComponents<EventSystems.IPointerDownHandler>()) h.OnPointerDown(e);
						foreach (var h in go.GetComponents<EventSystems.IPointerClickHandler>()) h.OnPointerClick(e);
						break;
					}
				case "toggle":
					{
						var parts = SplitLast(rest);
						Find<UI.Toggle>(parts[0]).isOn = parts[1] == "on";
						break;
					}
				case "select":
					{
						var parts = SplitLast(rest);
						var buttons = FindObject(parts[0], o => true).GetComponentsInChildren<UI.Button>();
						int n = int.Parse(parts[1]);
						if (n < 1 || n > buttons.Length) throw new Exception(parts[0] + " has " + buttons.Length + " buttons");
						buttons[n - 1].onClick.Invoke();
						break;
					}
				case "type":
					{
						string path = rest, text = "";
						Func<GameObject, bool> isInput = o => o.GetComponent<UI.InputField>() != null || o.GetComponent<TMPro.TMP_InputField>() != null;
						// The path ends at the first space after which an input field is found (paths may hold spaces).
						int s2 = rest.IndexOf(' ');
						while (s2 >= 0 && !ActiveObjects().Any(o => isInput(o) && PathEndsWith(PathOf(o), rest.Substring(0, s2)))) s2 = rest.IndexOf(' ', s2 + 1);
						if (s2 < 0) s2 = rest.IndexOf(' ');
						if (s2 >= 0) { path = rest.Substring(0, s2); text = rest.Substring(s2 + 1); }
						var go = FindObject(path, isInput);
						var f = go.GetComponent<UI.InputField>();
						if (!(f != null ? f.Type(text) : go.GetComponent<TMPro.TMP_InputField>().Type(text))) throw new Exception(path + " takes no typing now");
						break;
					}
				default: throw new Exception("unknown command: " + cmd);
			}
		}

		static string[] SplitLast(string s)
		{
			int i = s.LastIndexOf(' ');
			if (i < 0) throw new Exception("missing value");
			return new[] { s.Substring(0, i), s.Substring(i + 1) };
		}

		/// <summary>`call Type.Method [arg]` or `call Type#N.Method [arg]`: a public method of the active component of that type, as a button wired in the inspector calls it.</summary>
		static void Call(string rest)
		{
			int sp = rest.IndexOf(' ');
			string target = sp < 0 ? rest : rest.Substring(0, sp);
			string arg = sp < 0 ? null : rest.Substring(sp + 1);
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
			int index = 1;
			int hash = typeName.IndexOf('#');
			if (hash >= 0) { index = int.Parse(typeName.Substring(hash + 1)); typeName = typeName.Substring(0, hash); }
			var screenOrder = new Dictionary<Transform, int>();
			if (screenRoot != null) foreach (var t in screenRoot.GetComponentsInChildren<Transform>(true)) screenOrder[t] = screenOrder.Count;
			// The N-th in the order of the screen (pooled list items are made in another order); objects off the screen after them.
			var found = ActiveObjects().SelectMany(g => g.components).Where(c => c.GetType().Name == typeName && c is Behaviour b && b.enabled)
				.OrderBy(c => screenOrder.TryGetValue(c.transform, out int i) ? i : int.MaxValue).ToList();
			if (found.Count < index) throw new Exception("no active " + typeName + (index > 1 ? " #" + index : ""));
			var comp = found[index - 1];
			var m = comp.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1))
				?? throw new Exception(typeName + " has no public method " + method + (arg == null ? "()" : "(arg)"));
			object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			object result;
			try { result = m.Invoke(comp, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
			if (result is IEnumerator en) ((MonoBehaviour)comp).StartCoroutine(en);
		}

		static object Convert(string arg, Type t)
		{
			if (t == typeof(string)) return arg;
			if (t.IsEnum) return Enum.Parse(t, arg, true);
			if (t == typeof(bool)) return arg == "true" || arg == "on" || arg == "1";
			return System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		static IEnumerable<GameObject> ActiveObjects()
		{
			return GameObject.all.ToArray().Where(g => g.activeInHierarchy);
		}

		/// <summary>Its path of GameObject names below the windows; a name that active siblings share gets #N, its place among them.</summary>
		static string PathOf(GameObject go)
		{
			var names = new List<string>();
			for (var t = go.transform; t != null && t != screenRoot; t = t.parent)
			{
				string n = t.name;
				if (t.parent != null)
				{
					var same = t.parent.children.Where(c => c.name == n && c.gameObject.activeSelf).ToList();
					if (same.Count > 1) n += "#" + (same.IndexOf(t) + 1);
				}
				names.Insert(0, n);
			}
			return string.Join("/", names);
		}

		/// <summary>True when the path ends with the given names; a given name without #N stands for any of its siblings.</summary>
		static bool PathEndsWith(string full, string given)
		{
			var f = full.Split('/');
			var g = given.Split('/');
			if (g.Length > f.Length) return false;
			for (int i = 1; i <= g.Length; i++)
			{
				string a = f[f.Length - i], b = g[g.Length - i];
				if (a != b && (b.Contains('#') || a.Split('#')[0] != b)) return false;
			}
			return true;
		}

		/// <summary>The active object at that path that has what is wanted; the last one (the topmost window's) when there are several.</summary>
		static GameObject FindObject(string path, Func<GameObject, bool> has)
		{
			var matches = ActiveObjects().Where(g => has(g) && PathEndsWith(PathOf(g), path)).ToList();
			if (matches.Count == 0) throw new Exception("nothing active at " + path);
			return matches.Last();
		}

		static T Find<T>(string path) where T : Component
		{
			return FindObject(path, g => g.GetComponent<T>() != null).GetComponent<T>();
		}

		/// <summary>The open windows, each with the text of its texts, input fields, toggles and buttons.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			if (screenRoot == null) return "";
			foreach (Transform window in screenRoot)
			{
				if (!window.gameObject.activeInHierarchy) continue;
				sb.AppendLine("[" + window.name + "]");
				Describe(window, sb);
			}
			return sb.ToString();
		}

		static void Describe(Transform t, StringBuilder sb)
		{
			foreach (Transform child in t)
			{
				if (!child.gameObject.activeSelf) continue;
				var go = child.gameObject;
				string value = null;
				var input = go.GetComponent<UI.InputField>();
				var tmpInput = go.GetComponent<TMPro.TMP_InputField>();
				if (input != null) value = "input \"" + input.text + "\"";
				else if (tmpInput != null) value = "input \"" + tmpInput.text + "\"";
				else if (go.GetComponent<UI.Toggle>() != null) value = "toggle " + (go.GetComponent<UI.Toggle>().isOn ? "on" : "off");
				else if (go.GetComponent<UI.Button>() != null) value = "button" + (go.GetComponent<UI.Button>().interactable ? "" : " (off)");
				else if (go.GetComponent<TMPro.TMP_Text>() != null && !string.IsNullOrEmpty(go.GetComponent<TMPro.TMP_Text>().text)) value = "\"" + go.GetComponent<TMPro.TMP_Text>().text + "\"";
				else if (go.GetComponent<UI.Text>() != null && !string.IsNullOrEmpty(go.GetComponent<UI.Text>().text)) value = "\"" + go.GetComponent<UI.Text>().text + "\"";
				if (value != null) sb.AppendLine("  " + PathOf(go).Substring(PathOf(go).IndexOf('/') + 1) + ": " + value.Replace("\n", "\\n"));
				if (input == null && tmpInput == null) Describe(child, sb);
			}
		}
	}
}
