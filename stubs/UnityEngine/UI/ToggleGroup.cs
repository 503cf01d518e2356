// Stands in for the Unity engine: ToggleGroup, which keeps at most one of its toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		[SerializeField] bool m_AllowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		internal bool allowSwitchOffInternal { get { return m_AllowSwitchOff; } }

		internal void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

		/// <summary>Switches off every other toggle of the group, each telling its listeners.</summary>
		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (var other in m_Toggles.ToArray())
				if (other != toggle) other.isOn = false;
		}

		internal bool AnyTogglesOn() { return m_Toggles.Exists(t => t.isOn); }

		public void SetAllTogglesOff()
		{
			bool old = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (var toggle in m_Toggles.ToArray()) toggle.isOn = false;
			m_AllowSwitchOff = old;
		}
	}
}
