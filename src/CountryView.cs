using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// countryID starts at -1 until a real id is given.
/// </summary>
public class CountryView : MonoBehaviour
{
    public int countryID = -1;

    public PortObject mpAirport;

    public List<PortObject> mpSeaport;

    /// <summary>
    /// Spread waves still to be shown, each where it started and for which disease.
    /// </summary>
    public List<KeyValuePair<Vector3, int>> spreadWaves = new List<KeyValuePair<Vector3, int>>();

    public void AddSpreadWave(Vector3 position, int diseaseID)
    {
        spreadWaves.Add(new KeyValuePair<Vector3, int>(position, diseaseID));
    }

    /// <summary>
    /// Nuke strikes still to be shown, each where it hits and whether it is the local player's.
    /// </summary>
    public List<KeyValuePair<Vector3, bool>> nukeStrikes = new List<KeyValuePair<Vector3, bool>>();

    public void NukeStrikeEffect(Vector3 position, bool isLocalPlayer)
    {
        nukeStrikes.Add(new KeyValuePair<Vector3, bool>(position, isLocalPlayer));
    }

    /// <summary>
    /// A random point within a unit around the view's position.
    /// </summary>
    public Vector3 GetRandomPositionInsideCountry()
    {
        return transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f);
    }
}
