/*
 * Lists the network connection states. Each read of network builds a new SteamNetwork, so nothing
 * is kept between reads.
 */
using UnityEngine;

public class CNetworkManager {
    public enum ENetworkState
    {
        OFFLINE,
        FINDING_GAMES,
        CONNECT_TO_LOBBY,
        IN_LOBBY,
        SEARCHING_FOR_GAME,
        JOINED_GAME,
        WAITING_FOR_RECONNECT
    }

    public static INetwork network
    {
        get { return new SteamNetwork(); }
    }
}
