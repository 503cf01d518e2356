/*
 * Bridges managed game data to the native PlagueExternalCoop library. Each managed overload pins
 * the given object with a GCHandle so the garbage collector cannot move it during the call. It
 * then passes the pinned address to the extern of the same name and frees the handle.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CoopCountryExternal
{
	public static void CountryTest(CoopCountryData c)
	{
		GCHandle handle = GCHandle.Alloc(c, GCHandleType.Pinned);
		CountryTest(handle.AddrOfPinnedObject());
		handle.Free();
	}

	[DllImport("PlagueExternalCoop")]
	public static extern void CountryTest(System.IntPtr c);
	
	public static double GetPublicOrderEffect(CoopLocalDiseaseData ld)
	{
		// Stays 0 if pinning or the native call throws, so a failure reads as no public order
		// effect.
		double retval = 0;
		try
		{
			GCHandle handle = GCHandle.Alloc(ld, GCHandleType.Pinned);
			retval = GetPublicOrderEffect(handle.AddrOfPinnedObject());
			handle.Free();
		}
		catch (Exception e)
		{
			Debug.LogError("Exception in unmanaged code: " + e);
		}
		return retval;
	}

	[DllImport("PlagueExternalCoop")]
	public static extern double GetPublicOrderEffect(System.IntPtr ld);
	
	public static void UpdatePublicOrder(CoopCountryData c, double infectedPublicOrder, double difficultyVariable)
	{
		// Failures are only logged and swallowed, so callers get no signal that the update did not
		// happen.
		try
		{
			GCHandle handle = GCHandle.Alloc(c, GCHandleType.Pinned);
			UpdatePublicOrder(handle.AddrOfPinnedObject(), infectedPublicOrder, difficultyVariable);
			handle.Free();
		}
		catch (Exception e)
		{
			Debug.LogError("Exception in unmanaged code: " + e);
		}
	}

	[DllImport("PlagueExternalCoop")]
	public static extern void UpdatePublicOrder(System.IntPtr c, double infectedPublicOrder, double difficultyVariable);
}
