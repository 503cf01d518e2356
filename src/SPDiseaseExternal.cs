/*
 * Bridges managed code to the native "PlagueExternal" library, whose extern declarations take raw
 * IntPtr addresses. A managed overload of the same name pins the SPDiseaseData object with a
 * pinned GCHandle, plus SPCountryData and SPLocalDiseaseData for the country updates. It then
 * passes the addresses and frees the handles after the call. Pinning stops the garbage collector
 * from moving an object while native code works through the pointer, and each address is valid
 * only for that one call. The _Vampire entries mirror the standard ones with identical signatures.
 * SPDiseaseData's evoPoints and turnNumber setters route through SetEvoPoints and SetTurn here.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class SPDiseaseExternal
{
    /// <summary>
    /// With no EntryPoint or CallingConvention given, each method name must match an exported
    /// symbol exactly, and the platform's default calling convention applies.
    /// </summary>
    [DllImport("PlagueExternal")]
    public static extern void DiseaseTest(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern void DiseaseUpdate(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern void DiseasePrepareTotals(IntPtr d);

	[DllImport("PlagueExternal")]
    public static extern void DiseaseCountryUpdate(IntPtr d, IntPtr c, IntPtr ld);

    /// <summary>
    /// Only the disease argument is an address; countryCount and totalPop are passed by value, with
    /// totalPop as a 64-bit long.
    /// </summary>
    [DllImport("PlagueExternal")]
    public static extern void DiseasePostCountryUpdate(IntPtr d, int countryCount, long totalPop);

    [DllImport("PlagueExternal")]
    public static extern void DiseasePostLocalUpdate(IntPtr d, long totalPop);

    [DllImport("PlagueExternal")]
    public static extern void DiseaseInitialise(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern int GetGeneticDriftCost(IntPtr d, int cost);

    /// <summary>
    /// This returns a raw int; the managed CheckEvo overload converts it to a bool.
    /// </summary>
    [DllImport("PlagueExternal")]
    public static extern int CheckEvo(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern void SetEvoPoints(IntPtr d, int points);

    [DllImport("PlagueExternal")]
    public static extern int CheckTurn(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern void SetTurn(IntPtr d, int turn);
	
	
	[DllImport("PlagueExternal")]
    public static extern void DiseaseUpdate_Vampire(IntPtr d);

    [DllImport("PlagueExternal")]
    public static extern void DiseasePrepareTotals_Vampire(IntPtr d);

	[DllImport("PlagueExternal")]
    public static extern void DiseaseCountryUpdate_Vampire(IntPtr d, IntPtr c, IntPtr ld);

    [DllImport("PlagueExternal")]
    public static extern void DiseasePostCountryUpdate_Vampire(IntPtr d, int countryCount, long totalPop);

    [DllImport("PlagueExternal")]
    public static extern void DiseasePostLocalUpdate_Vampire(IntPtr d, long totalPop);
	
    //////////// DiseaseTest ///////////////
    public static void DiseaseTest(SPDiseaseData d)
    {
        // d stays pinned only until Free, and the collector may move it afterwards, so the native
        // side must not keep this address beyond the call.
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseTest(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// DiseaseUpdate ///////////////
    public static void DiseaseUpdate(SPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseUpdate(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// DiseasePrepareTotals ///////////////
    public static void DiseasePrepareTotals(SPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseasePrepareTotals(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

	//////////// DiseaseCountryUpdate ///////////////
    public static void DiseaseCountryUpdate(SPDiseaseData d, SPCountryData c, SPLocalDiseaseData ld)
    {
		// All three objects are pinned before the call, so every address stays fixed while the
		// native update runs. SPCountryData and SPLocalDiseaseData must each be blittable too, or
		// Alloc throws.
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
		GCHandle pinner2 = GCHandle.Alloc(c, GCHandleType.Pinned);
        GCHandle pinner3 = GCHandle.Alloc(ld, GCHandleType.Pinned);
        DiseaseCountryUpdate(pinner.AddrOfPinnedObject(), pinner2.AddrOfPinnedObject(), pinner3.AddrOfPinnedObject());
        pinner.Free();
        pinner2.Free();
        pinner3.Free();
    }

    //////////// DiseasePostCountryUpdate ///////////////
    public static void DiseasePostCountryUpdate(SPDiseaseData dat, int countryCount, long totalPop)
    {
        GCHandle pinner3 = GCHandle.Alloc(dat, GCHandleType.Pinned);
        DiseasePostCountryUpdate(pinner3.AddrOfPinnedObject(), countryCount, totalPop);
        pinner3.Free();
    }

    //////////// DiseasePostLocalUpdate ///////////////
    public static void DiseasePostLocalUpdate(SPDiseaseData dat, long totalPop)
    {
        GCHandle pinner3 = GCHandle.Alloc(dat, GCHandleType.Pinned);
        DiseasePostLocalUpdate(pinner3.AddrOfPinnedObject(), totalPop);
        pinner3.Free();
    }

    //////////// DiseaseInitialise ///////////////
    public static void DiseaseInitialise(SPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseInitialise(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// GetGeneticDriftCost ///////////////
    public static int GetGeneticDriftCost(SPDiseaseData d, int cost)
    {
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        // ret starts at 0 but is always overwritten by the native result, which is returned
        // unchanged.
        int ret = 0;
        ret = GetGeneticDriftCost(pinner.AddrOfPinnedObject(), cost);
        pinner.Free();
		return ret;
    }

	//////////// CheckEvo ///////////////
    public static bool CheckEvo(SPDiseaseData d)
    {
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = 0;
        ret = CheckEvo(pinner.AddrOfPinnedObject());
        pinner.Free();
		// Only strictly positive results count as true: a native return of 3 gives true, while 0
		// or -1 gives false.
		return ret > 0;
    }

	//////////// SetEvoPoints ///////////////
    public static void SetEvoPoints(SPDiseaseData d, int points)
    {
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
		// The SPDiseaseData.evoPoints setter calls this. Since that setter writes no field itself,
		// the assignment's effect depends entirely on this native call.
		SetEvoPoints(pinner.AddrOfPinnedObject(), points);
        pinner.Free();
    }

	//////////// CheckTurn ///////////////
    public static bool CheckTurn(SPDiseaseData d)
    {
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        int ret = 0;
        ret = CheckTurn(pinner.AddrOfPinnedObject());
        pinner.Free();
		// The same rule as CheckEvo applies: any native result above 0 maps to true.
		return ret > 0;
    }

	//////////// SetTurn ///////////////
    public static void SetTurn(SPDiseaseData d, int turn)
    {
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
		// The SPDiseaseData.turnNumber setter calls this with the newly assigned value.
		SetTurn(pinner.AddrOfPinnedObject(), turn);
        pinner.Free();
    }


    //////////// DiseaseUpdate_Vampire ///////////////
    public static void DiseaseUpdate_Vampire(SPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseaseUpdate_Vampire(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

    //////////// DiseasePrepareTotals_Vampire ///////////////
    public static void DiseasePrepareTotals_Vampire(SPDiseaseData d)
    {
        GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
        DiseasePrepareTotals_Vampire(pinner.AddrOfPinnedObject());
        pinner.Free();
    }

	//////////// DiseaseCountryUpdate_Vampire ///////////////
    public static void DiseaseCountryUpdate_Vampire(SPDiseaseData d, SPCountryData c, SPLocalDiseaseData ld)
    {
		// Pinning matches DiseaseCountryUpdate but targets the _Vampire entry point. Both take the
		// same managed types, so the variant used depends only on which wrapper the caller
		// invokes.
		GCHandle pinner = GCHandle.Alloc(d, GCHandleType.Pinned);
		GCHandle pinner2 = GCHandle.Alloc(c, GCHandleType.Pinned);
        GCHandle pinner3 = GCHandle.Alloc(ld, GCHandleType.Pinned);
        DiseaseCountryUpdate_Vampire(pinner.AddrOfPinnedObject(), pinner2.AddrOfPinnedObject(), pinner3.AddrOfPinnedObject());
        pinner.Free();
        pinner2.Free();
        pinner3.Free();
    }

    //////////// DiseasePostCountryUpdate_Vampire ///////////////
    public static void DiseasePostCountryUpdate_Vampire(SPDiseaseData dat, int countryCount, long totalPop)
    {
        GCHandle pinner3 = GCHandle.Alloc(dat, GCHandleType.Pinned);
        DiseasePostCountryUpdate_Vampire(pinner3.AddrOfPinnedObject(), countryCount, totalPop);
        pinner3.Free();
    }

    //////////// DiseasePostLocalUpdate_Vampire ///////////////
    public static void DiseasePostLocalUpdate_Vampire(SPDiseaseData dat, long totalPop)
    {
        GCHandle pinner3 = GCHandle.Alloc(dat, GCHandleType.Pinned);
        DiseasePostLocalUpdate_Vampire(pinner3.AddrOfPinnedObject(), totalPop);
        pinner3.Free();
    }
}
