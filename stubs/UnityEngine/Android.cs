// Stands in for the Unity engine's Android bridge and the device behind it: the activity answers
// the calls that src/ makes. Storage is Application.persistentDataPath; billing answers unpaid
// (an empty receipt); the game app is not installed; share calls copy the file into share/;
// the file pickers wait for the player's `pick FILE`; answers come back by UnitySendMessage.
using System;
using System.IO;

namespace UnityEngine
{
	public struct jvalue { }

	public static class AndroidJNI
	{
		public static IntPtr FindClass(string name) { return Device.Handle(name); }
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return Device.Handle("file:" + Application.persistentDataPath); }
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return Device.Name(obj).Substring("file:".Length); }
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) { return Device.Handle(methodName); }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Dispose() { }

		public IntPtr GetRawObject() { return Device.Handle(className); }

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("activity");
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Device.Call(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			object result = Device.Call(methodName, args);
			if (result == null && typeof(T) == typeof(AndroidJavaObject)) result = this;
			return result is T t ? t : default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>The device on this machine.</summary>
	public static class Device
	{
		static readonly System.Collections.Generic.List<string> handles = new System.Collections.Generic.List<string> { "" };

		internal static IntPtr Handle(string name)
		{
			handles.Add(name);
			return new IntPtr(handles.Count - 1);
		}

		internal static string Name(IntPtr handle) { return handles[handle.ToInt32()]; }

		/// <summary>The picker waiting for a file: the GameObject and method to answer, and whether it wants an image.</summary>
		public static string pickTarget, pickMethod;
		static bool pickImage;

		public static string ShareFolder { get { return Path.Combine(Application.persistentDataPath, "share"); } }

		internal static object Call(string method, object[] args)
		{
			Console.WriteLine("Device: " + method);
			switch (method)
			{
				case "loadReceiptSigData": UnitySendMessage("ScenarioCreator", "OnReceiptSigDataLoaded", ""); return null;
				case "loadReceiptSignature": UnitySendMessage("ScenarioCreator", "OnReceiptSignatureLoaded", ""); return null;
				case "launchScenario": return false;
				case "shareScenario":
					return Share(Path.Combine((string)args[0], "scenarios"), (string)args[1]);
				case "shareTranslationFile":
					return Share(Path.Combine(Application.persistentDataPath, "scenarios"), Path.GetFileNameWithoutExtension((string)args[0]));
				case "selectImage":
				case "selectTranslationFile":
					pickImage = method == "selectImage";
					pickTarget = (string)args[1];
					pickMethod = (string)args[2];
					return null;
				default: return null;
			}
		}

		static bool Share(string folder, string name)
		{
			if (!Directory.Exists(folder)) return false;
			foreach (var file in Directory.GetFiles(folder, name + ".*"))
			{
				Directory.CreateDirectory(ShareFolder);
				File.Copy(file, Path.Combine(ShareFolder, Path.GetFileName(file)), true);
				Console.WriteLine("Device: shared " + Path.GetFileName(file));
				return true;
			}
			return false;
		}

		/// <summary>Answers the open file picker with a file of this machine; false when none is open.</summary>
		public static bool Pick(string path)
		{
			if (pickTarget == null) return false;
			string target = pickTarget, method = pickMethod;
			pickTarget = pickMethod = null;
			path = Path.GetFullPath(path);
			string answer = path;
			if (pickImage)
			{
				var tex = new Texture2D(2, 2);
				if (File.Exists(path)) tex.LoadImage(File.ReadAllBytes(path));
				answer = tex.width + "||" + tex.height + "||" + path;
			}
			UnitySendMessage(target, method, answer);
			return true;
		}

		public static void UnitySendMessage(string gameObject, string method, string message)
		{
			var go = GameObject.Find(gameObject);
			if (go != null) go.SendMessage(method, message);
		}
	}
}
