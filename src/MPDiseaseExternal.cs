using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Managed entry points into the native PlagueExternalMP simulation. Each call wrapper pins its arguments
/// only for the span of one native call, as SPDiseaseExternal does. The Set* calls hand the native
/// side addresses it keeps, so those objects stay pinned until Cleanup (there is none in this mode: they stay pinned for the game).
/// </summary>
public class MPDiseaseExternal
{
    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseTest(IntPtr d);

    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseUpdate(IntPtr d, long totalPop);

    [DllImport("PlagueExternalMP")]
    public static extern void DiseasePostLocalUpdate(IntPtr d, long totalPop, long totalControlled);

    [DllImport("PlagueExternalMP")]
    public static extern void DiseaseInitialise(IntPtr d);

    [DllImport("PlagueExternalMP")]
    public static extern int GetGeneticDriftCost(IntPtr d, int cost);

    [DllImport("PlagueExternalMP")]
    public static extern int CheckEvo(IntPtr d);

    [DllImport("PlagueExternalMP")]
    public static extern void SetEvoPoints(IntPtr d, int points);

    [DllImport("PlagueExternalMP")]
    public static extern int CheckTurn(IntPtr d);

    [DllImport("PlagueExternalMP")]
    public static extern void SetTurn(IntPtr d, int turn);

    [DllImport("PlagueExternalMP")]
    public static extern void SetDiseases(IntPtr[] d, int count);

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
    public static void SetDiseases(MPDiseaseData[] d)
    {
        SetDiseases(GetPointers(d), d.Length);
    }

    //////////// DiseaseTest ///////////////
    public static void DiseaseTest(MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseTest(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// DiseaseUpdate ///////////////
    public static void DiseaseUpdate(MPDiseaseData d, long totalPop)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseUpdate(pinner.AddrOfPinnedObject(), totalPop);
        pinner.Free();
    }

    //////////// DiseasePostLocalUpdate ///////////////
    public static void DiseasePostLocalUpdate(MPDiseaseData d, long totalPop, long totalControlled)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseasePostLocalUpdate(pinner.AddrOfPinnedObject(), totalPop, totalControlled);
        pinner.Free();
    }

    //////////// DiseaseInitialise ///////////////
    public static void DiseaseInitialise(MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseInitialise(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// GetGeneticDriftCost ///////////////
    public static int GetGeneticDriftCost(MPDiseaseData d, int cost)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = GetGeneticDriftCost(pinner.AddrOfPinnedObject(), cost);
        pinner.Free();
        return ret;
    }

    //////////// CheckEvo ///////////////
    public static bool CheckEvo(MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = CheckEvo(pinner.AddrOfPinnedObject());
        pinner.Free();
        return ret > 0;
    }

    //////////// SetEvoPoints ///////////////
    public static void SetEvoPoints(MPDiseaseData d, int points)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        SetEvoPoints(pinner.AddrOfPinnedObject(), points);
        pinner.Free();
    }

    //////////// CheckTurn ///////////////
    public static bool CheckTurn(MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = CheckTurn(pinner.AddrOfPinnedObject());
        pinner.Free();
        return ret > 0;
    }

    //////////// SetTurn ///////////////
    public static void SetTurn(MPDiseaseData d, int turn)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        SetTurn(pinner.AddrOfPinnedObject(), turn);
        pinner.Free();
    }

}
