using UnityEngine;


/// <summary>
/// instance is never set in this class.
/// </summary>
public class CSoundManager {
    public static CSoundManager instance;
}
