using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain holder of interface state; it has no behaviour of its own.
/// </summary>
public class CInterfaceManager
{
    public List<TimedObject> aaObjects = new List<TimedObject>();

    public Vector3 splineStartPosition;

    public CountryView mpTargetBubbleStart;

    public Disease localPlayerDisease;
}
