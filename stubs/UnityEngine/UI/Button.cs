// Stands in for the Unity engine: Button, whose onClick a user's click fires.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[NotCopied] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		/// <summary>A user's click: fires onClick when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}
}
