/*
 * Turns a text id into readable text without any lookup. Null gives "[null]", a leading "scen_" or
 * "global_" is dropped, and underscores become spaces, so "scen_Big_Flu" becomes "Big Flu".
 */
using System;
using UnityEngine;

public class LexiconManager
{
    public static string currentLanguage { get; private set; }

    public static string GetText(string id)
    {
        if (id == null)
        {
            return "[null]";
        }

        if (id.StartsWith("scen_"))
        {
            id = id.Substring(5, id.Length - 5);
        }
        else if (id.StartsWith("global_"))
        {
            id = id.Substring(7, id.Length - 7);
        }

        return id.Replace('_', ' ');
    }
}
