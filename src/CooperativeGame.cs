using UnityEngine;

/// <summary>
/// Adds nothing to MultiplayerGame.
/// </summary>
public class CooperativeGame : MultiplayerGame
{
}
