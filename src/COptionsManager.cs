/*
 * Each read of instance builds a new object, so an mbExtraPopups value set through one read is
 * gone by the next.
 */
using System.Xml.Serialization;
using UnityEngine;

public class COptionsManager
{
    public bool mbExtraPopups;
    public static COptionsManager instance
    {
        get
        {
            return new COptionsManager();
        }
    }

}
