/*
 * Keeps a pool of vampire objects with ids drawn from one static counter. Create reuses the oldest
 * recycled instance, resetting its fields and giving it a fresh id, or builds a new one. Destroy
 * returns an instance to the pool, and ResetCounter and GetCounter let callers set or read the
 * counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vampire
{
    /// <summary>
    /// The counter is shared by all vampires; ids are pre-incremented, so after a reset to 0 the
    /// next id is 1.
    /// </summary>
    static int idCounter = 0;

    public int id;
    public Disease actingDisease; // Simplify the code by making all Vamps belong to the same disease and then use normal routes..
    public Vector3? currentPosition;
    public Country currentCountry;
    public float vampireHealth = 10;
    public float vampireHealthMax = 100;
    public static List<Vampire> recycle = new List<Vampire>();

    /// <summary>
    /// The private constructor forces callers through Create so that the pool is used.
    /// </summary>
    private Vampire()
    {
        id = ++idCounter;
    }

    public static void ResetCounter(int to = 0)
    {
        idCounter = to;
    }

    public static int GetCounter()
    {
        return idCounter;
    }


    public static Vampire Create()
    {
        Vampire v = null;
        if (recycle.Count > 0)
        {
            // The oldest recycled vampire is reused first.
            v = recycle[0];
            recycle.RemoveAt(0);
            v.actingDisease = null;
            v.currentPosition = null;
            v.currentCountry = null;
            v.vampireHealth = 10;
            v.vampireHealthMax = 100;
            // A reused vampire gets a new id rather than keeping its old one.
            v.id = ++idCounter;
        }
        else
            v = new Vampire();

        return v;
    }

    public void Destroy()
    {
        // No fields are cleared here; Create resets them when the instance is reused.
        recycle.Add(this);
    }
}
