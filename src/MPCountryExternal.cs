/*
 * Bridges country and local-disease state to functions in the PlagueExternalMP native library.
 * Each managed overload pins its object with a GCHandle so the garbage collector cannot move it,
 * passes the pinned address to the matching extern entry point, then releases the pin.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class MPCountryExternal
{
    [DllImport("PlagueExternalMP", EntryPoint = "CountryTest")]
    public static extern void CountryTest(IntPtr c);

    public static void CountryTest(MPCountryData c)
    {
        // Pinning requires a blittable object layout; Alloc throws ArgumentException otherwise.
        GCHandle handle = GCHandle.Alloc((object)c, GCHandleType.Pinned);
        IntPtr ptr = handle.AddrOfPinnedObject();

        CountryTest(ptr);
        // The native side must not keep the address, since the object may move once unpinned.
        handle.Free();
    }

    [DllImport("PlagueExternalMP", EntryPoint = "GetPublicOrderEffect")]
    public static extern double GetPublicOrderEffect(IntPtr ld);
    public static double GetPublicOrderEffect(MPLocalDiseaseData ld)
    {
        // Stays 0 if pinning or the native call throws, so callers see 0 as the effect on failure.
        double effect = 0;
        try
        {
            GCHandle handle = GCHandle.Alloc((object)ld, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            effect = GetPublicOrderEffect(ptr);
            handle.Free();
        }
        catch (Exception e)
        {
            // Failures are logged, not rethrown, so the game keeps running.
            Debug.LogError("Exception in unmanaged code: " + e);
        }
        return effect;
    }

    [DllImport("PlagueExternalMP", EntryPoint = "UpdatePublicOrder")]
    public static extern void UpdatePublicOrder(IntPtr c, double infectedPublicOrder, double difficultyVariable);
    public static void UpdatePublicOrder(MPCountryData c, double infectedPublicOrder, double difficultyVariable)
    {
        try
        {
            GCHandle handle = GCHandle.Alloc((object)c, GCHandleType.Pinned);
            IntPtr ptr = handle.AddrOfPinnedObject();
            UpdatePublicOrder(ptr, infectedPublicOrder, difficultyVariable);
            handle.Free();
        }
        catch (Exception e)
        {
            Debug.LogError("Exception in unmanaged code: " + e);
        }
    }
}
