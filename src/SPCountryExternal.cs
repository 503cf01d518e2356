/*
 * Wraps three native PlagueExternal functions that take raw pointers. Each wrapper pins the
 * managed object, passes its address, and frees the pin once the call returns. The wrappers share
 * names with the imports and are told apart by parameter type.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SPCountryExternal {

	[DllImport ("PlagueExternal", EntryPoint = "CountryTest")]
	public static extern void CountryTest (System.IntPtr c);
	
	[DllImport ("PlagueExternal", EntryPoint = "GetPublicOrderEffect")]
	public static extern float GetPublicOrderEffect (System.IntPtr ld);
	
	[DllImport ("PlagueExternal", EntryPoint = "UpdatePublicOrder")]
	public static extern void UpdatePublicOrder (System.IntPtr c, float infectedPublicOrder, float difficultyVariable);
	
	
	
	public static void CountryTest(SPCountryData c) {
		
		System.Runtime.InteropServices.GCHandle gch;
		
		// Pinning keeps the object from moving while native code reads its address. Alloc with
		// Pinned throws ArgumentException for objects with non-blittable fields.
		gch = System.Runtime.InteropServices.GCHandle.Alloc(c, System.Runtime.InteropServices.GCHandleType.Pinned);
		CountryTest (gch.AddrOfPinnedObject());
		gch.Free();		
	}
	
	public static float GetPublicOrderEffect (SPLocalDiseaseData ld) {
		
		float res;
		
		System.Runtime.InteropServices.GCHandle gch;
		gch = System.Runtime.InteropServices.GCHandle.Alloc(ld, System.Runtime.InteropServices.GCHandleType.Pinned);
		// The float from the native call is returned unchanged.
		res = GetPublicOrderEffect (gch.AddrOfPinnedObject());
		gch.Free();		
		
		return res;		
		
	}
		
	public static void UpdatePublicOrder (SPCountryData c, float infectedPublicOrder, float difficultyVariable) {

		System.Runtime.InteropServices.GCHandle gch;
		
		gch = System.Runtime.InteropServices.GCHandle.Alloc(c, System.Runtime.InteropServices.GCHandleType.Pinned);
		// Only c is passed by address, so it is the one argument the library can write into. The
		// two floats are passed by value.
		UpdatePublicOrder (gch.AddrOfPinnedObject(), infectedPublicOrder, difficultyVariable);
		gch.Free();		
	}

}
