/*
 * Connects the game model to the native PlagueExternalCoop library in both directions.
 * InitialisePluginCallbacks wraps the managed random-number functions and four world-changing
 * handlers in Cdecl delegates. It turns each delegate into a function pointer and passes it to the
 * matching native setter. Native code then calls back with integer country and disease ids. Each
 * handler looks those ids up through World.instance, logs an error and returns early when a lookup
 * fails or the object is not the coop type it needs, and otherwise forwards the call to the
 * country.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class CoopPluginManager
{
	[DllImport("PlagueExternalCoop")]
	public static extern int GetHandshake();

	[DllImport("PlagueExternalCoop")]
	public static extern void SetDebugFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetDoubleRandFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetIntRandFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetTransferPopulationFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetImmuneShockFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetBenignMimicFunction(IntPtr fp);

	[DllImport("PlagueExternalCoop")]
	public static extern void SetLethalAttackFunction(IntPtr fp);

	private static void ExternalDebugCallback(string str)
	{
	}

	/// <summary>
	/// Passes the native arguments straight to Country.TransferPopulation with a final 0.0 and
	/// returns its result to native code. If either id does not resolve, it logs the ids and
	/// objects and returns 0.0.
	/// </summary>
	private static double ExternalTransferPopulation(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to)
	{
		Country country = World.instance.GetCountry(countryNumber);
		Disease disease = World.instance.GetDisease(diseaseID);
		if (country == null || disease == null)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Attempt to transfer with null country or disease: ",
				countryNumber,
				" disease: ",
				diseaseID,
				" c: ",
				country,
				" d: ",
				disease
			}));
			return 0.0;
		}
		return country.TransferPopulation(number, PT_from, disease, PT_to, 0.0);
	}

	private static void ExternalLethalAttack(int countryNumber, double number, int diseaseID)
	{
		// The 'as' cast makes a country that is not a CoopCountry come out null, so it takes the
		// same error path as an unknown id.
		CoopCountry coopCountry = World.instance.GetCountry(countryNumber) as CoopCountry;
		Disease disease = World.instance.GetDisease(diseaseID);
		if (coopCountry == null || disease == null)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Attempt to transfer with null country or disease: ",
				countryNumber,
				" disease: ",
				diseaseID,
				" c: ",
				coopCountry,
				" d: ",
				disease
			}));
			return;
		}
		coopCountry.CountryLethalAttack(number, disease);
	}

	private static void ExternalImmuneShock(int countryNumber, int diseaseID)
	{
		CoopCountry coopCountry = World.instance.GetCountry(countryNumber) as CoopCountry;
		Disease disease = World.instance.GetDisease(diseaseID);
		if (coopCountry == null || disease == null)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Attempt to transfer with null country or disease: ",
				countryNumber,
				" disease: ",
				diseaseID,
				" c: ",
				coopCountry,
				" d: ",
				disease
			}));
			return;
		}
		coopCountry.CountryImmuneShock(disease);
	}

	private static void ExternalBenignMimic(int countryNumber, int diseaseID)
	{
		// Both lookups must yield coop subclasses, because CountryBenignMimic takes a CoopDisease
		// rather than a plain Disease.
		CoopCountry coopCountry = World.instance.GetCountry(countryNumber) as CoopCountry;
		CoopDisease coopDisease = World.instance.GetDisease(diseaseID) as CoopDisease;
		if (coopCountry == null || coopDisease == null)
		{
			Debug.LogError(string.Concat(new object[]
			{
				"Attempt to transfer with null country or disease: ",
				countryNumber,
				" disease: ",
				diseaseID,
				" c: ",
				coopCountry,
				" d: ",
				coopDisease
			}));
			return;
		}
		coopCountry.CountryBenignMimic(coopDisease);
	}

	/// <summary>
	/// Registers every callback with the native library. For each one, the delegate is stored in a
	/// static field first, then converted to a pointer, then handed to its setter. Storing it keeps
	/// the delegate reachable: GetFunctionPointerForDelegate does not keep the delegate alive, and
	/// a collected delegate would leave native code holding an invalid pointer. The handshake value
	/// is read and logged only after all six registrations.
	/// </summary>
	public static void InitialisePluginCallbacks()
	{
		CoopPluginManager.doubleRandCallback = new CoopPluginManager.ExternalDoubleRandProvider(ModelUtils.DoubleRand);
		IntPtr functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.doubleRandCallback);
		CoopPluginManager.SetDoubleRandFunction(functionPointerForDelegate);
		CoopPluginManager.intRandCallback = new CoopPluginManager.ExternalIntRandProvider(ModelUtils.IntRand);
		functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.intRandCallback);
		CoopPluginManager.SetIntRandFunction(functionPointerForDelegate);
		CoopPluginManager.transferPopulationCallback = new CoopPluginManager.ExternalTransferPopulationProvider(CoopPluginManager.ExternalTransferPopulation);
		functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.transferPopulationCallback);
		CoopPluginManager.SetTransferPopulationFunction(functionPointerForDelegate);
		CoopPluginManager.lethalAttackCallback = new CoopPluginManager.ExternalLethalAttackProvider(CoopPluginManager.ExternalLethalAttack);
		functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.lethalAttackCallback);
		CoopPluginManager.SetLethalAttackFunction(functionPointerForDelegate);
		CoopPluginManager.immuneShockCallback = new CoopPluginManager.ExternalImmuneShockProvider(CoopPluginManager.ExternalImmuneShock);
		functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.immuneShockCallback);
		CoopPluginManager.SetImmuneShockFunction(functionPointerForDelegate);
		CoopPluginManager.benignMimicCallback = new CoopPluginManager.ExternalBenignMimicProvider(CoopPluginManager.ExternalBenignMimic);
		functionPointerForDelegate = Marshal.GetFunctionPointerForDelegate(CoopPluginManager.benignMimicCallback);
		CoopPluginManager.SetBenignMimicFunction(functionPointerForDelegate);
		Debug.Log("/HS/  PlagueExternalCoop Plugin Handshake [" + CoopPluginManager.GetHandshake() + "]");
	}

	private static CoopPluginManager.ExternalDebug debugCallback;

	/// <summary>
	/// These static fields are the only managed references to the marshalled callbacks. Reassigning
	/// one lets the previous delegate be collected even if native code still holds its pointer.
	/// </summary>
	private static CoopPluginManager.ExternalDoubleRandProvider doubleRandCallback;

	private static CoopPluginManager.ExternalIntRandProvider intRandCallback;

	private static CoopPluginManager.ExternalTransferPopulationProvider transferPopulationCallback;

	private static CoopPluginManager.ExternalLethalAttackProvider lethalAttackCallback;

	private static CoopPluginManager.ExternalImmuneShockProvider immuneShockCallback;

	private static CoopPluginManager.ExternalBenignMimicProvider benignMimicCallback;

	/// <summary>
	/// Each delegate is marked Cdecl so its calling convention matches the native function-pointer
	/// types. Parameter order and types must match the native side exactly, and enum parameters
	/// cross the boundary as their underlying integer values.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ExternalDebug(string str);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate double ExternalDoubleRandProvider(double min, double max);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int ExternalIntRandProvider(int min, int max);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate double ExternalTransferPopulationProvider(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ExternalLethalAttackProvider(int countryNumber, double number, int diseaseID);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ExternalImmuneShockProvider(int countryNumber, int diseaseID);

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ExternalBenignMimicProvider(int countryNumber, int diseaseID);
}
