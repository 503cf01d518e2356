// Stands in for the Unity engine: TMP_Text, the base of the TextMesh Pro texts, holding a string
// and its font settings (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] protected string m_text = string.Empty;
		[SerializeField] protected float m_fontSize = 36f;
		[SerializeField] protected float m_fontSizeMax = 72f;
		[SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
		[SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;

		public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }

		public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }

		public float fontSizeMax { get { return m_fontSizeMax; } set { m_fontSizeMax = value; } }

		public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }

		public TextAlignmentOptions alignment { get { return m_textAlignment; } set { m_textAlignment = value; } }
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
