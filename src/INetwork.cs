using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Shared network state; which of the several player fields get filled is up to subclasses.
/// </summary>
public class INetwork{
    public bool IsServer;
    public enum ERPCTarget
    {
        HOST,
        OTHERS,
        ALL,
        PLAYER
    }
    public List<IPlayerInfo> players = new List<IPlayerInfo>();
    public CNetworkManager.ENetworkState networkState;
    public IPlayerInfo OpponentPlayerInfo;
    public IPlayerInfo LocalPlayerInfo;
    public IPlayerInfo localPlayer;
    public bool isMaster;
    public bool isOffline;

    /// <summary>
    /// Sends a call of method on view to the targets. The transport belongs to the subclass for
    /// each network; this base has none and sends nothing.
    /// </summary>
    public virtual void RPC(int channel, INetworkView view, string method, ERPCTarget targets, params object[] parameters)
    {
    }

    public virtual void RPC(int channel, INetworkView view, string method, IPlayerInfo player, params object[] parameters)
    {
    }
}
