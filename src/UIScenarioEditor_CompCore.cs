/*
 * Serves as the base of scenario editor property widgets. Init stores the property, shows the info
 * button only when the property has a help id, then calls the overridable Refresh. Subclasses
 * raise onChange through TriggerOnChange with the stored property, and Reset drops every
 * subscriber.
 */
using UnityEngine;

public class UIScenarioEditor_CompCore : MonoBehaviour
{
    public event System.Action<Property> onChange;

    private Property rootProperty;
    public UnityEngine.UI.Button infoBtn;

    /// <summary>
    /// Subclasses store their typed property before calling this, because Refresh runs at the end
    /// and reads that field.
    /// </summary>
    public virtual void Init(Property property)
    {
        rootProperty = property;

        if (infoBtn != null)
        {
            infoBtn.gameObject.SetActive(property.helpId.Length > 0);
        }

        Refresh();
    }

    public virtual void Refresh() { }

    public virtual void Reset()
    {
        onChange = null;
    }

    protected void TriggerOnChange()
    {
        if (onChange != null)
        {
            onChange(rootProperty);
        }
    }

    /// <summary>
    /// Opens an overlay with the localised help text for the stored property's help id.
    /// </summary>
    public virtual void ClickInfo()
    {
        WindowManager.instance.OpenWindowOverlay<CompInfoWindow>(new CompInfoWindowParams()
        {
            message = CLocalisationManager.GetText(rootProperty.helpId)
        });
    }
}
