/*
 * Plays the "buttonclick" sound at half volume on each pointer click that reaches this object,
 * through the pointer handler rather than a Toggle event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent( typeof( Toggle ) )]
[DisallowMultipleComponent]
public class AudioButtonToggle : MonoBehaviour, IPointerClickHandler
{
    private Toggle toggle;

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        DoClick();
    }

    private void DoClick()
    {
        AudioManager.instance.PlayOneShotById( "buttonclick", 0.5f );
    }
}
