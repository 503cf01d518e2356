// Stands in for the Unity engine: the plain components that src/ holds (audio, animator, camera,
// canvas, collider) and the physics ray that the map casts.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
	}

	public class Animator : Behaviour
	{
		/// <summary>The app's animator controller: the clip that a trigger plays ends with an animation event calling this function on the animator's object.</summary>
		public static readonly System.Collections.Generic.Dictionary<string, string> events = new System.Collections.Generic.Dictionary<string, string>();

		public void SetTrigger(string name)
		{
			string function;
			if (events.TryGetValue(name, out function))
				PlayerLoop.After(0f, () => { if (this != null) gameObject.SendMessage(function, null, SendMessageOptions.DontRequireReceiver); }, this);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
	}

	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class Collider2D : Behaviour
	{
		public bool OverlapPoint(Vector2 point) { return false; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { hit = default(RaycastHit); return false; }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { return 0; }
	}
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial;
	}
}

namespace UnityEngine
{
	[RequireComponent(typeof(Renderer))]
	public class TextMesh : Component
	{
		public string text;
		public Font font;
		public TextAnchor anchor;
		public int fontSize;
		public Color color;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
}
