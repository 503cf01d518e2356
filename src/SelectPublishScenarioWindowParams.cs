/*
 * Holds the scenario being updated, or null for a new selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SelectPublishScenarioWindowParams : WindowParams {
    public CustomScenario removeScenario;
}
