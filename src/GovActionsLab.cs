/*
 * Keeps the master set of government actions, loaded once into static collections from five
 * subgroup data files, and gives each scenario its own per-subgroup copies. LoadMasterCo must
 * finish before Init, since Init clones every master list into a GovActionsLabCore for its
 * subgroup. The per-subgroup cores do the parsing and writing. This class routes imports to them
 * by subgroup and exports each core to its own file. GetSubTypeName and GetSubTypeFilename map a
 * subgroup to its display text and its file suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GovActionsLab : Lab
{
    public static List<GovAction> masterGovActionList = new List<GovAction>();
    /// <summary>
    /// Keyed by action id across all subgroups, so an id found in a later subgroup file replaces
    /// the earlier entry and appears in masterGovActionList once.
    /// </summary>
    public static Dictionary<string, GovAction> masterGovActionDict = new Dictionary<string, GovAction>();
    public static Dictionary<GovAction.SubGroupType, List<GovAction>> masterGovActions = new Dictionary<GovAction.SubGroupType, List<GovAction>>();

    public GovAction.SubGroupType currentSubGroupType;

    private Dictionary<GovAction.SubGroupType, GovActionsLabCore> govActions =
        new Dictionary<GovAction.SubGroupType, GovActionsLabCore>();

    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);
        type = Type.GovActionsLab;

        // Every subgroup value EnumUtil returns needs a master list, or the masterGovActions
        // lookup throws KeyNotFoundException.
        foreach (GovAction.SubGroupType subGroupType in EnumUtil.GetValues<GovAction.SubGroupType>())
        {
            govActions[subGroupType] = new GovActionsLabCore();
            govActions[subGroupType].govActions = new List<GovAction>();

            List<GovAction> masterGovActionsInternal = masterGovActions[subGroupType];
            int len = masterGovActionsInternal.Count;
            for (int i = 0; i < len; i++)
            {
                // Each master action is added as a Clone, not as the shared master object.
                this.govActions[subGroupType].govActions.Add(masterGovActionsInternal[i].Clone());
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        foreach (KeyValuePair<GovAction.SubGroupType, GovActionsLabCore> keyValuePair in this.govActions)
        {
            keyValuePair.Value.OnDisable();
        }
    }

    public GovAction GetGovActionById(string id)
    {
        List<GovAction> allGovActions = this.GetAllGovActions();
        return allGovActions.Find((GovAction _govAction) => _govAction.id.value == id);
    }

    public List<GovAction> GetAllGovActions()
    {
        List<GovAction> list = new List<GovAction>();
        foreach (KeyValuePair<GovAction.SubGroupType, GovActionsLabCore> keyValuePair in this.govActions)
        {
            list.AddRange(keyValuePair.Value.govActions);
        }
        return list;
    }

    public GovActionsLabCore GetLabCore(GovAction.SubGroupType subGroupType)
    {
        return govActions[subGroupType];
    }

    public static IEnumerator LoadMasterCo()
    {
		// All loading runs on the first MoveNext of the coroutine; the yield break at the end only
		// ends it.
		ImportMaster(null, GovAction.SubGroupType.STANDARD);
		ImportMaster(null, GovAction.SubGroupType.NEURAX);
		ImportMaster(null, GovAction.SubGroupType.NECROA);
		ImportMaster(null, GovAction.SubGroupType.SIMIAN_FLU);
		ImportMaster(null, GovAction.SubGroupType.VAMPIRE);

		foreach (KeyValuePair<string, GovAction> pair in masterGovActionDict)
        {
			masterGovActionList.Add(pair.Value);
		}

		// Sorted by title with string.CompareTo, which compares by the current culture.
		masterGovActionList.Sort((g1, g2) => g1.title.value.CompareTo(g2.title.value));

		yield break;
    }

	public void CustomImport(string mainContent, GovAction.SubGroupType subGroupType)
	{
        // Replaces the subgroup's core with a fresh one instead of reusing it, then parses the
        // content into it.
        govActions[subGroupType] = new GovActionsLabCore();
        govActions[subGroupType].LoadLab(mainContent, subGroupType);
	}

    private static void ImportMaster(GovActionsLab lab, GovAction.SubGroupType subGroupType)
    {
		string masterContent = string.Empty;
		switch (subGroupType)
		{
			case GovAction.SubGroupType.STANDARD:
				masterContent = CUtils.LoadData("World/GovernmentActions/govactions_standard");
				break;
			case GovAction.SubGroupType.NEURAX:
				masterContent = CUtils.LoadData("World/GovernmentActions/govactions_neurax");
				break;
			case GovAction.SubGroupType.NECROA:
				masterContent = CUtils.LoadData("World/GovernmentActions/govactions_zombie");
				break;
			case GovAction.SubGroupType.SIMIAN_FLU:
				masterContent = CUtils.LoadData("World/GovernmentActions/govactions_simian_flu");
				break;
			case GovAction.SubGroupType.VAMPIRE:
				masterContent = CUtils.LoadData("World/GovernmentActions/govactions_vampire");
				break;
		}

		// The list must exist before LoadMaster, because master parsing appends each new action to
		// masterGovActions[subGroupType].
		masterGovActions[subGroupType] = new List<GovAction>();
		GovActionsLabCore.LoadMaster(masterContent, subGroupType);

	}

	public override void Export(StreamWriter sw)
	{

	}

	public void CustomExport(string dirPathFullName)
    {
		foreach (KeyValuePair<GovAction.SubGroupType, GovActionsLabCore> pair in govActions)
		{
			// Writes one file per subgroup, e.g. SIMIAN_FLU goes to
			// dirPathFullName/govactions_simian_flu.txt; File.CreateText overwrites an existing
			// file.
			using (StreamWriter sw = File.CreateText(dirPathFullName + "/govactions_" + GetSubTypeFilename(pair.Key) + ".txt"))
			{
				pair.Value.Export(sw);
				sw.Close();
			}
		}
	}

	/// <summary>
	/// Returns the localised display name for a subgroup, or an empty string for any value outside
	/// the five cases.
	/// </summary>
	public static string GetSubTypeName(GovAction.SubGroupType subType)
    {
		switch (subType)
		{
			case GovAction.SubGroupType.STANDARD:
				return CLocalisationManager.GetText("Standard", false, string.Empty);
			case GovAction.SubGroupType.NEURAX:
				return CLocalisationManager.GetText("UI_Disease_Neurax_Title", false, string.Empty);
			case GovAction.SubGroupType.NECROA:
				return CLocalisationManager.GetText("UI_Disease_Necroa_Title", false, string.Empty);
			case GovAction.SubGroupType.SIMIAN_FLU:
				return CLocalisationManager.GetText("UI_Disease_Simian_Title", false, string.Empty);
			case GovAction.SubGroupType.VAMPIRE:
				return CLocalisationManager.GetText("UI_Disease_Vampire_Title", false, string.Empty);
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Gives the file suffix used by CustomExport; NECROA maps to "necroa" here while the master
	/// file read for it is govactions_zombie.
	/// </summary>
	public static string GetSubTypeFilename(GovAction.SubGroupType subType)
	{
		switch (subType)
		{
			case GovAction.SubGroupType.STANDARD:
				return "standard";
			case GovAction.SubGroupType.NEURAX:
				return "neurax";
			case GovAction.SubGroupType.NECROA:
				return "necroa";
			case GovAction.SubGroupType.SIMIAN_FLU:
				return "simian_flu";
			case GovAction.SubGroupType.VAMPIRE:
				return "vampire";
			default:
				return string.Empty;
		}
	}
}
