// Stands in for the Unity engine: Toggle, an on/off control that tells onValueChanged of each change
// and, in a ToggleGroup, switches the others off when it goes on.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		// Left to the code that sets it, so that no template gets a group of its own.
		[NotCopied] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		[NotCopied] ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null && IsActive())
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn) m_Group.NotifyToggleOn(this);
				}
			}
		}

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
				{
					// In a group that may not be left with none on, the last toggle on stays on.
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOffInternal))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				m_OnValueChanged.Invoke(m_IsOn);
			}
		}

		/// <summary>A user's click: flips the toggle when it is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		protected virtual void OnEnable()
		{
			if (m_Group == null) return;
			m_Group.RegisterToggle(this);
			if (m_IsOn && m_Group.isActiveAndEnabled) m_Group.NotifyToggleOn(this);
		}

		protected virtual void OnDisable()
		{
			if (m_Group != null) m_Group.UnregisterToggle(this);
		}
	}
}
