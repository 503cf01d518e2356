using UnityEngine;


/// <summary>
/// instance is never set in this class.
/// </summary>
public class CSoundManager {
    public static CSoundManager instance;

    /// <summary>
    /// Plays a sound effect by its id through the app's AudioManager.
    /// </summary>
    public void PlaySFX(string id)
    {
        AudioManager.instance.PlayOneShotById(id);
    }
}
