/*
 * Binds the native PlagueExternalMP library and hands it managed callbacks for random numbers and
 * for per-country changes to population and disease effects. InitialisePluginCallbacks wraps each
 * handler in a delegate, keeps the delegate in a static field, turns it into a function pointer
 * and passes it to the matching setter. It then logs the library's handshake value. Each country
 * handler looks up the country and disease by number through World.instance. If either lookup
 * fails it logs an error and does nothing; otherwise it forwards the call to the country object.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MPPluginManager  {
	
	/// <summary>
	/// Its value is only read once, in the log line at the end of InitialisePluginCallbacks.
	/// </summary>
	[DllImport ("PlagueExternalMP")]
	public static extern int GetHandshake();
	
	
	[DllImport ("PlagueExternalMP", EntryPoint = "SetDebugFunction")]
	public static extern void SetDebugFunction (System.IntPtr fp);
	
	[DllImport ("PlagueExternalMP", EntryPoint = "SetDoubleRandFunction")]
	public static extern void SetDoubleRandFunction (System.IntPtr fp);
	
	[DllImport ("PlagueExternalMP", EntryPoint = "SetIntRandFunction")]
	public static extern void SetIntRandFunction (System.IntPtr fp);

	[DllImport ("PlagueExternalMP", EntryPoint = "SetTransferPopulationFunction")]
	public static extern void SetTransferPopulationFunction (System.IntPtr fp);	
	
	[DllImport ("PlagueExternalMP", EntryPoint = "SetImmuneShockFunction")]
	public static extern void SetImmuneShockFunction (System.IntPtr fp);

	[DllImport ("PlagueExternalMP", EntryPoint = "SetBenignMimicFunction")]
	public static extern void SetBenignMimicFunction (System.IntPtr fp);	
	
	[DllImport ("PlagueExternalMP", EntryPoint = "SetLethalAttackFunction")]
	public static extern void SetLethalAttackFunction (System.IntPtr fp);			
	
	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void ExternalDebug(string str);
	private static ExternalDebug debugCallback;

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate double ExternalDoubleRandProvider(double min, double max);
	/// <summary>
	/// This field and the other callback fields are static so each delegate stays reachable while
	/// the native code holds its pointer. If a delegate were collected, the library would be left
	/// calling an invalid pointer.
	/// </summary>
	private static ExternalDoubleRandProvider doubleRandCallback;

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate int ExternalIntRandProvider(int min, int max);
	private static ExternalIntRandProvider intRandCallback;	

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate double ExternalTransferPopulationProvider(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to);
	private static ExternalTransferPopulationProvider transferPopulationCallback;	


	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void ExternalLethalAttackProvider(int countryNumber, double number, int diseaseID);
	private static ExternalLethalAttackProvider lethalAttackCallback;	

	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void ExternalImmuneShockProvider(int countryNumber, int diseaseID);
	private static ExternalImmuneShockProvider immuneShockCallback;		
	
	//Setup Function pointer (Callback) 
	[UnmanagedFunctionPointer(CallingConvention.StdCall)]
	public delegate void ExternalBenignMimicProvider(int countryNumber, int diseaseID);
	private static ExternalBenignMimicProvider benignMimicCallback;		
	
	private static void ExternalDebugCallback(string str) {
	}


	
	/// <summary>
	/// Returns 0 when the country or disease number does not resolve. Otherwise it returns whatever
	/// Country.TransferPopulation reports for moving the given amount between the two population
	/// types.
	/// </summary>
	private static double ExternalTransferPopulation(int countryNumber, double number, Country.EPopulationType PT_from, int diseaseID, Country.EPopulationType PT_to)
	{
		Country country = World.instance.GetCountry(countryNumber);
		Disease disease = World.instance.GetDisease(diseaseID);
		
		if (country == null || disease == null) {
			Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: "+diseaseID + " c: " + country + " d: " + disease);
			return 0;
		}

		return country.TransferPopulation(number,PT_from,disease,PT_to);
	}
		
	/// <summary>
	/// The cast uses "as", so a country that is not an MPCountry becomes null and is handled like a
	/// missing one.
	/// </summary>
	private static void ExternalLethalAttack(int countryNumber, double number, int diseaseID)
	{
		MPCountry country = World.instance.GetCountry(countryNumber) as MPCountry;
		Disease disease = World.instance.GetDisease(diseaseID);
		
		if (country == null || disease == null) {
			Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: "+diseaseID + " c: " + country + " d: " + disease);
			return;
		}
				
		country.CountryLethalAttack(number,disease);
	}

	/// <summary>
	/// Uses the same lookup and failure rules as ExternalLethalAttack, with no amount passed
	/// through.
	/// </summary>
	private static void ExternalImmuneShock(int countryNumber, int diseaseID)
	{
		MPCountry country = World.instance.GetCountry(countryNumber) as MPCountry;
		Disease disease = World.instance.GetDisease(diseaseID);
		
		if (country == null || disease == null) {
			Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: "+diseaseID + " c: " + country + " d: " + disease);
			return;
		}
				
		country.CountryImmuneShock(disease);
	}	
	
	/// <summary>
	/// Here both the country and the disease must be multiplayer types; a plain Disease is treated
	/// as missing.
	/// </summary>
	private static void ExternalBenignMimic(int countryNumber, int diseaseID)
	{
		MPCountry country = World.instance.GetCountry(countryNumber) as MPCountry;
		MPDisease disease = World.instance.GetDisease(diseaseID) as MPDisease;
		
		if (country == null || disease == null) {
			Debug.LogError("Attempt to transfer with null country or disease: " + countryNumber + " disease: "+diseaseID + " c: " + country + " d: " + disease);
			return;
		}
				
		country.CountryBenignMimic(disease);
	}		

	/// <summary>
	/// The library can only reach these handlers after this runs. Each block follows the same
	/// order: first store the delegate, then take its pointer, then register it.
	/// </summary>
	public static void InitialisePluginCallbacks()
	{
		//CALLBACKS
		//Create the callback and get the Marshal pointer to it
		doubleRandCallback = ModelUtils.DoubleRand;
		// The pointer is valid only while the delegate in doubleRandCallback is alive, which is
		// why the delegate is stored before the pointer is taken.
		System.IntPtr pExternalDoubleRandProvider = Marshal.GetFunctionPointerForDelegate(doubleRandCallback);
		
		SetDoubleRandFunction (pExternalDoubleRandProvider);
		
		//Create the callback and get the Marshal pointer to it
		intRandCallback = ModelUtils.IntRand;
		System.IntPtr pExternalIntRandProvider = Marshal.GetFunctionPointerForDelegate(intRandCallback);
		
		SetIntRandFunction (pExternalIntRandProvider);

		//Create the callback and get the Marshal pointer to it
		transferPopulationCallback = ExternalTransferPopulation;
		System.IntPtr pExternalTransferPopulationProvider = Marshal.GetFunctionPointerForDelegate(transferPopulationCallback);
		
		// From here on the library can move population through ExternalTransferPopulation and use
		// its return value.
		SetTransferPopulationFunction (pExternalTransferPopulationProvider);
		
		//Create the callback and get the Marshal pointer to it
		lethalAttackCallback = ExternalLethalAttack;
		System.IntPtr pExternalLethalAttackProvider = Marshal.GetFunctionPointerForDelegate(lethalAttackCallback);
		
		SetLethalAttackFunction (pExternalLethalAttackProvider);		
		
		//Create the callback and get the Marshal pointer to it
		immuneShockCallback = ExternalImmuneShock;
		System.IntPtr pExternalImmuneShockProvider = Marshal.GetFunctionPointerForDelegate(immuneShockCallback);
		
		SetImmuneShockFunction (pExternalImmuneShockProvider);	
		
		//Create the callback and get the Marshal pointer to it
		benignMimicCallback = ExternalBenignMimic;
		System.IntPtr pExternalBenignMimicProvider = Marshal.GetFunctionPointerForDelegate(benignMimicCallback);
		
		SetBenignMimicFunction (pExternalBenignMimicProvider);			
		
		
		// GetHandshake is called only after every setter, and its result is only written to the
		// log.
		Debug.Log("/HS/  PlagueExternalMP Plugin Handshake [" + GetHandshake() + "]");		
	}		
	
}
