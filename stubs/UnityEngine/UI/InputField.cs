// Stands in for the Unity engine: InputField, a text box; onEndEdit is fired when a user's typing ends.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[SerializeField] protected string m_Text = string.Empty;
		[NotCopied] SubmitEvent m_OnEndEdit = new SubmitEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

		/// <summary>What a user typing this text does: sets it, then ends the edit; false when the field cannot be used.</summary>
		internal bool Type(string typed)
		{
			if (!IsActive() || !IsInteractable()) return false;
			text = typed;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}
	}
}
