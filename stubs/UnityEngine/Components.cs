// Stands in for the Unity engine: the plain components that src/ holds (audio, animator, camera,
// canvas, collider) and the physics ray that the map casts.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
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
		public bool blocksRaycasts = true;
	}

	public class Collider2D : Behaviour { }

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
