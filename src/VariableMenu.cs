using UnityEngine;

//NOTE: this was needed to cleanly load the events because some of the scriptcs refrenced this one at load time casuing failed XML saves// loads.


public class VariableMenu : MonoBehaviour
{
    // public fields
    public Scope scope;

    /// <summary>
    /// Kept as a loadable type so that scripts which reference it at load time can still load
    /// events.
    /// </summary>
    public enum Scope{
        Local,Global,Outcome
    }
}
