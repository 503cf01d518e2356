/*
 * Binds the native local disease update and land transfer calls, and wraps each one in a method
 * that takes the managed records, pins them, passes their addresses and unpins them when the call
 * returns. The extern declarations take raw addresses. Callers use the typed wrappers, which stop
 * the garbage collector from moving the objects during the native call.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Managed entry points into the native PlagueExternalMP local disease update. Each wrapper pins its
/// arguments only for the span of one native call.
/// </summary>
public class MPLocalDiseaseExternal
{
    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseTest(IntPtr ld);

    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdate(IntPtr ld, IntPtr c, IntPtr d);

    [DllImport("PlagueExternalMP")]
    public static extern void LocalDiseaseUpdateSecond(IntPtr ld, IntPtr c, IntPtr d);

    /// <summary>
    /// Argument order here is disease, local disease, country, neighbour local disease, neighbour
    /// country. The update calls instead take local disease, country, disease.
    /// </summary>
    [DllImport("PlagueExternalMP")]
    public static extern int LandTransfer(IntPtr d, IntPtr ld, IntPtr c, IntPtr nld, IntPtr nc, int landRoutesMult);

    //////////// LocalDiseaseTest ///////////////
    public static void LocalDiseaseTest(MPLocalDiseaseData ld)
    {
        GCHandle pinner = GCHandle.Alloc(ld, GCHandleType.Pinned);
        LocalDiseaseTest(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// LocalDiseaseUpdate ///////////////
    public static void LocalDiseaseUpdate(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(ld, GCHandleType.Pinned);
        GCHandle pinner2 = GCHandle.Alloc(c, GCHandleType.Pinned);
        GCHandle pinner3 = GCHandle.Alloc(d, GCHandleType.Pinned);
        LocalDiseaseUpdate(pinner.AddrOfPinnedObject(), pinner2.AddrOfPinnedObject(), pinner3.AddrOfPinnedObject());
        // Once Free runs the collector may move these records, so the native side must not keep
        // the addresses past this call.
        pinner.Free();
        pinner2.Free();
        pinner3.Free();
    }

    //////////// LocalDiseaseUpdateSecond ///////////////
    public static void LocalDiseaseUpdateSecond(MPLocalDiseaseData ld, MPCountryData c, MPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(ld, GCHandleType.Pinned);
        GCHandle pinner2 = GCHandle.Alloc(c, GCHandleType.Pinned);
        GCHandle pinner3 = GCHandle.Alloc(d, GCHandleType.Pinned);
        LocalDiseaseUpdateSecond(pinner.AddrOfPinnedObject(), pinner2.AddrOfPinnedObject(), pinner3.AddrOfPinnedObject());
        pinner.Free();
        pinner2.Free();
        pinner3.Free();
    }

    //////////// LandTransfer ///////////////
    /// <summary>
    /// True when the native side decides the infection crosses the land border to the neighbour.
    /// </summary>
    public static bool LandTransfer(MPDiseaseData d, MPLocalDiseaseData ld, MPCountryData c, MPLocalDiseaseData nld, MPCountryData nc, int landRoutesMult)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        GCHandle pinner2 = GCHandle.Alloc(ld, GCHandleType.Pinned);
        GCHandle pinner3 = GCHandle.Alloc(c, GCHandleType.Pinned);
        GCHandle pinner4 = GCHandle.Alloc(nld, GCHandleType.Pinned);
        GCHandle pinner5 = GCHandle.Alloc(nc, GCHandleType.Pinned);
        // Each address is passed in the slot of the parameter it was pinned from; swapping two
        // pinners would hand native code the wrong record in that slot.
        int ret = LandTransfer(pinner.AddrOfPinnedObject(), pinner2.AddrOfPinnedObject(), pinner3.AddrOfPinnedObject(), pinner4.AddrOfPinnedObject(), pinner5.AddrOfPinnedObject(), landRoutesMult);
        pinner.Free();
        pinner2.Free();
        pinner3.Free();
        pinner4.Free();
        pinner5.Free();
        // Any result above zero counts as a crossing; zero or a negative result gives false.
        return ret > 0;
    }
}
