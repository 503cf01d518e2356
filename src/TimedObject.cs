/*
 * Holds a timer, a country view, an ability type and a finish callback; Update and CleanUp are
 * virtual, so subclasses can supply them.
 */
using UnityEngine;
using System;

public class TimedObject {

    public float timer = 0;
    public CountryView countryView;
    public Action<TimedObject> OnTimerFinish;
    public EAbilityType abiltyType;

    public void SetTime(float time, Action<TimedObject> finishCallback = null)
    {

    }

    protected virtual void Update()
    {
        
    }

    public virtual void CleanUp()
    {

    }
}
