/*
 * Declares no members; the alias makes Random here mean System.Random.
 */
using System;
using Random = System.Random;
using UnityEngine;

public class GameSerializer
{
}
