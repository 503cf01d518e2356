/*
 * Provides test helpers for the Android build. TestSaveScenario writes two small text files into a
 * folder under the app's scenario storage, reads one of them back into the log and zips both.
 * TestScenario runs that step and then asks the player activity to launch another app with the
 * folder name. ShareText sends a plain-text share intent through a chooser, and the last two
 * methods switch between two test scroll objects. Start must run before the Java-backed methods
 * because it fetches the activity.
 */
using System;
using System.IO;
using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject testScroll1;
	public GameObject testScroll2;

	private AndroidJavaClass unity;
	private AndroidJavaObject currentActivity;
	private string subject = "WORD-O-MAZE";
	private string body = "PLAY THIS AWESOME. GET IT ON THE PLAYSTORE";

	// Use this for initialization
	void Start () {
		unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void TestSaveScenario(string scenarioFilename) {
		// for testing
		string folderPath = Application.persistentDataPath;
		Debug.Log("---dir:" + folderPath + "/scenarios/" + scenarioFilename);
		// CreateDirectory also succeeds when the folder already exists and returns its info, so
		// repeated runs reuse the same folder.
		DirectoryInfo di = Directory.CreateDirectory(folderPath + "/scenarios/" + scenarioFilename);

		// scenario.txt
		string scenarioPath = di.FullName + "/scenario.txt";
		// File.CreateText overwrites an existing file, so each run replaces both files.
		using (StreamWriter sw = File.CreateText(scenarioPath)) {
			sw.WriteLine ("Hello");
			sw.WriteLine ("And");
			sw.WriteLine (scenarioFilename);
		}

		// disease.txt
		string diseasePath = di.FullName + "/disease.txt";
		using (StreamWriter sw = File.CreateText(diseasePath)) {
			sw.WriteLine ("Hello");
			sw.WriteLine ("And");
			sw.WriteLine ("Disease");
		}

		// Reads the second file back line by line to confirm in the log that it was written.
		using (StreamReader sr = File.OpenText(diseasePath)) {
			string s = string.Empty;
			while ((s = sr.ReadLine()) != null) {
				Debug.Log(s);
			}
		}

		// to test imported scenario
		string exportZip = Application.persistentDataPath + "/scenarios/" + scenarioFilename + ".plagueinc";

		string[] filenames = new string[]{scenarioPath, diseasePath};
		// The archive is written next to the scenario folder, named after it with an extra
		// extension. Its size is logged to confirm that it exists.
		ZipUtil.Zip(exportZip, filenames);
		Debug.Log("---exportZip:" + exportZip + ", size:" + new FileInfo(exportZip).Length);
	}

	public void TestScenario1() {
		TestScenario("Scenario1");
	}

	public void TestScenario2() {
		TestScenario("Scenario2");
	}

	/// <summary>
	/// Files are written before launch so the launched app can find the folder by the name that is
	/// passed. The activity method's boolean result is only logged.
	/// </summary>
	public void TestScenario(string scenarioFilename) {
		Debug.Log("TEST SCENARIO");

		// export a zip file to the app's data folder.
		TestSaveScenario(scenarioFilename);

		// launch the game
		bool res = currentActivity.Call<bool>("launchGame2", "com.talleria.plagueinc.plagueincdummyapp", scenarioFilename);
		Debug.Log("----res:" + res);
	}

	public void ShareText() {
		try {
				// Builds an ACTION_SEND intent of type text/plain with subject and text extras.
				// Each setter is called through Call<AndroidJavaObject> because Intent setters
				// return the intent. Any failure, including running off Android, is caught and
				// logged.
				AndroidJavaClass intentClass = 
					new AndroidJavaClass("android.content.Intent");
				AndroidJavaObject intentObject = 
					new AndroidJavaObject("android.content.Intent");
				intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
				intentObject.Call<AndroidJavaObject>("setType", "text/plain");
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
				intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

				// Wrapping the intent in a chooser makes Android list the apps that can handle it
				// instead of picking a default.
				AndroidJavaObject intent = intentClass
					.CallStatic<AndroidJavaObject>("createChooser",intentObject, "Play using");
				currentActivity.Call("startActivity", intent);
			} catch (Exception e) {
				Debug.LogError("SCM - e:" + e);
			}
	}

	/// <summary>
	/// Only one of the two test scrolls is active at a time; ShowTestScroll2 applies the reverse.
	/// </summary>
	public void ShowTestScroll1() {
		testScroll1.SetActive(true);
		testScroll2.SetActive(false);
	}

	public void ShowTestScroll2() {
		testScroll2.SetActive(true);
		testScroll1.SetActive(false);
	}

}
