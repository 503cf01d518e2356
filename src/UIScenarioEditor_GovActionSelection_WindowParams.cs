/*
 * Carries the gov actions to choose from and a callback taking one GovAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIScenarioEditor_GovActionSelection_WindowParams : WindowParams
{
	public List<GovAction> govActions;
	public Action<GovAction> onSelect;
}
