/*
 * Inherits all of INetwork unchanged, so its RPC calls send nothing.
 */
using UnityEngine;

public class SteamNetwork : INetwork
{
   

}
