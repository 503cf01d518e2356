/*
 * Forwards remote calls for one view to the network. The overloads without a channel use channel
 * 0. Every call goes through CNetworkManager.network, which builds a new SteamNetwork on each
 * read, and SteamNetwork overrides neither RPC method.
 */
using UnityEngine;

public class INetworkView : MonoBehaviour {
    public int viewID;
    public void RPC(string method, INetwork.ERPCTarget targets, params object[] parameters)
    {
        RPC(0, method, targets, parameters);
    }
    public void RPC(string method, IPlayerInfo player, params object[] parameters)
    {
        RPC(0, method, player, parameters);
    }
    public void RPC(int channel, string method, INetwork.ERPCTarget targets, params object[] parameters)
    {
        CNetworkManager.network.RPC(channel, this, method, targets, parameters);
    }
    public void RPC(int channel, string method, IPlayerInfo player, params object[] parameters)
    {
        CNetworkManager.network.RPC(channel, this, method, player, parameters);
    }
}
