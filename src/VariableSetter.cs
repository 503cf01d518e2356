/*
 * Unity component that binds to a named public property or field on another object through
 * reflection. Initialise resolves the name, and with autoSet it passes the current value to
 * SetState, which subclasses override. Subclasses call Input to write a value back through
 * SetValue.
 */
using UnityEngine;
using System;
using System.Reflection;

public class VariableSetter : MonoBehaviour {

  public string variable;
  public bool autoSet = true;
  protected object targetObject;
  protected Type objectType;
  protected PropertyInfo propInfo;
  protected FieldInfo fieldInfo;

  public virtual void Initialise(object to) {
    // A null target returns early and leaves any earlier binding in place.
    if (to == null)
      return;
    this.targetObject = to;
    this.objectType = this.targetObject.GetType();
    // A property with the name takes precedence over a field. The parameterless-flag overloads
    // only find public members, instance or static.
    this.propInfo = this.objectType.GetProperty(this.variable);
    if (propInfo == null) {
      this.fieldInfo = this.objectType.GetField(this.variable);
      if (this.fieldInfo == null) {
        Debug.LogError("couldn't bind: " + this.variable + " to " + to);
        return;
      }
      if (this.autoSet)
        this.SetState(this.fieldInfo.GetValue(this.targetObject));
    } else if (this.autoSet)
      this.SetState(this.propInfo.GetValue(this.targetObject, null));
  }

  public virtual void SetState(object o) {
  }

  public virtual void AddCallbacks() {
  }

  public virtual void RemoveCallbacks() {
  }

  protected void Input(object o) {
    this.SetValue(o);
  }

  public virtual object GetValue() {
    // Returns null when nothing is bound, e.g. after a failed bind.
    if (this.fieldInfo != null)
      return this.fieldInfo.GetValue(this.targetObject);
    if (this.propInfo != null)
      return this.propInfo.GetValue(this.targetObject, null);
    return null;
  }

  protected virtual void SetValue(object o) {
    // Does nothing when neither member was bound.
    if (this.fieldInfo != null)
      this.fieldInfo.SetValue(this.targetObject, o);
    else if (this.propInfo != null)
      this.propInfo.SetValue(this.targetObject, o, null);
  }
}
