using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using System.Xml.Serialization;
using System.Text;


/// <summary>
/// Static store of per-language tag tables. Tags are keyed in lowercase; a lookup miss in any
/// language falls back to the English table, then to the tag itself.
/// </summary>
public static class CLocalisationManager {
	public delegate void LanguageChangeEvent(string language, string code);
	public static event LanguageChangeEvent languageChangeEvent;

	private const string FALLBACK_LANGUAGE = "English";

	private static Dictionary<string,string> mpCurrentLanguage;
	private static Dictionary<string, string> mpLanguageCodes;
	private static Dictionary<string, string> localisatedLanguageNames;
	private static HashSet<string> usedTags = new HashSet<string>();
	private static HashSet<string> usedLanguageTags;

	//localised texts of every loaded language
	private static Dictionary<string, Dictionary<string,string>> mpLocalisedTexts = new Dictionary<string, Dictionary<string, string>>();//key/value pair of localised text
	private static Dictionary<string, HashSet<string>> mpLowerTags = new Dictionary<string, HashSet<string>>();

	
	public static string mainLanguage;
	private static bool mbHasInitialised = false;

	/// <summary>
	/// Empty until ActiveLanguage is first set; GetText returns empty strings until a language has
	/// loaded.
	/// </summary>
	private static string mCurrentLanguage = string.Empty;
	public static string ActiveLanguage {
		get { return mCurrentLanguage; }
		set {
			if (string.IsNullOrEmpty (value)) {
				mCurrentLanguage = string.Empty;
				mpCurrentLanguage = null;
				return;
			}
			// An unknown name is first matched against the native display names ("Deutsch" maps to
			// "German"); anything else becomes the first registered language, English.
			if (!mpLanguageCodes.ContainsKey (value)) {
				if (localisatedLanguageNames.ContainsValue (value)) {
					foreach (var pair in localisatedLanguageNames) {
						if (pair.Value == value) {
							value = pair.Key;
						}
					}
				} else {
					value = mpLanguageCodes.Keys.First();
				}
			}
			// Loads the table on first use; a missing resource leaves the table null, so the
			// ContainsKey check below still passes and lookups then go straight to the English
			// fallback.
			if (!mpLocalisedTexts.ContainsKey (value)) {
				InitialiseLanguage (value);
			}
			if (mpLocalisedTexts.ContainsKey (value)) {
				mCurrentLanguage = value;
				mpCurrentLanguage = mpLocalisedTexts [mCurrentLanguage];
				mbHasInitialised = true;
				if (languageChangeEvent != null) {
					languageChangeEvent(mCurrentLanguage,GetLanguageCode(mCurrentLanguage));
				}
			} else {
				Debug.LogError("Could not find Language: " + value);
				// Keeps the previous state if nothing is loaded; listeners are not told about this
				// fallback.
				if (mpLocalisedTexts.Count>0) {

					mCurrentLanguage = mpLocalisedTexts.First ().Key;
					mpCurrentLanguage = mpLocalisedTexts [mCurrentLanguage];

				}
			}

		}
	}

	public static string defaultLanguage;

	/// <summary>
	/// Deletes all data for language files that has been imported as part of 'custom languages'
	/// </summary>
	public static void Clear(){
		importedCustomLocalisations.Clear ();
	}

	/// <summary>
	/// Initialises language handling. Locates language filenames. Does not load any languages.
	/// Call before calling any other related functions
	/// </summary>
	public static void Initialise() {
		// The system culture is kept for display, while parsing and formatting on this thread
		// become culture-independent from here on.
		systemCulture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

		// Insertion order matters: GetLanguageName and GetLanguageID use this order as the index,
		// so adding a language in the middle shifts every later ID.
		mpLanguageCodes = new Dictionary<string, string> ();
		localisatedLanguageNames = new Dictionary<string, string> ();
		AddLanguage("English", FALLBACK_LANGUAGE, "en");
		AddLanguage("German", "Deutsch", "de");
		AddLanguage("French", "Français", "fr");
		AddLanguage("Russian", "Русский", "ru");
		AddLanguage("Spanish", "Español", "es");
		AddLanguage("Japanese", "日本の", "ja");
		AddLanguage("Portuguese", "Português", "pt");
		AddLanguage("Italian", "Italiano", "it");
		AddLanguage("Chinese Simplified", "简体中文", "zh-Hans");
		AddLanguage("Chinese Traditional", "繁體中文", "zh-Hant");
		AddLanguage("Korean", "한국어", "ko");
	}

