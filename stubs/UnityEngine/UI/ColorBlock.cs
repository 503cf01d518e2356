// Stands in for the Unity engine: ColorBlock, the colours of a control in each of its states.
using System;

namespace UnityEngine.UI
{
	[Serializable]
	public struct ColorBlock
	{
	}
}
