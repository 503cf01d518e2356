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
}
