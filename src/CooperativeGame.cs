using UnityEngine;

/// <summary>
/// Both players' diseases work together against the cure.
/// </summary>
public class CooperativeGame : MultiplayerGame
{
    /// <summary>
    /// The partner of disease, or null when there is none.
    /// </summary>
    public Disease GetOtherDisease(Disease disease)
    {
        return World.instance.diseases.Find((Disease d) => d != disease);
    }
}
