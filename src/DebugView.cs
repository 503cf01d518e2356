/*
 * Moves a debug marker to each left-click position outside Release builds. A separate scroll-rect
 * helper marks potential-drag pointer events as used.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DebugCanvas : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
    private void Awake()
    {
        // In Release builds the marker is hidden and this component disabled, so Update never
        // runs.
        if (ScenarioCreator.instance.releaseType == ScenarioCreator.ReleaseType.Release)
        {
            debugTap.gameObject.SetActive(false);
            enabled = false;
        }
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            debugTap.position = Input.mousePosition;
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
    }
    public Transform debugTap;
}
public class DebugScrollRect : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEventSystemHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
    }
    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // Marks the event as used as soon as a drag might start; OnBeginDrag does nothing.
        eventData.Use();
    }
}
