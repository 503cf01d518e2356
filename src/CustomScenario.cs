/*
 * Holds one user-made scenario as publish metadata plus a set of optional labs, and moves it
 * between memory and a per-scenario folder under the app's internal files directory. A scenario
 * starts either through OnCreate or through the static Load. Load reads only publish.txt and
 * scenario.txt, and LoadFull then reads whatever lab files exist in the folder named by
 * metaData.filename. Save rebuilds that folder from scratch, and CreateZip, CreateTestingZip,
 * TestCo and ShareCo pack its files into a zip beside it before handing off to the Android
 * activity. Static members hold master data, event categories and event variable tables loaded
 * from bundled data.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;



public class CustomScenario
{
	public const string							SCENARIO_PREFIX = PlatformManager.PACKNAME_FREEFORM + ".";
	/// <summary>
	/// Folder name for the autosave copy; Save leaves isDirty set when it saves under this name.
	/// </summary>
	public const string							AUTOSAVE_FILENAME = "__autosave__";
	public const string							TEMPORARY_FILENAME = "__temp__";
	public const string							TEMPORARY_LANG_FILENAME = "temp.txt";
	/// <summary>
	/// Folder name for the copy that CreateTestingZip writes, zips and deletes, and the name TestCo
	/// passes to launchScenario.
	/// </summary>
	public const string							TESTER_FILENAME = "__tester__";
	/// <summary>
	/// Appended to the folder name by GetZipPath and Delete, so the zip sits beside the scenario
	/// folder of the same name.
	/// </summary>
	public const string							SCENARIO_EXTENSION = ".plagueinc";


	public enum Visibility
	{
		Public,
		FriendsOnly,
		Private,
		None
	}

	public enum UpdateType
	{
		None,
		New,
		Delete,
		Duplicate,
		Load,
		Populate,
		Rename,
		Update
	}
	
	
	/// <summary>
	/// OnCreate creates scenarioData and translationsData, while the labs below stay null until
	/// ToggleLab or LoadFull creates them. A null lab counts as switched off: Save writes no file
	/// for it and GetCustomLanguagePairs skips it.
	/// </summary>
	public ScenarioData							scenarioData;
	public ScenarioTranslationsData				translationsData;
	public DiseaseLab							diseaseLab;
	public WorldLab								worldLab;
	public GovActionsLab						govActionsLab;
	public EventsLab							eventsLab;
	public ActiveAbilitiesLab					activeAbilitiesLab;

	/// <summary>
	/// Clone replaces this object outright. Its filename names the storage folder that
	/// GetMyStoragePath, GetZipPath and Delete build on.
	/// </summary>
	public MetaData								metaData = new MetaData();

	/// <summary>
	/// Rebuilt at the start of each GetCustomLanguagePairs call and filled only through AddText, so
	/// it is null before the first call.
	/// </summary>
	private HashSet<string>						usedLanguageTags;
	
	/// <summary>
	/// True only when a user is logged in and uniqId is positive; Import fills uniqId from the
	/// publish_id line of publish.txt.
	/// </summary>
	public bool							 		isOnServer { get { return (User.me.isLoggedIn && metaData.uniqId > 0); } }
	/// <summary>
	/// Set through SetDirty, which ToggleLab calls. Cleared only by a Save under a name other than
	/// the autosave or tester names.
	/// </summary>
	public bool									isDirty { private set; get; }


	public CustomScenario()
	{
		// Load may overwrite this through Import when publish.txt has a visibility line.
		metaData.visibility = Visibility.Public;
	}


	[System.Serializable]
	public class MetaData
	{
		public string						filename = string.Empty;
		public string						author;

		public string						dateCreated;
		public string						dateUpdated;

		public string						description = string.Empty;

		public Texture2D					iconTexture;
		public string						iconUrl = string.Empty;

		public long							uniqId;

		public long							scenarioFamilyId;

		public float						score;
		public int							voteUps;
		public int							voteDowns;

		public string						title;

		public Visibility					visibility;

		public int							hidden;

		public int							numPlayed;
		public int							numDownloaded;

		public string						languageTags = string.Empty;


		/// <summary>
		/// Copies each field into a new MetaData; the copy shares the same Texture2D instance as
		/// the original rather than getting its own texture.
		/// </summary>
		public MetaData Clone()
		{
			return new MetaData
			{
				uniqId = uniqId,
				scenarioFamilyId = scenarioFamilyId,
				filename = filename,
				author = author,

				dateCreated = dateCreated,
				dateUpdated = dateUpdated,

				description = description,

				iconUrl = iconUrl,
				iconTexture = iconTexture,

				score = score,
				voteUps = voteUps,
				voteDowns = voteDowns,

				title = title,

				visibility = visibility,

				hidden = hidden,

				numPlayed = numPlayed,
				numDownloaded = numDownloaded,

				languageTags = languageTags,
			};
		}
		
		
		/// <summary>
		/// Writes a 'publish:' header followed by space-indented key:value lines; has_published is
		/// always written as 0 and the text fields as empty. As a side effect, languageTags is
		/// refreshed from the translations list whenever translationsData exists, but the
		/// language_tags line is written only when that list holds at least one value.
		/// </summary>
		public void Export(CustomScenario scenario, StreamWriter sw)
		{
			sw.WriteLine("publish:");
			sw.WriteLine(" visibility:{0}", visibility);
			sw.WriteLine(" publish_id:{0}", uniqId);
			sw.WriteLine(" scenario_family_id:{0}", scenarioFamilyId);
			sw.WriteLine(" has_published:{0}", 0);
			sw.WriteLine(" image_counter_text:{0}", string.Empty);
			sw.WriteLine(" export_text:{0}", string.Empty);
			sw.WriteLine(" import_text:{0}", string.Empty);
			sw.WriteLine(" category_tag:{0}", string.Empty);

			if (scenario.translationsData != null)
			{
				languageTags = scenario.translationsData.languageTagList.GetExportValue(true);
			}

			if (scenario.translationsData != null && scenario.translationsData.languageTagList.values.Count > 0)
			{
				sw.WriteLine(" language_tags:{0}", scenario.translationsData.languageTagList.GetExportValue(true));
			}
		}
		
		
		/// <summary>
		/// Splits each line on ':' and uses only the first two pieces, so a value that contains a
		/// colon is cut at it. Example: ' publish_id:42' gives the name 'publish_id' and sets
		/// uniqId to 42. The 'publish:' header trims to 'publish' and matches no case, and unknown
		/// keys are ignored. A failed TryParse sets the target field to 0.
		/// </summary>
		public void Import(CustomScenario scenario, string mainContent)
		{
			var lines = CExtraUtils.GetLines(mainContent);
			foreach(string line in lines)
			{
				string[] lineSplit = line.Split(':');

				if (lineSplit.Length > 1)
				{
					string lineName = lineSplit[0].Trim();
					string lineValue = CExtraUtils.RemoveLineEndings(lineSplit[1]);

					switch (lineName)
					{
						case "visibility":
		    				visibility = EnumUtil.ParseEnum<Visibility>(lineValue);
							break;

		    			case "publish_id":
		    				long.TryParse(lineValue, out uniqId);
		    				break;

		    			case "scenario_family_id":
		    				long.TryParse(lineValue, out scenarioFamilyId);
		    				break;

		    			case "language_tags":
		    				languageTags = lineValue;
		    				break;
					}
				}
			}
		}
		
		
		/// <summary>
		/// Downloads iconUrl through WWW, waits for it to finish, decodes the image into a fresh
		/// texture, and only then assigns iconTexture. Until then the previous texture stays
		/// assigned.
		/// </summary>
		public IEnumerator LoadIconCo()
		{
			// The 4x4 size is provisional, because LoadImageIntoTexture resizes the texture to the
			// downloaded image.
			Texture2D newIconTexture = new Texture2D(4, 4, TextureFormat.DXT5, false);
			
			WWW www = new WWW(iconUrl);
			yield return www;
			
			www.LoadImageIntoTexture(newIconTexture);
			
			this.iconTexture = newIconTexture;
		}
	}



	/// <summary>
	/// Wrapper holding an array of MetaData records.
	/// </summary>
	public class MetaDataList
	{
		public MetaData[]					ScenarioMetaDataArray;
	}
	
	
	
	
	/// <summary>
	/// Sets up a new scenario with only the info and translations labs; ToggleLab adds the others.
	/// Example: a random 12345 gives the title MyScenario12345. SetFilename moves no folder here
	/// because the previous filename is empty.
	/// </summary>
	public void OnCreate()
	{
		Debug.Log("CustomScenario.OnCreate()");
		
		this.scenarioData = new ScenarioData();
		this.scenarioData.Init(this);

		this.translationsData = new ScenarioTranslationsData();
		this.translationsData.Init(this);

		// Unity's integer Random.Range excludes its upper bound, so the suffix runs from 1 to
		// 99998.
		int randomNumber = UnityEngine.Random.Range(1, 99999);
		this.SetFilename(AUTOSAVE_FILENAME);
		scenarioData.title.ImportValue("MyScenario" + randomNumber);

		// The family id is drawn from the non-negative long range through LongRandom.
		metaData.scenarioFamilyId = LongRandom(0, long.MaxValue, new System.Random());
	}

	/// <summary>
	/// Builds a long from 8 random bytes and maps it into the range from min up to max by remainder
	/// and absolute value. Example with min 0 and max 10: a raw value of -27 gives -27 % 10 = -7,
	/// Abs gives 7, and adding 0 returns 7.
	/// </summary>
	private long LongRandom(long min, long max, System.Random rand) 
	{
		byte[] buf = new byte[8];
		rand.NextBytes(buf);

		long longRand = BitConverter.ToInt64(buf, 0);

		return (Math.Abs(longRand % (max - min)) + min);
	}
	
	
	/// <summary>
	/// Renames the scenario and, by default, its storage folder; empty or unchanged names are
	/// ignored. When the old folder exists, any folder already under the new name is deleted first,
	/// because Directory.Move throws if the target exists. Passing false changes only
	/// metaData.filename and leaves every folder where it is; CreateTestingZip uses this to switch
	/// to the tester name and back.
	/// </summary>
	public void SetFilename(string newFilename, bool isDeletePrevious = true)
	{
		Debug.Log("SetFilename() - newFilename:" + newFilename + ", isDeleteOld:" + isDeletePrevious);

		if (newFilename == this.metaData.filename)
		{
			return;
		}
		else if (newFilename.Length == 0)
		{
			return;
		}

		var oldFilename = metaData.filename;
		metaData.filename = newFilename;

		if (isDeletePrevious && oldFilename.Length > 0 && Directory.Exists(GetScenarioLocalStoragePath() + oldFilename))
		{
			if (Directory.Exists(GetScenarioLocalStoragePath() + metaData.filename))
			{
				Directory.Delete(GetScenarioLocalStoragePath() + metaData.filename, true);
			}

			Directory.Move(GetScenarioLocalStoragePath() + oldFilename, GetScenarioLocalStoragePath() + metaData.filename);
		}
	}
	
	
	public void SetDirty()
	{
		this.isDirty = true;
	}

	//-- LAB SETUP
	public Lab GetLab(Lab.Type labType)
	{
		// Maps a lab type to the instance held here, so a lab that is switched off gives null.
		// DefaultEvents reads through eventsLab, so the events lab must exist first. Types without
		// a case, such as EventsLab and CustomEvents, also give null.
		switch (labType)
		{
			case Lab.Type.ScenarioData: 		return this.scenarioData;
			case Lab.Type.Translations: 		return this.translationsData;
			case Lab.Type.DiseaseLab: 			return this.diseaseLab;
			case Lab.Type.WorldLab: 			return this.worldLab;
			case Lab.Type.GovActionsLab: 		return this.govActionsLab;
			case Lab.Type.DefaultEvents: 		return this.eventsLab.defaultEventsData;
			case Lab.Type.ActiveAbilitiesLab: 	return this.activeAbilitiesLab;
		}

		return null;
	}
	

	//-- SET UP
	public string GetLabName(Lab.Type labType)
	{
		// Returns localised titles by text key; a type without a case, such as ActiveAbilitiesLab,
		// gives null.
		switch(labType)
		{
			case Lab.Type.ScenarioData: 	 	return CLocalisationManager.GetText("UI_Scenario_Info_Editor");
			case Lab.Type.Translations: 		return CLocalisationManager.GetText("UI_Scenario_Translations");
			case Lab.Type.DiseaseLab: 			return CLocalisationManager.GetText("UI_Plague_Editor");
			case Lab.Type.WorldLab: 			return CLocalisationManager.GetText("UI_World_Editor");
			case Lab.Type.GovActionsLab: 		return CLocalisationManager.GetText("UI_Government_Editor");
			case Lab.Type.EventsLab: 			return CLocalisationManager.GetText("UI_Event_Editor");
			case Lab.Type.DefaultEvents: 		return CLocalisationManager.GetText("UI_Plague_Editor");
			case Lab.Type.CustomEvents: 		return CLocalisationManager.GetText("UI_Plague_Editor");
		}

		return null;
	}


	/// <summary>
	/// For the disease, government, world and events labs, creates the lab when it is off, or
	/// disables and drops it when it is on. Any other type changes nothing but still marks the
	/// scenario dirty.
	/// </summary>
	public void ToggleLab(Lab.Type labType)
	{
		switch (labType)
		{
			case Lab.Type.DiseaseLab:
			{
			    if (this.diseaseLab == null)
				{
					// The active abilities lab lives with the disease lab: it is created just
					// before it here and dropped with it below.
					this.activeAbilitiesLab = new ActiveAbilitiesLab();
					this.activeAbilitiesLab.Init(this);

			     	this.diseaseLab = new DiseaseLab();
			     	this.diseaseLab.Init(this);

			     	// A newly enabled disease lab starts as bacteria. SetDiseaseType records the
			     	// type and imports the matching bundled data into the lab just created.
			     	this.SetDiseaseType(Disease.EDiseaseType.BACTERIA);
	            }
	            else
	            {
	            	this.scenarioData.UnsetDiseaseLab();
	              	this.diseaseLab.OnDisable();
	              	this.diseaseLab = null;
	              	this.activeAbilitiesLab = null;
	            }

	        	break;
	        }
			case Lab.Type.GovActionsLab:
			{
			    if (this.govActionsLab == null)
				{
					this.govActionsLab = new GovActionsLab();
					this.govActionsLab.Init(this);
	            }
	            else
	            {
	              this.govActionsLab.OnDisable();
	              this.govActionsLab = null;
	            }

	        	break;
	        }
			case Lab.Type.WorldLab:
			{
			    if (this.worldLab == null)
				{
					this.worldLab = new WorldLab();
					this.worldLab.Init(this);
	            }
	            else
	            {
	              this.worldLab.OnDisable();
	              this.worldLab = null;
	            }

	        	break;
	        }
			case Lab.Type.EventsLab:
			{
			    if (this.eventsLab == null)
				{
					this.eventsLab = new EventsLab();
					this.eventsLab.Init(this);
	            }
	            else
	            {
	              this.eventsLab.OnDisable();
	              this.eventsLab = null;
	            }

	        	break;
	        }
		}

		SetDirty();
	}
	
	
	/// <summary>
	/// Replaces the whole disease list with this single type, then runs LoadDiseaseCo through the
	/// ScenarioCreator instance, because this class is not a MonoBehaviour and cannot start
	/// coroutines itself. diseaseLab must be non-null, since LoadDiseaseCo imports into it.
	/// </summary>
	public void SetDiseaseType(Disease.EDiseaseType diseaseType)
	{
		var diseaseListProperty = this.scenarioData.FindProperty<DiseaseListProperty>("scen_plague_type");
		diseaseListProperty.SetValue(new List<Disease.EDiseaseType>{ diseaseType });

		ScenarioCreator.instance.StartCoroutine(LoadDiseaseCo());
	}


	public bool IsDisease(Disease.EDiseaseType disease)
	{
		return this.scenarioData.diseaseType.values.Contains(disease);
	}


	/// <summary>
	/// Reads each int as a Disease.EDiseaseType and returns true at the first one found in the
	/// scenario's disease list; an empty list gives false.
	/// </summary>
	public bool IsDisease(List<int> diseases)
	{
		for (var i = 0; i < diseases.Count; i++)
		{
			var disease = (Disease.EDiseaseType)diseases[i];
			if (this.scenarioData.diseaseType.values.Contains(disease))
			{
				return true;
			}
		}

		return false;
	}
	

	/// <summary>
	/// StartCoroutine runs this whole body at once, up to yield break, so the import is done when
	/// SetDiseaseType returns. Only the first disease type is used. Its lowercase name picks the
	/// file: BACTERIA reads Disease/bacteria.
	/// </summary>
	private IEnumerator LoadDiseaseCo()
	{
		var diseaseListProp = this.scenarioData.FindProperty<DiseaseListProperty>("scen_plague_type");
		
		var diseaseFilename = diseaseListProp.values[0].ToString().ToLower();
		
		this.diseaseLab.Import(CUtils.LoadData("Disease/" + diseaseFilename));
		
		yield break;
	}

	
	/// <summary>
	/// These master loaders finish all their work in their first step. LoadMasterGovActionsCo is
	/// the exception: it waits for GovActionsLab.LoadMasterCo to complete.
	/// </summary>
	public static IEnumerator LoadMasterTechCo()
	{
		DiseaseLab.LoadMaster(CUtils.LoadData("Disease/master"));
		yield break;
	}
	
	
	
	public static IEnumerator LoadMasterWorldCo()
	{
		WorldLab.LoadMasterCountries(CUtils.LoadData("World/countries"));
		WorldLab.LoadMasterRoutes(CUtils.LoadData("World/routes"));
		yield break;
	}
	
	
	public static IEnumerator LoadMasterGovActionsCo()
	{
		yield return ScenarioCreator.instance.StartCoroutine(GovActionsLab.LoadMasterCo());
		yield break;
	}

	
	public static IEnumerator LoadMasterActiveAbilitiesCo()
	{
		ActiveAbilitiesLab.LoadMaster(CUtils.LoadData("Game/aa"));
		yield break;
	}


	/// <summary>
	/// Asks the current Android activity for getFilesDir through raw JNI and returns that
	/// directory's absolute path. If any call throws, the exception is logged and an empty string
	/// is returned, so callers then build paths that begin with '/scenarios/'.
	/// </summary>
	public static string GetDeviceStoragePath()
	{
		string res = string.Empty;

	    try
	    {
	        var contextWrapperClass = AndroidJNI.FindClass("android/content/ContextWrapper");
	        var getFilesDirMethod = AndroidJNIHelper.GetMethodID(contextWrapperClass, "getFilesDir", "()Ljava/io/File;");
	         
	        // The using blocks dispose the Java wrapper objects once the path has been read.
	        using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
	        {
	            using (var context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
	            {
	                var javaFile = AndroidJNI.CallObjectMethod(context.GetRawObject(), getFilesDirMethod, new jvalue[0]);
	                 
	                var classFile = AndroidJNI.FindClass("java/io/File");
	                var methodGetAbsoluteFile = AndroidJNIHelper.GetMethodID(classFile, "getAbsolutePath", "()Ljava/lang/String;");
	                res = AndroidJNI.CallStringMethod(javaFile, methodGetAbsoluteFile, new jvalue[0]);
	                 
	                if (res != null)
	                {
	                    Debug.Log("Got internal path: " + res);    
	                }
	                else
	                {
	                	Debug.Log("Using fallback path");
	                    res = "/data/data/*** YOUR PACKAGE NAME ***/files";
	                }
	                 
	            }
	        }
	    }
	    catch (Exception ex)
	    {
	        Debug.Log(ex.ToString());
	    }

	    return res;
	}
	
	
	/// <summary>
	/// Returns the scenarios root with a trailing slash, creating the folder if needed.
	/// GetMyStoragePath, GetZipPath, SetFilename and Delete build on it, and each call repeats the
	/// JNI lookup.
	/// </summary>
	public static string GetScenarioLocalStoragePath()
	{
		var scenarioPath = GetDeviceStoragePath() + "/scenarios/";
		if (!Directory.Exists(scenarioPath))
		{
			Directory.CreateDirectory(scenarioPath);
		}
		return scenarioPath;
	}


	/// <summary>
	/// Builds the same folder path as the helpers above but checks only for existence, without
	/// creating the root.
	/// </summary>
	public static bool DoesScenarioExist(string filename)
	{
		var path = GetDeviceStoragePath() + "/scenarios/" + filename + "/";
		return (Directory.Exists(path));
	}


	/// <summary>
	/// Recursively removes a scenario folder by name; unlike Delete, it leaves the zip file beside
	/// the folder.
	/// </summary>
	public static void DeleteScenario(string filename)
	{
		var path = GetDeviceStoragePath() + "/scenarios/" + filename;
		if (Directory.Exists(path)) 
		{
			Directory.Delete(path, true);
		}
	}
	
	
	/// <summary>
	/// Reads only the header of a scenario folder and returns null unless scenario.txt exists. A
	/// trailing slash is stripped so that Path.GetFileName yields the folder name:
	/// '.../scenarios/abc/' gives filename 'abc'. Passing an existing scenario reuses that object,
	/// keeping its labs and replacing its scenarioData. Call LoadFull afterwards to read the labs.
	/// </summary>
	public static CustomScenario Load(string scenarioPath, CustomScenario scenario = null)
	{
		if (scenarioPath.EndsWith("/"))
		{
			scenarioPath = scenarioPath.Substring(0, scenarioPath.Length - 1);
		}

		// check
		if (File.Exists(scenarioPath + "/scenario.txt"))
		{
			if (scenario == null)
			{
				scenario = new CustomScenario();
			}

			// publish.txt supplies only visibility, ids and language tags; filename, title and
			// description are set below from the folder name and scenario.txt.
			if (File.Exists(scenarioPath + "/publish.txt"))
			{
				scenario.metaData.Import(scenario, File.ReadAllText(scenarioPath + "/publish.txt"));
			}

			scenario.metaData.filename = Path.GetFileName(scenarioPath);
			
			scenario.scenarioData = new ScenarioData();
			scenario.scenarioData.Init(scenario);
			scenario.scenarioData.Import(File.ReadAllText(scenarioPath + "/scenario.txt"));

		    scenario.metaData.title = scenario.scenarioData.title.value;
		    scenario.metaData.description = scenario.scenarioData.description.value;
			
			return scenario;
		}

		return null;
	}

	
	/// <summary>
	/// Creates a lab for each lab file present in the folder from metaData.filename and imports the
	/// file into it. Translations are always rebuilt. A missing file leaves its lab as it was, so
	/// labs already on this object survive.
	/// </summary>
	public void LoadFull()
	{
		var scenarioPath = GetMyStoragePath();
		
		this.translationsData = new ScenarioTranslationsData();
		this.translationsData.Init(this);
		this.translationsData.Import(scenarioPath);

        if (File.Exists(scenarioPath + "disease.txt"))
		{
          	// The active abilities lab is created along with the disease lab even when there is no
          	// aa.txt, matching ToggleLab.
          	this.activeAbilitiesLab = new ActiveAbilitiesLab();
			this.activeAbilitiesLab.Init(this);

	 		this.diseaseLab = new DiseaseLab();
			this.diseaseLab.Init(this);
			this.diseaseLab.Import(File.ReadAllText(scenarioPath + "disease.txt"));
		}


        if (File.Exists(scenarioPath + "countries.txt"))
		{
			this.worldLab = new WorldLab();
			this.worldLab.Init(this);
			this.worldLab.ImportCountries(File.ReadAllText(scenarioPath + "countries.txt"));
		}
		
		
        // routes.txt can exist without countries.txt, so the world lab is created here if the
        // countries step did not create it.
        if (File.Exists(scenarioPath + "routes.txt"))
		{
			if (this.worldLab == null)
			{
				this.worldLab = new WorldLab();
				this.worldLab.Init(this);
			}
			this.worldLab.ImportRoutes(File.ReadAllText(scenarioPath + "routes.txt"));
		}


		if (File.Exists(scenarioPath + "aa.txt"))
		{
			if (this.activeAbilitiesLab == null)
			{
				this.activeAbilitiesLab = new ActiveAbilitiesLab();
				this.activeAbilitiesLab.Init(this);
			}
			this.activeAbilitiesLab.Import(File.ReadAllText(scenarioPath + "aa.txt"));
		}


		// Each government action subgroup has its own file. The 'govactions_' name is tried first
		// and 'gov_actions_' only when it is absent, and the lab is created when the first such
		// file is found.
		foreach (var subGroup in EnumUtil.GetValues<GovAction.SubGroupType>())
		{
			if (File.Exists(scenarioPath + "govactions_" + GovActionsLab.GetSubTypeFilename(subGroup) + ".txt"))
			{
				if (this.govActionsLab == null)
				{
					this.govActionsLab = new GovActionsLab();
					this.govActionsLab.Init(this);
				}
				this.govActionsLab.CustomImport(File.ReadAllText(scenarioPath + "govactions_" + GovActionsLab.GetSubTypeFilename(subGroup) + ".txt"), subGroup);
			}
			else if (File.Exists(scenarioPath + "gov_actions_" + GovActionsLab.GetSubTypeFilename(subGroup) + ".txt"))
			{
				if (this.govActionsLab == null)
				{
					this.govActionsLab = new GovActionsLab();
					this.govActionsLab.Init(this);
				}
				this.govActionsLab.CustomImport(File.ReadAllText(scenarioPath + "gov_actions_" + GovActionsLab.GetSubTypeFilename(subGroup) + ".txt"), subGroup);
			}
		}


		if (File.Exists(scenarioPath + "events.txt"))
		{
			this.eventsLab = new EventsLab();
			this.eventsLab.Init(this);
			this.eventsLab.Import(File.ReadAllText(scenarioPath + "events.txt"));
		}
	}



	/// <summary>
	/// Ends with a slash, which lets LoadFull append bare file names.
	/// </summary>
	public string GetMyStoragePath()
	{
		return GetScenarioLocalStoragePath() + this.metaData.filename + "/";
	}
	
	
	/// <summary>
	/// Deletes and recreates this scenario's folder, then writes one file per non-null part, so the
	/// files of labs now switched off disappear. title and description are copied into metaData
	/// first so publish.txt matches scenarioData. If any step throws, it sets lastSaveErrorMessage
	/// and returns false.
	/// </summary>
	public bool Save(bool doMoveTempFiles = true)
	{
		ScenarioCreator.instance.lastSaveErrorMessage = string.Empty;

		try
		{
			Debug.Log("CustomScenario.Save()");

			// Runs before any file is written, so the autosave is already cleared even if a later
			// step fails.
			ScenarioCreator.instance.ClearAutoSaveScenario();

			metaData.title = scenarioData.title.value;
			metaData.description = scenarioData.description.value;

			if (Directory.Exists(GetMyStoragePath()))
			{
				Directory.Delete(GetMyStoragePath(), true);
			}

			var directoryInfo = Directory.CreateDirectory(GetMyStoragePath());
			if (directoryInfo == null)
			{
				WindowManager.instance.OpenWindowOverlay<AccountAlertWindow>(new AccountAlertWindowParams { message = "Couldn't save scenario!\nError: 001" });
				return false;
			}

			if (metaData != null)
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/publish.txt"))
				{
					metaData.Export(this, sw);
					sw.Close();
				}
			}

			if (scenarioData != null)
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/scenario.txt"))
				{
					scenarioData.Export(sw);
					sw.Close();
				}
			}
			
			// Translations and government actions write their own files, given the folder's full
			// path.
			if (translationsData != null)
			{
				translationsData.CustomExport(directoryInfo.FullName);
			}
			
			if (diseaseLab != null)
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/disease.txt"))
				{
					diseaseLab.Export(sw);
					sw.Close();
				}
			}


			if (govActionsLab != null)
			{
				govActionsLab.CustomExport(directoryInfo.FullName);
			}

			if (worldLab != null)
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/countries.txt"))
				{
					worldLab.ExportCountries(sw);
					sw.Close();
				}
				using (var sw = File.CreateText(directoryInfo.FullName + "/routes.txt"))
				{
					worldLab.ExportRoutes(sw);
					sw.Close();
				}
			}
			
			// aa.txt is written for the disease types that have active abilities: NECROA, SIMIAN_FLU
			// and VAMPIRE.
			if (activeAbilitiesLab != null && (scenarioData.diseaseType.values.Contains(Disease.EDiseaseType.NECROA) || scenarioData.diseaseType.values.Contains(Disease.EDiseaseType.SIMIAN_FLU) || scenarioData.diseaseType.values.Contains(Disease.EDiseaseType.VAMPIRE)))
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/aa.txt"))
				{
					activeAbilitiesLab.Export(sw);
					sw.Close();
				}
			}

			if (eventsLab != null)
			{
				using (var sw = File.CreateText(directoryInfo.FullName + "/events.txt"))
				{
					eventsLab.Export(sw);
					sw.Close();
				}
			}

			// isDirty is cleared only after every file is written, and only when the scenario is saved
			// under its own name, not as the autosave or the tester copy. Any exception leaves the
			// scenario marked dirty and returns false.
			if (metaData.filename != AUTOSAVE_FILENAME && metaData.filename != TESTER_FILENAME)
			{
				isDirty = false;
			}
		    return true;
		}
		catch(Exception e)
		{
			ScenarioCreator.instance.lastSaveErrorMessage = "There was an error saving your scenario - please try again.";
			Debug.LogException(e);
			return false;
		}
	}


	/// <summary>
	/// Zips only the files directly inside the scenario folder, since Directory.GetFiles does not
	/// descend into subfolders. Pass true to save first; otherwise it zips whatever is already on
	/// disk.
	/// </summary>
	public void CreateZip(bool doesNeedSave)
	{
		if (doesNeedSave)
		{
			Save();
		}

		var files = Directory.GetFiles(GetMyStoragePath());
		ZipUtil.Zip(GetZipPath(), files);
	}

	/// <summary>
	/// Saves the current state under TESTER_FILENAME, zips it to the tester zip path, removes the
	/// tester folder, and then restores the original name. Both SetFilename calls pass false, so
	/// the real scenario folder is never moved or overwritten. Because the save runs under the
	/// tester name, isDirty is not cleared.
	/// </summary>
	public void CreateTestingZip()
	{
		// The dirty flag is captured before Save, because Save clears the autosave. An autosave
		// afterwards puts the unsaved state back.
		var isDirty = ScenarioCreator.instance.currentScenario.isDirty;
		var originalFilename = this.metaData.filename;
		SetFilename(TESTER_FILENAME, false);

		Save(false);

		var files = Directory.GetFiles(GetMyStoragePath());
		ZipUtil.Zip(GetZipPath(), files);

		// Only the folder is removed; the zip made above is kept.
		DeleteScenario(TESTER_FILENAME);



		if (isDirty)
		{
			ScenarioCreator.instance.AutoSaveScenario(true);
		}
		
		SetFilename(originalFilename, false);
	}


	/// <summary>
	/// Example: filename 'abc' gives the scenarios root plus 'abc' plus SCENARIO_EXTENSION, next to
	/// the folder 'abc'.
	/// </summary>
	public string GetZipPath()
	{
		return GetScenarioLocalStoragePath() + this.metaData.filename + SCENARIO_EXTENSION;
	}
	
	
	/// <summary>
	/// Removes both the zip and the folder for the current filename; either one may already be
	/// absent.
	/// </summary>
	public void Delete()
	{
		if (File.Exists(GetScenarioLocalStoragePath() + this.metaData.filename + SCENARIO_EXTENSION))
		{
			File.Delete(GetScenarioLocalStoragePath() + this.metaData.filename + SCENARIO_EXTENSION);
		}
	
		if (Directory.Exists(GetScenarioLocalStoragePath() + this.metaData.filename))
		{
			Directory.Delete(GetScenarioLocalStoragePath() + this.metaData.filename, true);
		}
	}
	
	
	public void Test()
	{
		ScenarioCreator.instance.StartCoroutine(TestCo());
	}

	
	/// <summary>
	/// Builds the tester zip, waits half a second, and then asks the activity's launchScenario to
	/// open TESTER_FILENAME in the target package. A false result opens an overlay window.
	/// </summary>
	public IEnumerator TestCo()
	{
		this.CreateTestingZip();
		
		yield return new WaitForSeconds(0.5f);

		bool wasSuccessfulLaunch = false;
		wasSuccessfulLaunch = ScenarioCreator.instance.currentActivity.Call<bool>("launchScenario", "com.norronor.plagueinc", TESTER_FILENAME);
		
		if (!wasSuccessfulLaunch)
		{
			WindowManager.instance.OpenWindowOverlay<NoPlagueIncWindow>();
		}
	}
	
	
	/// <summary>
	/// Zips without saving, so it shares what is already on disk. It then polls every half second
	/// until the zip exists, and the loop keeps waiting for as long as the file is missing. Finally
	/// it passes persistentDataPath and the filename to the activity's shareScenario.
	/// </summary>
	public IEnumerator ShareCo()
	{
		this.CreateZip(false);
		
		while (!File.Exists(GetZipPath()))
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		Debug.Log("SCM - Application.persistentDataPath:" + Application.persistentDataPath);
		Debug.Log("SCM - GetDeviceStoragePath:" + GetDeviceStoragePath());
		Debug.Log("SCM - Unity exists: " + File.Exists(GetZipPath()));
		
		Debug.Log("SCM - Saved!!!! - " + GetZipPath());
		     
		bool res = ScenarioCreator.instance.currentActivity.Call<bool>("shareScenario", Application.persistentDataPath, metaData.filename);
	}

	/// <summary>
	/// Skips null, empty and already-collected strings. usedLanguageTags must be created first,
	/// which GetCustomLanguagePairs does.
	/// </summary>
	private void AddText(string text)
	{
		if (!string.IsNullOrEmpty(text) && !this.usedLanguageTags.Contains(text))
		{
			this.usedLanguageTags.Add(text);
		}
	}


	/// <summary>
	/// Collects the user-written texts of the scenario and every enabled lab, and returns those the
	/// localisation manager does not already know. Each text maps to itself when isMain is true and
	/// to a single space otherwise. Case variants collapse into one key: if 'Hello' and 'hello' are
	/// both collected, only one of them becomes a key.
	/// </summary>
	public Dictionary<string, string> GetCustomLanguagePairs(string languageName, bool isMain)
	{
		usedLanguageTags = new HashSet<string>();

		var customLanguagePairs = new Dictionary<string, string>();

		AddText(scenarioData.title.value);
		AddText(scenarioData.description.value);
		// The results of FindProperty are dereferenced directly, so each of these keys must exist
		// in scenarioData.
		AddText(scenarioData.FindProperty<TextProperty>("scen_init_popup1_title").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_init_popup1_text").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_init_popup2_title").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_init_popup2_text").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_end_message_title").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_end_message_text").value);
		AddText(scenarioData.FindProperty<TextProperty>("scen_end_game_tagline").value);

		if (diseaseLab != null)
		{
			var allTechs = new List<Tech>();
			allTechs.AddRange(diseaseLab.transmissions);
			allTechs.AddRange(diseaseLab.symptoms);
			allTechs.AddRange(diseaseLab.abilities);

			var techsCount = allTechs.Count;
			for (var i = 0; i < techsCount; i++)
			{
				var tech = allTechs[i];
				if (tech != null)
				{
					AddText(tech.title.value);
					AddText(tech.description.value);
				}
			}
		}


		if (activeAbilitiesLab != null)
		{
			var allActiveAbilities = activeAbilitiesLab.GetAllActiveAbilities();

			var abilitiesCount = allActiveAbilities.Count;
			for (var i = 0; i < abilitiesCount; i++)
			{
				var ability = allActiveAbilities[i];
				if (ability != null)
				{
					AddText(ability.title.value);
					AddText(ability.description.value);
				}
			}
		}


		if (worldLab != null)
		{
			var countriesCount = worldLab.countries.Count;
			for (var i = 0; i < countriesCount; i++)
			{
				var countryData = worldLab.countries[i];
				if (countryData != null)
				{
					AddText(countryData.title.value);
					AddText(countryData.description.value);
					AddText(countryData.extendedDescription.value);
				}
			}
		}
		
		
		if (govActionsLab != null)
		{
			var allGovActions = govActionsLab.GetAllGovActions();

			var govActionsCount = allGovActions.Count;
			for (var i = 0; i < govActionsCount; i++)
			{
				var govAction = allGovActions[i];
				if (govAction != null)
				{
					AddText(govAction.title.value);
					AddText(govAction.newsContent.value);
				}
			}
		}
		
		
		if (eventsLab != null)
		{
			var eventsCount = eventsLab.events.Count;
			for (var i = 0; i < eventsCount; i++)
			{
				var ev = eventsLab.events[i];
				if (ev != null)
				{
					// Event texts are checked for null and empty here; the fields above rely on
					// the check inside AddText.
					foreach (var eventOutcome in ev.customEvent.eventOutcomes)
					{
						if (eventOutcome.popupTitle != null && !string.IsNullOrEmpty(eventOutcome.popupTitle.text))
						{
							AddText(eventOutcome.popupTitle.text);
						}

						if (eventOutcome.popupMessage != null && !string.IsNullOrEmpty(eventOutcome.popupMessage.text))
						{
							AddText(eventOutcome.popupMessage.text);
						}

						for (var j = 0; j < eventOutcome.newsMessages.Count; j++)
						{
							if (eventOutcome.newsMessages[j] != null && !string.IsNullOrEmpty(eventOutcome.newsMessages[j].text))
							{
								AddText(eventOutcome.newsMessages[j].text);
							}
						}
					}
				}
			}
		}



		// Holds the lower-cased forms already taken, which is what makes the case-insensitive
		// de-duplication work.
		var lowerTagsList = new HashSet<string>();
		foreach (var key in usedLanguageTags)
		{
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}

			var lowerTag = key.ToLower();
			
			// if it doesnt already exist
			if (!lowerTagsList.Contains(lowerTag) && !CLocalisationManager.LanguageHasLowerTag(lowerTag))
			{
				// add
				customLanguagePairs[key] = isMain ? key : " ";
				lowerTagsList.Add(lowerTag);
			}
		}

		var newCustomLanguagePairs = new Dictionary<string, string>();
		foreach (var kv in customLanguagePairs)
		{
			newCustomLanguagePairs[kv.Key] = kv.Value;
		}
		
		return newCustomLanguagePairs;
	}




	/// <summary>
	/// Copies only metadata and scenario data, so the copy's translations and labs stay null until
	/// LoadFull or ToggleLab fills them.
	/// </summary>
	public CustomScenario Clone()
	{
		var newScenario = new CustomScenario();
		newScenario.metaData = this.metaData.Clone();

		newScenario.scenarioData = scenarioData.Clone(newScenario);

		return newScenario;
	}
	
	
	
	/// <summary>
	/// Maps a category name to the event names listed under it. LoadCatagories only adds, so
	/// calling it twice repeats each entry.
	/// </summary>
	public static Dictionary<string, List<string>> eventCatagories = new Dictionary<string, List<string>>();
	/// <summary>
	/// A fixed list of category names kept apart from eventCatagories; nothing in this class fills
	/// or reorders it.
	/// </summary>
	public static List<string> eventCategoryOrder = new List<string>{ "general_narrative", "news", "tutorial", "cure", "nature", "human", "disease", "transmission", "symptom_combos" };
	
	/// <summary>
	/// Each line has the form 'event:category'. Lines that are empty, start with '#', or do not
	/// split into exactly two parts are skipped. Example: 'a:news' appends 'a' to the 'news' list.
	/// Lines are split on '\n' only, so a trailing '\r' stays in the category name.
	/// </summary>
	public static void LoadCatagories()
	{
		var data = CUtils.LoadData("Dynamic/event_catagories");
		var lines = data.Split('\n');
		
		foreach (var line in lines)
		{
			if (string.IsNullOrEmpty(line) || line[0] == '#')
			{
				continue;
			}
			
			var split = line.Split(':');
			if (split.Length == 2)
			{
				if (!eventCatagories.ContainsKey(split[1]))
				{
					eventCatagories[split[1]] = new List<string>();
				}
				eventCatagories[split[1]].Add(split[0]);
			}
		}
	}
	
	/// <summary>
	/// Filled by LoadDefaultDataCo, with keys of the form CamelCaseID/ReflectionTarget. The
	/// filtered tables below share the same instances as variableDataSorted.
	/// </summary>
	public static List<EventVariable> sortedEventVariables = new List<EventVariable>();
	public static Dictionary<string, EventVariable> variableDataSorted = new Dictionary<string, EventVariable>();
	public static Dictionary<string, EventVariable> variableDataCondGlobal = new Dictionary<string, EventVariable>();
	public static Dictionary<string, EventVariable> variableDataCondLocal = new Dictionary<string, EventVariable>();
	public static Dictionary<string, EventVariable> variableDataOutcome = new Dictionary<string, EventVariable>();
	public static Dictionary<string, EventVariable> variableDataExpression = new Dictionary<string, EventVariable>();
	
	/// <summary>
	/// Looks the variable up under 'name/scope': name 'x' with scope 'y' looks for key 'x/y'. A
	/// non-empty name that is missing logs an error, while a null or empty name returns null
	/// quietly.
	/// </summary>
	public static EventVariable GetEventVariable(string varName, string scopeName)
	{
		if (varName != null && variableDataSorted.ContainsKey(varName + "/" + scopeName))
		{
			return variableDataSorted[varName + "/" + scopeName];
		}
		else if (!string.IsNullOrEmpty(varName))
		{
			Debug.LogError(string.Format("Could not find variable by the name of {0}.", varName + "/" + scopeName));
		}
		return null;
	}
	
	/// <summary>
	/// Parses the variables table and keeps only entries whose include is 1, setting each entry's
	/// id to its key. It then groups them by category and sorts each group by id. The static tables
	/// are appended to here and are never cleared.
	/// </summary>
	public static IEnumerator LoadDefaultDataCo(bool doResaveEventVars)
	{
		var variableListText = CUtils.LoadData("Game/variable_list");
		var data = new Dictionary<string, EventVariable>();
		DataImporter.UnserializeDataHash(data, variableListText, "variables");
		var buckets = new Dictionary<string, List<EventVariable>>();
		foreach (var kv in data)
		{
			if (kv.Value.include == 1)
			{
				kv.Value.id = kv.Key;
				if (!buckets.ContainsKey(kv.Value.category))
				{
					buckets[kv.Value.category] = new List<EventVariable>();
				}
				buckets[kv.Value.category].Add(kv.Value);
			}
		}
		
		foreach (var list in buckets.Values)
		{
			list.Sort(VariableSort);
		}
		
		foreach (var list in buckets.Values)
		{
			foreach (var variable in list)
			{
				// Variables that share a CamelCaseID and ReflectionTarget overwrite each other in
				// variableDataSorted, while sortedEventVariables keeps every one of them.
				variableDataSorted[variable.CamelCaseID + "/" + variable.ReflectionTarget] = variable;
				sortedEventVariables.Add(variable);
			}
		}
		
		// The flat list is re-sorted by category and then id, because the dictionary's enumeration
		// order does not follow category names.
		sortedEventVariables.Sort((a, b) => {
			if (a.category == b.category)
			{
				return a.id.CompareTo(b.id);
			}
			else
			{
				return a.category.CompareTo(b.category);
			}
		});
		
		// Condition variables from the Country file go only into the local table, and all other
		// condition variables go into both the local and global tables. The outcome and expression
		// flags each add to their own table independently.
		foreach (var kv in variableDataSorted)
		{
			if (kv.Value.condition == 1)
			{
				if (kv.Value.file == "Country")
				{
					variableDataCondLocal[kv.Key] = kv.Value;
				}
				else
				{
					variableDataCondLocal[kv.Key] = kv.Value;
					variableDataCondGlobal[kv.Key] = kv.Value;
				}
			}
			
			if (kv.Value.outcome == 1)
			{
				variableDataOutcome[kv.Key] = kv.Value;
			}
			
			if (kv.Value.expression == 1)
			{
				variableDataExpression[kv.Key] = kv.Value;
			}
		}

		yield break;
	}

	/// <summary>
	/// Orders by id using string.CompareTo, which is culture-sensitive.
	/// </summary>
	private static int VariableSort(EventVariable a, EventVariable b)
	{
		return a.id.CompareTo(b.id);
	}
}
