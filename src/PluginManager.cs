using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Single-player counterpart of MPPluginManager for the PlagueExternal plugin. It supplies float
/// rather than double random numbers.
/// </summary>
public class PluginManager  {
	
  	[DllImport ("PlagueExternal", EntryPoint = "SetDebugFunction")]
	public static extern void SetDebugFunction (System.IntPtr fp);	
	
	[DllImport ("PlagueExternal", EntryPoint = "SetFloatRandFunction")]
	public static extern void SetFloatRandFunction (System.IntPtr fp);
	
	[DllImport ("PlagueExternal", EntryPoint = "SetIntRandFunction")]
	public static extern void SetIntRandFunction (System.IntPtr fp);
	
	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void ExternalDebug(string str);
	private static ExternalDebug debugCallback;

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate float ExternalFloatRandProvider(float min, float max);
	/// <summary>
	/// Static fields keep the delegates reachable for as long as the native side holds their
	/// pointers.
	/// </summary>
	private static ExternalFloatRandProvider floatRandCallback;

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate int ExternalIntRandProvider(int min, int max);
	private static ExternalIntRandProvider intRandCallback;	
	
	private static void ExternalDebugCallback(string str) {
		Debug.Log("::External:: " + str);
	}
	
	/// <summary>
	/// Must run before PlagueExternal code asks for random numbers.
	/// </summary>
	public static void InitialisePluginCallbacks() {
		
		//CALLBACKS
		//Create the callback and get the Marshal pointer to it
		floatRandCallback = ModelUtils.FloatRand;
		System.IntPtr pExternalFloatRandProvider = Marshal.GetFunctionPointerForDelegate(floatRandCallback);
		
		SetFloatRandFunction (pExternalFloatRandProvider);
		
		//Create the callback and get the Marshal pointer to it
		intRandCallback = ModelUtils.IntRand;
		System.IntPtr pExternalIntRandProvider = Marshal.GetFunctionPointerForDelegate(intRandCallback);
		
		SetIntRandFunction (pExternalIntRandProvider);		
	}	
	
}
