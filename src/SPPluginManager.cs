/*
 * Passes managed random-number functions to the native library PlagueExternal as unmanaged
 * function pointers. InitialisePluginCallbacks wraps the ModelUtils float and int generators in
 * delegates and registers each with its native setter.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SPPluginManager
{
	/// <summary>
	/// Cdecl must match the calling convention the native side uses to call back, or the stack is
	/// corrupted on return.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ExternalDebug(string str);
	
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate float ExternalFloatRandProvider(float min, float max);
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int ExternalIntRandProvider(int min, int max);

    /// <summary>
    /// Static fields keep the registered delegates reachable for the life of the process.
    /// </summary>
    private static ExternalDebug debugCallback = null;
	private static ExternalFloatRandProvider floatRandCallback = null;
    private static ExternalIntRandProvider intRandCallback = null;

    [DllImport("PlagueExternal")]
    public static extern void SetDebugFunction(System.IntPtr fp);

    [DllImport("PlagueExternal")]
    public static extern void SetFloatRandFunction(System.IntPtr fp);

    [DllImport("PlagueExternal")]
    public static extern void SetIntRandFunction(System.IntPtr fp);
	
	private static void ExternalDebugCallback(string str)
	{
		Debug.Log("::External Debug:: "+str);
	}

	public static void InitialisePluginCallbacks()
	{
		// Storing the delegate in a static field before taking its pointer stops it from being
		// garbage-collected while native code may still call through that pointer.
		floatRandCallback = ModelUtils.FloatRand;
		System.IntPtr ptr = Marshal.GetFunctionPointerForDelegate(floatRandCallback);
        SetFloatRandFunction(ptr);

        intRandCallback = ModelUtils.IntRand;
        ptr = Marshal.GetFunctionPointerForDelegate(intRandCallback);
        SetIntRandFunction(ptr);
    }
}
