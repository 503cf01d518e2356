// Stands in for the Unity engine: the TextMesh Pro font style flags and text alignments.
using System;

namespace TMPro
{
	[Flags]
	public enum FontStyles { Normal = 0x0, Bold = 0x1 }

	public enum TextAlignmentOptions { TopLeft = 0x101, Center = 0x202 }
}
