/*
 * Holds active ability definitions for three disease types at two levels: static master lists
 * filled from text by LoadMaster, and per-lab lists that Init fills with clones of the masters and
 * that Import can overwrite entry by entry. CustomImport reads a colon-separated format where an
 * "AA:" line opens the section, each ability starts with an "id:" line, the lines after it set
 * that ability's properties, and a line with no colon ends the ability. The id alone picks the
 * list: "reanimate" and "zombie_horde" go to necroa, "create_colony", "move" and "rampage" go to
 * simian, and any other id goes to vampire. Export writes the lab lists back in the same shape.
 * Init copies whatever the masters hold when it runs, so LoadMaster has to come first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ActiveAbilitiesLab : Lab
{
    /// <summary>
    /// Filled by LoadMaster through CustomImport; Init clones from these, and
    /// GetMasterAllActiveAbilities hands out their objects directly.
    /// </summary>
    public static List<ActiveAbilityData> masterSimianActiveAbilities = new List<ActiveAbilityData>();
    public static List<ActiveAbilityData> masterNecroaActiveAbilities = new List<ActiveAbilityData>();
    public static List<ActiveAbilityData> masterVampireActiveAbilities = new List<ActiveAbilityData>();

    /// <summary>
    /// Per-lab lists holding clones, so editing a lab's abilities leaves the master entries
    /// untouched.
    /// </summary>
    public List<ActiveAbilityData> simianActiveAbilities = new List<ActiveAbilityData>();
    public List<ActiveAbilityData> necroaActiveAbilities = new List<ActiveAbilityData>();
    public List<ActiveAbilityData> vampireActiveAbilities = new List<ActiveAbilityData>();

    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);

        type = Type.ActiveAbilitiesLab;

        //clone necroa active abilities - default from master
        necroaActiveAbilities.Clear();

        // Each Clone copies property values into a new ActiveAbilityData, so the lab and master
        // entries share no property objects.
        for (int i = 0; i < masterNecroaActiveAbilities.Count; i++)
        {
            necroaActiveAbilities.Add(masterNecroaActiveAbilities[i].Clone());
        }

        //clone simian active abilities - default from master
        simianActiveAbilities.Clear();

        for (int i = 0; i < masterSimianActiveAbilities.Count; i++)
        {
            simianActiveAbilities.Add(masterSimianActiveAbilities[i].Clone());
        }

        //clone vampire active abilities - default from master
        vampireActiveAbilities.Clear();

        for (int i = 0; i < masterVampireActiveAbilities.Count; i++)
        {
            vampireActiveAbilities.Add(masterVampireActiveAbilities[i].Clone());
        }
    }

    /// <summary>
    /// The list is new, in necroa, simian, vampire order, but it holds the master objects
    /// themselves, so changing an entry changes the master.
    /// </summary>
    public static List<ActiveAbilityData> GetMasterAllActiveAbilities()
    {
        List<ActiveAbilityData> activeAbilities = new List<ActiveAbilityData>();

        activeAbilities.AddRange(masterNecroaActiveAbilities);
        activeAbilities.AddRange(masterSimianActiveAbilities);
        activeAbilities.AddRange(masterVampireActiveAbilities);

        return activeAbilities;
    }

    /// <summary>
    /// Same necroa, simian, vampire order; if two lists held the same id, GetActiveAbilityById
    /// would find the necroa one first.
    /// </summary>
    public List<ActiveAbilityData> GetAllActiveAbilities()
    {
        List<ActiveAbilityData> activeAbilities = new List<ActiveAbilityData>();

        activeAbilities.AddRange(necroaActiveAbilities);
        activeAbilities.AddRange(simianActiveAbilities);
        activeAbilities.AddRange(vampireActiveAbilities);

        return activeAbilities;
    }

    public ActiveAbilityData GetActiveAbilityById(string id)
    {
        // An empty id returns null without searching; a null id reaches the Length read directly.
        if (id.Length == 0)
        {
            return null;
        }
        // The log builds the combined list once just to count it, and the search builds it again.
        Debug.Log("__________id:" + id + ", GetAllActiveAbilities():" + GetAllActiveAbilities().Count);
        return GetAllActiveAbilities().Find((ActiveAbilityData _activeAbility) => _activeAbility.id.value == id);
    }

    public static List<ActiveAbilityData> GetAllActiveAbilities(ActiveAbilitiesLab aaLab)
    {
        // With no lab, the master lists are used instead.
        return aaLab != null ? aaLab.GetAllActiveAbilities() : GetMasterAllActiveAbilities();
    }

    /// <summary>
    /// With a lab, only that disease's list is copied, and any other disease type gives an empty
    /// list; with no lab, diseaseType is ignored and all master abilities come back, so
    /// GetActiveAbilities(null, NECROA) also returns the simian and vampire masters.
    /// </summary>
    public static List<ActiveAbilityData> GetActiveAbilities(ActiveAbilitiesLab aaLab, Disease.EDiseaseType diseaseType)
    {
        if (aaLab != null)
        {
            switch (diseaseType)
            {
                case Disease.EDiseaseType.NECROA:
                    return new List<ActiveAbilityData>(aaLab.necroaActiveAbilities);
                case Disease.EDiseaseType.SIMIAN_FLU:
                    return new List<ActiveAbilityData>(aaLab.simianActiveAbilities);
                case Disease.EDiseaseType.VAMPIRE:
                    return new List<ActiveAbilityData>(aaLab.vampireActiveAbilities);
                default:
                    return new List<ActiveAbilityData>();
            }
        }

        return GetMasterAllActiveAbilities();
    }

    public static ActiveAbilityData GetActiveAbilityById(ActiveAbilitiesLab aaLab, string id)
    {
        // Unlike the list helpers, there is no master fallback here: a null lab gives null.
        return aaLab != null ? aaLab.GetActiveAbilityById(id) : null;
    }

    public override void Import(string content)
    {
        // Instance mode: replaces this lab's entries that have matching ids and then refreshes the
        // scenario's disease lab.
        CustomImport(content, this, false);
    }

    public static void LoadMaster(string content)
    {
        // Master mode: appends new abilities to the static lists, with no lab or scenario
        // involved.
        CustomImport(content, null, true);
    }

    private static void CustomImport(string content, ActiveAbilitiesLab activeAbilitiesLab, bool isMaster)
    {
        // section stays empty until an "AA:" line is read; activeAbility receives property lines;
        // isNextValue means the next line with a colon names a new ability.
        string section = string.Empty;
        ActiveAbilityData activeAbility = null;

        bool isNextValue = false;

        var lines = CExtraUtils.GetLines(content);
        foreach (string line in lines)
        {
            // A line is skipped only when "#" is its very first character, so an indented "#" line
            // is still parsed.
            if (line.StartsWith("#"))
            {
                continue;
            }

            // The limit of two parts keeps colons inside values, so "  aa_title:Foo: Bar" gives
            // prop "aa_title" and val "Foo: Bar"; val is not trimmed.
            string[] split = line.Split(new char[] { ':' }, 2);
            string prop = split[0].Trim();

            // A line with no colon, such as the blank line Export writes after each ability, makes
            // the next valued line a new id; outside the section it is ignored.
            if (split.Length == 1)
            {
                if (section == "AA")
                {
                    isNextValue = true;
                    activeAbility = null;
                }
            }
            else
            {
                string val = split[1];

                if (section == "AA")
                {
                    if (isNextValue)
                    {
                        // The key of the id line becomes the ability's id, and its value part is
                        // ignored.
                        activeAbility = new ActiveAbilityData(activeAbilitiesLab != null ? activeAbilitiesLab.scenario : null);
                        activeAbility.id.ImportValue(prop);

                        if (isMaster)
                        {
                            if (prop == "reanimate" || prop == "zombie_horde")
                            {
                                masterNecroaActiveAbilities.Add(activeAbility);
                            }
                            else if (prop == "create_colony" || prop == "move" || prop == "rampage")
                            {
                                masterSimianActiveAbilities.Add(activeAbility);
                            }
                            else
                            {
                                masterVampireActiveAbilities.Add(activeAbility);
                            }
                        }
                        // Overriding default master
                        else
                        {
                            // Instance mode depends on a non-null lab, which only Import supplies;
                            // if no entry has this id, the new ability is parsed but not stored.
                            if (prop == "reanimate" || prop == "zombie_horde")
                            {
                                int i = activeAbilitiesLab.necroaActiveAbilities.Count;

                                // i-- > 0 walks from the last index down to 0: with Count 3 it
                                // checks 2, 1, then 0.
                                while (i-- > 0)
                                {
                                    if (activeAbilitiesLab.necroaActiveAbilities[i].id.value == prop)
                                    {
                                        activeAbilitiesLab.necroaActiveAbilities[i] = activeAbility;
                                        break;
                                    }
                                }
                            }
                            else if (prop == "create_colony" || prop == "move" || prop == "rampage")
                            {
                                int i = activeAbilitiesLab.simianActiveAbilities.Count;

                                while (i-- > 0)
                                {
                                    if (activeAbilitiesLab.simianActiveAbilities[i].id.value == prop)
                                    {
                                        activeAbilitiesLab.simianActiveAbilities[i] = activeAbility;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                int i = activeAbilitiesLab.vampireActiveAbilities.Count;

                                while (i-- > 0)
                                {
                                    if (activeAbilitiesLab.vampireActiveAbilities[i].id.value == prop)
                                    {
                                        activeAbilitiesLab.vampireActiveAbilities[i] = activeAbility;
                                        break;
                                    }
                                }
                            }                            
                        }

                        // Lines that follow are properties of this ability until a line without a
                        // colon.
                        isNextValue = false;
                    }
                    else
                    {
                        // Property keys are matched against the ability's property ids; unknown
                        // keys are logged and skipped.
                        Property prop2 = activeAbility.FindProperty<Property>(prop);

                        if (prop2 != null)
                        {
                            prop2.ImportValue(val);
                        }
                        else
                        {
                            Debug.LogError("Couldn't find AA[" + activeAbility.id + "] property -  " + prop + ":" + val);
                        }
                    }
                }
                else if (prop == "AA")
                {
                    section = "AA";
                    isNextValue = true;
                }
            }
        }

        if (!isMaster)
        {
            // Only instance imports reach this call; a master load has no lab or scenario to
            // refresh.
            activeAbilitiesLab.scenario.diseaseLab.RefreshAA();
        }
    }

    /// <summary>
    /// Writes simian, necroa, then vampire, which Import accepts because it matches by id rather
    /// than by position.
    /// </summary>
    public override void Export(StreamWriter sw)
    {
        sw.WriteLine("AA:");

        List<ActiveAbilityData> activeAbilities = new List<ActiveAbilityData>();

        activeAbilities.AddRange(simianActiveAbilities);
        activeAbilities.AddRange(necroaActiveAbilities);
        activeAbilities.AddRange(vampireActiveAbilities);

        for (int i = 0; i < activeAbilities.Count; i++)
        {
            ActiveAbilityData activeAbility = activeAbilities[i];
            int subSectionsCount = activeAbility.subSections.Count;

            // The one-space id line and the blank line written after each ability are what
            // CustomImport uses to tell abilities apart.
            sw.WriteLine(" " + activeAbility.id.GetExportValue(true) + ":");

            for (int j = 0; j < subSectionsCount; j++)
            {
                ActiveAbilityData.LabSubSection subSection = activeAbility.subSections[j];
                int propCount = subSection.properties.Count;

                for (int k = 0; k < propCount; k++)
                {
                    Property prop = subSection.properties[k];

                    // Properties with isExport false, such as the header and the id, are left out;
                    // the id is already written on the line above.
                    if (prop.isExport)
                    {
                        sw.WriteLine("  " + prop.id + ":" + prop.GetExportValue(true));
                    }
                }
            }

            sw.WriteLine(string.Empty);
        }
    }
}
