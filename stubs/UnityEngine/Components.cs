// Stands in for the Unity engine: the plain components that src/ holds (audio, animator, camera,
// canvas, colliders) and the physics ray that the map casts.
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
		/// <summary>An orthographic camera looking along z with the screen's centre on its axis, a world unit a pixel; z is the distance in front of it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z); }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1)); }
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

	/// <summary>A box around its object's position, unrotated and unscaled.</summary>
	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>How far along the ray it enters the box; false when it misses or starts inside.</summary>
		internal bool Hit(Ray ray, out float distance)
		{
			Vector3 c = transform.position + center, o = ray.origin, d = ray.direction;
			float near = float.MinValue, far = float.MaxValue;
			distance = 0;
			return Slab(o.x, d.x, c.x, size.x, ref near, ref far) && Slab(o.y, d.y, c.y, size.y, ref near, ref far) && Slab(o.z, d.z, c.z, size.z, ref near, ref far)
				&& (distance = near) >= 0;
		}

		static bool Slab(float origin, float direction, float center, float size, ref float near, ref float far)
		{
			float lo = center - size / 2, hi = center + size / 2;
			if (direction == 0) return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction, t2 = (hi - origin) / direction;
			near = Mathf.Max(near, Mathf.Min(t1, t2));
			far = Mathf.Min(far, Mathf.Max(t1, t2));
			return near <= far;
		}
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
		/// <summary>Hits the nearest box collider of an active object on the mask's layers that the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = default(RaycastHit);
			float nearest = maxDistance, distance;
			foreach (var go in GameObject.all)
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (var box in go.GetComponents<BoxCollider>())
						if (box.Hit(ray, out distance) && distance <= nearest) { nearest = distance; hit.transform = go.transform; }
			return hit.transform != null;
		}
	}

	public struct LayerMask
	{
		/// <summary>The project's layers: Unity's own and the world map's.</summary>
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "WorldMap" };

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(layers, layerName); }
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