	/// <summary>
	/// Gets the text. Tags are not case sensitive so they are saved as lowercase.
	/// </summary>
	/// <returns>The text.</returns>
	/// <param name="tagName">Tag name.</param>
	/// <param name="ignoreErrors">If set to <c>true</c> ignore warning messages.</param>
	/// <param name="forceLanguage">Returns the tag in the specified language rather than the current one.</param> 
	public static string GetText(string tagName, bool ignoreErrors = false, string forceLanguage = "") {
		// Also covers calls made before any language has been activated.
		if (string.IsNullOrEmpty(tagName) || !mbHasInitialised) {
			return string.Empty;
		}
		Dictionary<string, string> currentTable = mpCurrentLanguage;

		if (!string.IsNullOrEmpty (forceLanguage)) {
			if (mpLocalisedTexts.ContainsKey (forceLanguage)) {
				currentTable = mpLocalisedTexts [forceLanguage];
			} else {
				// A forced language that was never loaded returns the raw tag rather than loading
				// it.
				return tagName;
			}
		}

		string origTagName = tagName;
		// Case is dropped for matching, but the original casing is what is returned when no table
		// has the tag.
		tagName = tagName.ToLower();

		//localised language exists
		if (currentTable != null)
		{
			//first way, the tag lowerised
			if (currentTable.ContainsKey(tagName))
			{
				usedTags.Add(tagName);
				return currentTable[tagName];
			}

			//fallback 1, the lowercase tag trimmed
			string downn = tagName.Trim();
			if (currentTable.ContainsKey(downn))
			{
				usedTags.Add(downn);
				return currentTable[downn];
			}

			// fallback 2, returning the English text
			if (forceLanguage != FALLBACK_LANGUAGE) {
				return GetText (origTagName, ignoreErrors, FALLBACK_LANGUAGE);
			}

			return origTagName;
		}
		
		//if there is no languages to localise, return the tag itself if we ignore errors
		if (ignoreErrors)
		{
			return origTagName;
		}
		
		//if everything else fails, do a fallback to English
		if (forceLanguage != FALLBACK_LANGUAGE)
		{
			return GetText(origTagName, ignoreErrors, FALLBACK_LANGUAGE);
		}
		
		return origTagName;
	}

	/// <summary>
	/// Returns the text from given language without checking if that language is activated
	/// </summary>
	/// <param name="languageName">Name of the language</param>
	/// <param name="tagName">Tag name to search</param>
	public static string GetTextFromLanguage(string languageName,string tagName){
		if(!mpLocalisedTexts.ContainsKey(languageName)){
			InitialiseLanguage(languageName);
		}
		if(mpLocalisedTexts.ContainsKey(languageName) && mpLocalisedTexts[languageName] != null){
			tagName = tagName.ToLower();
			if(mpLocalisedTexts[languageName].ContainsKey(tagName)){
				return mpLocalisedTexts[languageName][tagName];
			}
		}
		string message = "Cannot find Localication Text from Tag: "+tagName+"  Language: "+languageName;
		return message;
	}


	public static void AddLanguage(string languageName, string languageLoc,string filepath) {
		mpLanguageCodes[languageName] = filepath;
		localisatedLanguageNames [languageName] = languageLoc;
	}

	public static bool LanguageExists(string languageName) {
		return mpLanguageCodes.ContainsKey(languageName);
	}

	public static bool LanguageHasTag(string tag) {
		// Throws if no language is active, because the current table is null until then.
		return mpCurrentLanguage.ContainsKey(tag.ToLower());
	}
	
	public static bool LanguageHasLowerTag(string tag) {
		if (mpLowerTags.ContainsKey(ActiveLanguage)) {
			return mpLowerTags[ActiveLanguage].Contains(tag.ToLower());
		}
		return false;
	}
	
	public static void InitialiseLanguage(string languageName) {

		UnityEngine.Debug.Log ("INITIALISE: " + languageName);

		// Does nothing for unregistered names or tables already loaded, so repeated calls cost
		// only the log line.
		if(!mpLocalisedTexts.ContainsKey(languageName) && mpLanguageCodes.ContainsKey(languageName)) {
			// Resource path is the language code under Data/Languages, for example
			// "Data/Languages/de".
			mpLocalisedTexts[languageName] = LoadLanguageFile("Data/Languages/" + mpLanguageCodes[languageName], "\r\n", "\n", "\r");
			mpLowerTags[languageName] = new HashSet<string>();
			foreach (var tag in mpLocalisedTexts[languageName] ?? new Dictionary<string, string>()) {
				mpLowerTags[languageName].Add(tag.Key.ToLower());
			}
			return;
		}
	}

	public static string GetLocalisedLanguageName(string language) {
		return localisatedLanguageNames [language];
	}

