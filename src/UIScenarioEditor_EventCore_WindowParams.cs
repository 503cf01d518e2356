/*
 * Window parameters holding an event index and a starting subsection index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_EventCore_WindowParams : WindowParams
{
	public int eventIndex;
	public int startLabSubSectionIndex;
}
