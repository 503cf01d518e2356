using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Managed entry points into the native PlagueExternalCoop simulation. Each call wrapper pins its arguments
/// only for the span of one native call, as SPDiseaseExternal does. The Set* calls hand the native
/// side addresses it keeps, so those objects stay pinned until Cleanup.
/// </summary>
public class CoopDiseaseExternal
{
    [DllImport("PlagueExternalCoop")]
    public static extern void DiseaseTest(IntPtr d);

    [DllImport("PlagueExternalCoop")]
    public static extern void DiseaseUpdate(IntPtr d, long totalPop);

    [DllImport("PlagueExternalCoop")]
    public static extern void DiseasePostLocalUpdate(IntPtr d, long totalPop, long totalControlled, long totalKilled);

    [DllImport("PlagueExternalCoop")]
    public static extern void DiseaseInitialise(IntPtr d);

    [DllImport("PlagueExternalCoop")]
    public static extern int GetGeneticDriftCost(IntPtr d, int cost);

    [DllImport("PlagueExternalCoop")]
    public static extern int CheckEvo(IntPtr d);

    [DllImport("PlagueExternalCoop")]
    public static extern void SetEvoPoints(IntPtr d, int points);

    [DllImport("PlagueExternalCoop")]
    public static extern int CheckTurn(IntPtr d);

    [DllImport("PlagueExternalCoop")]
    public static extern void SetTurn(IntPtr d, int turn);

    [DllImport("PlagueExternalCoop")]
    public static extern void SetDiseases(IntPtr[] d, int count);

    [DllImport("PlagueExternalCoop")]
    public static extern void SetCountries(IntPtr[] d, int count);

    [DllImport("PlagueExternalCoop")]
    public static extern void SetLocalDiseases(IntPtr[] d, int count);

    [DllImport("PlagueExternalCoop", EntryPoint = "Cleanup")]
    public static extern void NativeCleanup();

    /// <summary>
    /// Objects handed to the native side by the Set* calls, with the handles that keep them pinned.
    /// </summary>
    private static Dictionary<object, GCHandle> pinned = new Dictionary<object, GCHandle>();

    /// <summary>
    /// The address the native side holds for o, or IntPtr.Zero while o has not been handed over.
    /// With pin true, o is pinned and handed over now if it was not yet.
    /// </summary>
    public static IntPtr GetPointer(object o, bool pin)
    {
        GCHandle handle;
        if (!pinned.TryGetValue(o, out handle))
        {
            if (!pin)
            {
                return IntPtr.Zero;
            }
            handle = GCHandle.Alloc(o, GCHandleType.Pinned);
            pinned[o] = handle;
        }
        return handle.AddrOfPinnedObject();
    }

    private static IntPtr[] GetPointers(object[] objects)
    {
        IntPtr[] pointers = new IntPtr[objects.Length];
        for (int i = 0; i < objects.Length; i++)
        {
            pointers[i] = GetPointer(objects[i], true);
        }
        return pointers;
    }

    //////////// SetDiseases ///////////////
    public static void SetDiseases(CoopDiseaseData[] d)
    {
        SetDiseases(GetPointers(d), d.Length);
    }

    //////////// SetCountries ///////////////
    public static void SetCountries(CoopCountryData[] d)
    {
        SetCountries(GetPointers(d), d.Length);
    }

    //////////// SetLocalDiseases ///////////////
    public static void SetLocalDiseases(CoopLocalDiseaseData[] d)
    {
        SetLocalDiseases(GetPointers(d), d.Length);
    }

    //////////// Cleanup ///////////////
    public static void Cleanup()
    {
        // The native side lets go of the addresses first, then every object is unpinned.
        NativeCleanup();
        foreach (GCHandle handle in pinned.Values)
        {
            handle.Free();
        }
        pinned.Clear();
    }

    //////////// DiseaseTest ///////////////
    public static void DiseaseTest(CoopDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseTest(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// DiseaseUpdate ///////////////
    public static void DiseaseUpdate(CoopDiseaseData d, long totalPop)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseUpdate(pinner.AddrOfPinnedObject(), totalPop);
        pinner.Free();
    }

    //////////// DiseasePostLocalUpdate ///////////////
    public static void DiseasePostLocalUpdate(CoopDiseaseData d, long totalPop, long totalControlled, long totalKilled)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseasePostLocalUpdate(pinner.AddrOfPinnedObject(), totalPop, totalControlled, totalKilled);
        pinner.Free();
    }

    //////////// DiseaseInitialise ///////////////
    public static void DiseaseInitialise(CoopDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseInitialise(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// GetGeneticDriftCost ///////////////
    public static int GetGeneticDriftCost(CoopDiseaseData d, int cost)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = GetGeneticDriftCost(pinner.AddrOfPinnedObject(), cost);
        pinner.Free();
        return ret;
    }

    //////////// CheckEvo ///////////////
    public static bool CheckEvo(CoopDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = CheckEvo(pinner.AddrOfPinnedObject());
        pinner.Free();
        return ret > 0;
    }

    //////////// SetEvoPoints ///////////////
    public static void SetEvoPoints(CoopDiseaseData d, int points)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        SetEvoPoints(pinner.AddrOfPinnedObject(), points);
        pinner.Free();
    }

    //////////// CheckTurn ///////////////
    public static bool CheckTurn(CoopDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = CheckTurn(pinner.AddrOfPinnedObject());
        pinner.Free();
        return ret > 0;
    }

    //////////// SetTurn ///////////////
    public static void SetTurn(CoopDiseaseData d, int turn)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        SetTurn(pinner.AddrOfPinnedObject(), turn);
        pinner.Free();
    }

}