	public static string GetLanguageCode(string languageName){
		if (mpLanguageCodes.ContainsKey (languageName)) {
			return mpLanguageCodes [languageName];
		} else {
			Debug.LogError("Unknown language: '"+languageName+"'");
			return "en";
		}
	}

	public static string[] GetLanguages() {
		return mpLanguageCodes.Keys.ToArray ();
	}
	
	/// <summary>
	/// Treats "0" the same as an empty value.
	/// </summary>
	public static bool IsValidString(string s) {
		if(string.IsNullOrEmpty(s)) return false;
		return s != "0";
	}
	
	public static int GetLanguageNum() {
		return mpLanguageCodes.Count;
	}
	
	public static string GetLanguageName(int index) {
		int i = 0;
		foreach (var l in mpLanguageCodes.Keys) {
			if (index == i++) {
				return l;
			}
		}
		return "Invalid Language";
	}

	/// <summary>
	/// Sets the current language from the custom import data
	/// </summary>
	/// <param name="languageName">Language name.</param>
	/// <param name="languagePairs">Language pairs.</param>
	public static void SetMainCustomLanguage(string languageName, Dictionary<string,string > languagePairs){
		mainLanguage = languageName;
		importedCustomLocalisations [mainLanguage] = languagePairs;
	}
	
	/// <summary>
	/// Parses lines of the form "tag" = "text"; with # comments. Spaces, '=' and ';' between quotes
	/// are skipped. isAlien is true while inside a quoted string, and backslash escapes the next
	/// character there. The separator arguments are not used.
	/// </summary>
	private static Dictionary<string,string> LanguageDataToPairs(string filepath,string data,string comparitor="\r\n",string backup="\n",string backup2="\r") {
		Dictionary<string, string> pairs = new Dictionary<string, string> ();
		int length = data.Length;
		bool isAlien = false;
		bool isComment = false;
		int tagBegin = 0;
		int tagEnd = 0;
		bool tagFound = false;
		bool escapeMode = false;
		string tagString = null;
		string textString = null;
		int taggings = 0;
		char code;
		bool outsideString = true;
		int i = 0;
		int j = 0;
		int whitespaces = 1;
		bool badFormatNoted = false;
		
		for (i = 0; i < length; i++) {
			code = data[i];
			if (!isComment && isAlien) {
				if (escapeMode) {
					escapeMode = false;
				} else {
					if (code == '\\') {
						escapeMode = true;
					} else if (code == '\"') {
						// A closing quote while a tag is open captures the tag; a later closing
						// quote captures the text.
						if (tagFound) {
							tagString = data.Substring(tagBegin,i-tagBegin);
						} else if (i > tagEnd) {
							
							//remove whitespace in tag
							j = tagString.Length-1;
							// Strips trailing spaces only, so "Tag  " and "Tag" become the same
							// key.
							for (;j >=0;j--) {
								if (tagString[j] != 32) {
									break;
								}
							}
							if (j<tagString.Length-1) {
								tagString = tagString.Remove(j+1);
							}
							string finalTag = tagString.ToLower();
							// When a tag appears twice, the first occurrence wins.
							if (!pairs.ContainsKey (finalTag)){
								// A literal \n sequence becomes a real newline.
								textString = data.Substring(tagEnd,i-tagEnd).Replace("\\n","\n");
								
								taggings++;
								
								pairs.Add((finalTag), textString);
							}
						}
						isAlien = false;
					}
				}
			} else {
				if (code == '\"') {
					if(outsideString) {
						if (tagFound && !badFormatNoted) {
							badFormatNoted = true;
							UnityEngine.Debug.LogWarning(filepath+" Line: "+whitespaces+" - incomplete tag: '"+tagString+"'");
						}
						tagBegin = i+1;
						outsideString = false;
						tagFound = true;
					} else {
						if (!tagFound && !badFormatNoted) {
							badFormatNoted = true;
							UnityEngine.Debug.LogWarning(filepath+" Line: "+whitespaces+" - quote outside tag - '"+tagString+"' : '"+textString+"'");
						}
						tagEnd = i+1;
						tagFound = false;
					}
					isAlien = true;
				} else if (!(code == 32 || code == 61 || code == 59)){//skip spaces, '=' and the ';' separator
					// A newline resets the per-line state, so an unclosed quote does not carry
					// into the next line and one warning is given per line at most.
					if (code == '\n' || code=='\r') {
						whitespaces++;
						outsideString = true;
						isComment = false;
						badFormatNoted = false;
						isAlien = false;
					} else if(code=='#') {
						isComment=true;
						badFormatNoted=true;//don't warn on comments
					} else {
						if(!badFormatNoted) {
							UnityEngine.Debug.LogWarning(filepath+" Line: "+whitespaces+" - non-whitespace/newlines outside of tag");
						}
						badFormatNoted = true;
					}
				}
						
			}
			
		}

		// Keys go through DesanitiseString after lowercasing, so a key it alters may no longer be
		// all lowercase.
		return DesanitisePairs(pairs);
	}

