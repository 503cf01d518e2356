using UnityEngine;


/// <summary>
/// Adds player fields on top of IGame; its IsAIGame is separate from CGameManager.IsAIGame.
/// </summary>
public class MultiplayerGame : IGame
{
    public IPlayerInfo myPlayer;
    public IPlayerInfo opponentPlayer;
    public bool IsAIGame;
}
