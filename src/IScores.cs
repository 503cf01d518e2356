/*
 * A MonoBehaviour that holds only the nested, empty Score class.
 */
using UnityEngine;

public class IScores : MonoBehaviour {
    public class Score
    {
    }
}