	/// <summary>
	/// Given a Dictionary of language pairs, produce data that can be written to the language files. Works both with new language files and additive ones.
	/// </summary>
	/// <returns>The pairs to data.</returns>
	/// <param name="language">Language name.</param>
	/// <param name="data">Pairs to be exported.</param>
	/// <param name="newData">Pairs to be distinctly highlighted (e.g. additions to additive languages)</param>
	public static string LanguagePairsToData(string language, Dictionary<string,string> data,Dictionary<string,string> newData){
		
		// When both are empty, no file is produced, not even a header.
		if (data == null && newData == null) {
			return null;
		}	
		
		var sb = new StringBuilder ();
		
		//Debug row
		sb.Append("# "); //starts a comment
		sb.Append(language);
		sb.Append(" Exported: ");
		sb.Append(System.DateTime.Now.ToString ());
		sb.Append("\r\n");
		
		//Instruction rows
		for (int i = 1; i <= 4; i++) {
			sb.Append("# "); //starts a comment
			string gimmick = GetTextFromLanguage(language,"UI_Edit_Instructions_Export_"+i.ToString());
			//sanitise newlines
			if (gimmick.Contains("\n")) {
				gimmick = CUtils.SanitiseString(gimmick);
			}
			sb.Append(gimmick);
			sb.Append("\r\n");
		}
		sb.Append("\r\n");
		
		int before = 0; //countdown for adding more newlines
		
		if (data != null &&	data.Count > 0) {
			var sanitisedPairs = SanitisePairs (data);
			
			foreach (var pair in sanitisedPairs) {
				sb.Append ("\"");
				sb.Append (pair.Key);
				sb.Append ("\" = \"");
				sb.Append (pair.Value);
				sb.Append ("\";");
				// Avoids a trailing newline after the last pair. This counts the unsanitised
				// dictionary, which can be larger if sanitising merges keys.
				if (before < data.Count-1) { //if not the last entry
					sb.Append ("\r\n");
				}
				before++;
			}
		}
		
		//space between ORIGINAL and NEW data strings
		
		
		if (newData != null && newData.Count > 0) {
			var sanitisedPairs = SanitisePairs (newData);
			
			sb.Append("\r\n");
			sb.Append("\r\n");

			sb.Append("## NEW STRINGS ADDED ##");	
			//auxillary row break
			sb.Append("\r\n");
			sb.Append("\r\n");
			before = 0;
			foreach (var pair in sanitisedPairs) {
				sb.Append ("\"");
				sb.Append (pair.Key);
				sb.Append ("\" = \"");
				sb.Append (pair.Value);
				sb.Append ("\";");
				if (before < newData.Count-1) { //if not the last entry
					sb.Append ("\r\n");
				}
				before++;
			}
		}

		return sb.ToString();
	}



	
	/// <summary>
	/// Returns null when the resource is missing. InitialiseLanguage stores that null as the table.
	/// </summary>
	private static Dictionary<string,string> LoadLanguageFile(string filepath,string comparitor="\r\n",string backup="\n",string backup2="\r") {
		TextAsset f = EncodedResources.Load(filepath);
		if (f == null) {
			Debug.Log("Failed to load: "+filepath);
			return null;
		}

		return LanguageDataToPairs (filepath, f.text, comparitor, backup, backup2);
	}

	public static int GetLanguageID(string languageName){
		int r = 0;
		foreach (var l in mpLanguageCodes.Keys) {
						if (l == languageName) {
								return r;
						} else {
								r++;
						}
				}
				return -1;

	}

	public static int GetCurrentLanguageID(){

		int r = 0;
		foreach (var l in mpLanguageCodes.Keys) {
			if (l == ActiveLanguage) {
				return r;
			} else {
				r++;
			}
		}
		return -1;
		
	}

	public static void OutputCurrentlyUnusedTags() {
		//for debugging

		HashSet<string> unused = new HashSet<string>();
		foreach (var pair in mpCurrentLanguage) {
			if (!usedTags.Contains(pair.Key)) {
				unused.Add(pair.Key);
			}
		}
		// Writes next to the game's data folder, one unused tag per line.
		StreamWriter writer = File.CreateText(Application.dataPath + "/../unusedText.txt");
		foreach (var tag in unused) {
			writer.WriteLine(tag);
		}
		writer.Close();
	}

