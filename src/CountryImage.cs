/*
 * Turns a press's screen position into local coordinates of this object's RectTransform, using the
 * press camera, and hands them to CountryMap.instance.ProcessClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CountryImage : MonoBehaviour,IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera,out localPos);
        CountryMap.instance.ProcessClick(localPos);
    }
}
