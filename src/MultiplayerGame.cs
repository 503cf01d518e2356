using UnityEngine;


/// <summary>
/// Adds player fields on top of IGame; its IsAIGame is separate from CGameManager.IsAIGame.
/// </summary>
public class MultiplayerGame : IGame
{
    public IPlayerInfo myPlayer;
    public IPlayerInfo opponentPlayer;
    public bool IsAIGame;

    /// <summary>
    /// The view the game's calls to the other peers go through.
    /// </summary>
    public INetworkView networkView;

    public override Disease GetMyDisease()
    {
        return myPlayer.disease;
    }

    /// <summary>
    /// The disease that is not this player's.
    /// </summary>
    public Disease GetTheirDisease()
    {
        Disease mine = GetMyDisease();
        return World.instance.diseases.Find((Disease d) => d != mine);
    }

    /// <summary>
    /// Tells the other peers that disease, holding evoPoints, gains added points; notify asks them
    /// to show the gain.
    /// </summary>
    public void SendEvoPoints(Disease disease, int evoPoints, int added, bool notify = true)
    {
        if (networkView != null)
        {
            networkView.RPC("ReceiveEvoPoints", INetwork.ERPCTarget.OTHERS, disease.id, evoPoints, added, notify);
        }
    }
}
