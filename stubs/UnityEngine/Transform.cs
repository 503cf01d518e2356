// Stands in for the Unity engine: Transform and RectTransform, the parent/child tree of GameObjects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a parent/child tree and adds local positions up it; unlike Unity, position and
	/// TransformPoint ignore rotation and scale.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[NotCopied] internal Transform parentInternal;
		[NotCopied] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value, true); }
		}

		public Vector3 position
		{
			get { return parentInternal == null ? localPosition : parentInternal.position + localPosition; }
			set { localPosition = parentInternal == null ? value : value - parentInternal.position; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + p; }

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>
		/// worldPositionStays is ignored and localPosition kept, so the world position moves,
		/// unlike Unity.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool before = gameObject.activeInHierarchy;
			SetParentInternal(p);
			bool after = gameObject.activeInHierarchy;
			if (before != after) gameObject.HierarchyActiveChanged(after);
		}

		internal void SetParentInternal(Transform p)
		{
			if (parentInternal != null) parentInternal.children.Remove(this);
			parentInternal = p;
			if (p != null) p.children.Add(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (parentInternal == null) return;
			var list = parentInternal.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
	}
}
