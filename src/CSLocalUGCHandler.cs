/*
 * Holds a list of scenario information, empty until something else fills it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

public class CSLocalUGCHandler
{
    public List<ScenarioInformation> cachedScenariosInformation = new List<ScenarioInformation>();
}
