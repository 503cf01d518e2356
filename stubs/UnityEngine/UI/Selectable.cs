// Stands in for the Unity engine: Selectable, the base of the UI controls a user can use.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] ColorBlock m_Colors;
		[SerializeField] bool m_Interactable = true;

		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// <summary>Gives the control the focus; there is no focus to show here.</summary>
		public virtual void Select() { }

		/// <summary>Whether a user can use the control: interactable, and no CanvasGroup above it says otherwise.</summary>
		internal bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (var group in t.GetComponents<CanvasGroup>())
					if (!group.interactable) return false;
			return true;
		}
	}
}
