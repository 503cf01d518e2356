// Stands in for the Unity engine: TMP_InputField, the TextMesh Pro text box, with its character limit
// and validation; onEndEdit is fired when a user's typing ends.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		public enum CharacterValidation { None = 0, EmailAddress = 7 }

		const string kEmailSpecialCharacters = "!#$%&'*+-/=?^_`{|}~";

		[SerializeField] protected string m_Text = string.Empty;
		[SerializeField] protected int m_CharacterLimit;
		[SerializeField] protected CharacterValidation m_CharacterValidation = CharacterValidation.None;
		[NotCopied] SubmitEvent m_OnEndEdit = new SubmitEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = Math.Max(0, value); } }

		public CharacterValidation characterValidation { get { return m_CharacterValidation; } set { m_CharacterValidation = value; } }

		public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

		/// <summary>What a user typing these characters gets: each one passed through the validation, up to the
		/// character limit; then the edit ends. False when the field cannot be used.</summary>
		internal bool Type(string typed)
		{
			if (!IsActive() || !IsInteractable()) return false;
			string result = string.Empty;
			foreach (char ch in typed ?? string.Empty)
			{
				if (m_CharacterLimit > 0 && result.Length >= m_CharacterLimit) break;
				char c = Validate(result, result.Length, ch);
				if (c != 0) result += c;
			}
			text = result;
			m_OnEndEdit.Invoke(m_Text);
			return true;
		}

		char Validate(string text, int pos, char ch)
		{
			if (m_CharacterValidation == CharacterValidation.None) return ch;
			if (ch >= 'A' && ch <= 'Z') return ch;
			if (ch >= 'a' && ch <= 'z') return ch;
			if (ch >= '0' && ch <= '9') return ch;
			if (ch == '@' && text.IndexOf('@') == -1) return ch;
			if (kEmailSpecialCharacters.IndexOf(ch) != -1) return ch;
			if (ch == '.')
			{
				char lastChar = (text.Length > 0) ? text[Mathf.Clamp(pos, 0, text.Length - 1)] : ' ';
				char nextChar = (text.Length > 0) ? text[Mathf.Clamp(pos + 1, 0, text.Length - 1)] : '\n';
				if (lastChar != '.' && nextChar != '.') return ch;
			}
			return (char)0;
		}
	}
}