	/// <summary>
	/// Loads the local custom languages. Custom languages are language files that are named according to the language name and are located with the ruleset in a folder.
	/// </summary>
	/// <returns>The local custom languages.</returns>
	/// <param name="filepath">Directory.</param>
	public static Dictionary<string,string> LoadLocalCustomLanguages(string filepath){
		Dictionary<string,string> ret = new Dictionary<string, string> ();

		// Files are named by language code, for example "de.txt". Missing files are skipped and
		// earlier imports stay.
		foreach (string language in mpLanguageCodes.Keys) {
				LoadCustomLanguageFile(language, filepath+"/"+mpLanguageCodes[language]+".txt");
		}

		foreach (var d in importedCustomLocalisations) {
			ret[d.Key] = LanguagePairsToData(d.Key,d.Value,null);
		}
	
		return ret;
	}

	/// <summary>
	/// Loads a custom language file into the custom import dictionaries. Does not modify any file.
	/// </summary>
	/// <param name="languageName">Language name.</param>
	/// <param name="filepath">Filepath.</param>
	/// <param name="comparitor">Comparitor.</param>
	/// <param name="backup">Backup.</param>
	/// <param name="backup2">Backup2.</param>
	public static string LoadCustomLanguageFile(string languageName, string filepath,string comparitor="\r\n",string backup="\n",string backup2="\r") {
		if (!File.Exists(filepath)) {
			return null;
		}
		StreamReader reader = File.OpenText(filepath);
		if (reader == null) {
			Debug.Log("[SCM] Failed to load: " + filepath);
			return null;
		}
		string data = reader.ReadToEnd();
		reader.Close();
		Debug.Log("[SCM] !!! data:" + data);
		// Replaces any earlier import for this language.
		importedCustomLocalisations[languageName] = LanguageDataToPairs(filepath, data, "\r\n", "\n", "\r");
		return data;
	}

	public static bool ImportCustomLanguageFile(string languageName, string localpath, string path,string comparitor="\r\n",string backup="\n",string backup2="\r") {
		string data = File.Exists(path) ? File.ReadAllText(path) : null;
		Debug.Log ("[SCM]---------------- INNER data:" + data);
		if (data == null) {
			return false;
		}
		// The text is stored only once it has at least one pair, then rewritten in normalised
		// export form at localpath; a refused file leaves the earlier import in place.
		Dictionary<string, string> data2 = LanguageDataToPairs(localpath, data, "\r\n", "\n", "\r");

		if (data2 == null || data2.Count == 0) {
			return false;
		}
		importedCustomLocalisations[languageName] = data2;
		data = LanguagePairsToData(languageName,data2,null);

		File.WriteAllText(localpath,data);

		return true;
	}

	public static void ExportLanguageFile(string data,string filepath){
		File.WriteAllText(filepath,data);
	}

	public static Dictionary<string,string> GetImportedLanguagePairs(string language) {
		if (importedCustomLocalisations.ContainsKey (language)) {
			return importedCustomLocalisations[language];
		}
		return null;
	}

	public static bool HasImportedLanguage(string language){
		return importedCustomLocalisations.ContainsKey (language);
	}




	/// <summary>
	/// Returns a sanitised copy of the input Strings
	/// </summary>
	/// <param name="pairs">Pairs to sanitise.</param>
	public static Dictionary<string,string> SanitisePairs(Dictionary<string,string> pairs){
		Dictionary<string,string> ret = new Dictionary<string, string> ();
		foreach (var pair in pairs) {
			ret[CUtils.SanitiseString(pair.Key)] = CUtils.SanitiseString(pair.Value);
		}
		return ret;
	}
		
	/// <summary>
	/// Returns a desanitised copy of the input Strings
	/// </summary>
	/// <param name="pairs">Pairs to desanitise.</param>
	public static Dictionary<string,string> DesanitisePairs(Dictionary<string,string> pairs){
		Dictionary<string,string> ret = new Dictionary<string, string> ();
		foreach (var pair in pairs) {
			ret[CUtils.DesanitiseString(pair.Key)] = CUtils.DesanitiseString(pair.Value);
		}

		return ret;
	}

	/// <summary>
	/// Text in a custom language that has been loaded, but not exported/replaced into active game
	/// </summary>
	public static Dictionary<string, Dictionary<string, string>> importedCustomLocalisations = new Dictionary<string, Dictionary<string, string>>();
	private static Dictionary<string, string> customLanguageTags;


	private static Dictionary<string, string> currentLanguageTags;


	public static System.Globalization.CultureInfo systemCulture;
}
