/*
 * Holds a scenario's disease settings and its three working tech lists (transmissions, symptoms,
 * abilities), and reads and writes them in an indented "key:value" text layout. Init builds the
 * property sections, runs InitProperty over them, then RefreshAA places eight active abilities
 * into the last three sections. CustomImport fills either the static masterTechs (through
 * LoadMaster) or one lab's global properties and tech lists (through Import), then snapshots those
 * lists so ResetAllTechs can restore them. Export writes the layout that CustomImport reads, and
 * the create, clone and delete methods edit the working lists in place.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DiseaseLab : Lab
{
    /// <summary>
    /// Selects which working list a tech method acts on; CreateNewTech and CustomImport pair these
    /// with the grid_type strings "transmission", "symptom" and "ability".
    /// </summary>
    public enum TechType
    {
        Transmission = 0,
        Symptom = 1,
        Ability = 2
    }
    
    /// <summary>
    /// Builds the lab's sections for the given scenario. Property values are not loaded here;
    /// Import or Clone fills them afterwards by id.
    /// </summary>
    public override void Init(CustomScenario scenario)
    {
        base.Init(scenario);
        
        type = Type.DiseaseLab;
        
        // Sections are appended after whatever base.Init created, so RefreshAA's Count - 3, - 2
        // and - 1 indexes land on the three requirement-gated sections at the end of this list as
        // long as nothing is added after them.
        subSections.AddRange(new List<LabSubSection>()
        {
            new LabSubSection(){id = "UI_Change_Plague_Template", properties = new List<Property>(){new SelectionProperty(){id = "choose_disease", canClear = false, selectionType = SelectionProperty.SelectionType.Disease, isExport = false, customGetValue = () =>
                        {
                            // The dropdown shows only the first entry of the scenario's disease
                            // type values. This property has isExport false, so Export never
                            // writes it.
                            return scenario.scenarioData.diseaseType.values[0].ToString();
                        }, textId = "UI_Change_Plague_Template", helpId = "Help_Disease_Plague_Profile_DropDown"}
                }},
            new LabSubSection(){id = "UI_Disease_Core_Statistics_Title", properties = new List<Property>(){
                new IntegerProperty(){id = "global_infectiousness", isShow = false},
                new IntegerProperty(){id = "global_infectiousness_max", textId = "UI_Disease_Global_Infectiousness_Max", helpId = "Help_Disease_Global_Infectiousness_Max"},
                new IntegerProperty(){id = "global_severity", isShow = false},
                new IntegerProperty(){id = "global_severity_max", textId = "UI_Disease_Global_Severity_Max", helpId = "Help_Disease_Global_Severity_Max"},
                new IntegerProperty(){id = "global_lethality", isShow = false},
                new IntegerProperty(){id = "global_lethality_max", textId = "UI_Disease_Global_Lethality_Max", helpId = "Help_Disease_Global_Lethality_Max"},
                }},
            new LabSubSection(){id = "UI_Disease_Cross_Country_Transmission_Title", properties = new List<Property>(){new FloatProperty(){id = "global_air_rate", textId = "UI_Event_Global_Air_Rate", helpId = "Help_Disease_Global_Air_Rate"}, 
                    new FloatProperty(){id = "global_sea_rate", textId = "UI_Event_Global_Sea_Rate", helpId = "Help_Disease_Global_Sea_Rate"},
                    new FloatProperty(){id = "global_land_rate", textId = "UI_Event_Global_Land_Rate", helpId = "Help_Disease_Global_Land_Rate"}}},
            new LabSubSection(){id = "UI_Disease_Environmental_Resistance_Title", properties = new List<Property>(){new FloatProperty(){id = "wealthy", textId = "UI_Disease_Wealthy", helpId = "Help_Disease_Wealthy"}, 
                    new FloatProperty(){id = "poverty", textId = "UI_Disease_Poverty", helpId = "Help_Disease_Poverty"},
                    new FloatProperty(){id = "urban", textId = "UI_Disease_Urban", helpId = "Help_Disease_Urban"},
                    new FloatProperty(){id = "rural", textId = "UI_Disease_Rural", helpId = "Help_Disease_Rural"},
                    new FloatProperty(){id = "hot", textId = "UI_Disease_Hot", helpId = "Help_Disease_Hot"},
                    new FloatProperty(){id = "cold", textId = "UI_Disease_Cold", helpId = "Help_Disease_Cold"},
                    new FloatProperty(){id = "humid", textId = "UI_Disease_Humid", helpId = "Help_Disease_Humid"},
                    new FloatProperty(){id = "arid", textId = "UI_Disease_Arid", helpId = "Help_Disease_Arid"}}},
            new LabSubSection(){id = "UI_Disease_Other_Traits_Title", properties = new List<Property>(){new FloatProperty(){id = "cure_requirement_base_multipler", textId = "UI_Cure_Requirement_Base_Multiplier", helpId = "Help_Cure_Requirement_Base_Multiplier"},
                    new FloatProperty(){id = "mutation", textId = "UI_Disease_Mutation", helpId = "Help_Disease_Mutation"}}},
            new LabSubSection(){id = "UI_Disease_Advanced_Traits_Title", properties = new List<Property>(){
                new FloatProperty(){id = "global_infectiousness_top_multipler", textId = "UI_Global_Infectiousness_Top_Multiplier", helpId = "Help_Global_Infectiousness_Top_Multiplier"},
                new FloatProperty(){id = "global_infectiousness_bottom_value", textId = "UI_Global_Infectiousness_Bottom_Value", helpId = "Help_Global_Infectiousness_Bottom_Value"},
                new FloatProperty(){id = "global_severity_top_multipler", textId = "UI_Global_Severity_Top_Multiplier", helpId = "Help_Global_Severity_Top_Multiplier"},
                new FloatProperty(){id = "global_severity_bottom_value", textId = "UI_Global_Severity_Bottom_Value", helpId = "Help_Global_Severity_Bottom_Value"},
                new FloatProperty(){id = "global_lethality_top_multipler", textId = "UI_Global_Lethality_Top_Multiplier", helpId = "Help_Global_Lethality_Top_Multiplier"},
                new FloatProperty(){id = "global_lethality_bottom_value", textId = "UI_Global_Lethality_Bottom_Value", helpId = "Help_Global_Lethality_Bottom_Value"},
                new ToggleProperty(){id = "corpse_transmission", defaultValue = false, textId = "UI_Disease_Corpse_Transmission", helpId = "Help_Event_Variable_corpse_transmission"},
                new ToggleProperty(){id = "land_transmission", defaultValue = true, textId = "UI_Disease_Land_Transmission", helpId = "Help_Event_Variable_land_transmission"},
                new ToggleProperty(){id = "sea_transmission", defaultValue = true, textId = "UI_Disease_Sea_Transmission", helpId = "Help_Event_Variable_sea_transmission"},
                new ToggleProperty(){id = "air_transmission", defaultValue = true, textId = "UI_Disease_Air_Transmission", helpId = "Help_Event_Variable_air_transmission"},
                new IntegerProperty(){id = "nexus_min_infect", defaultValue = 0, isShow = false},
                new IntegerProperty(){id = "nexus_bonus_gene", defaultValue = 0, isShow = false},
                new FloatProperty(){id = "infected_points_pot_change", textId = "UI_Infected_Points_Pot_Change", helpId = "Help_Infected_Points_Pot_Change"},
                new IntegerProperty(){id = "population_immunity", defaultValue = 0, isShow = false}
                }},
            new LabSubSection(){id = "FE_How_To_Play_MP_Title_10", isExport = false, showRequirements = new List<Requirement>(){new Requirement(){type = Requirement.Type.Disease, val = 8}}, properties = new List<Property>(){}},
            new LabSubSection(){id = "FE_How_To_Play_MP_Title_10", isExport = false, showRequirements = new List<Requirement>(){new Requirement(){type = Requirement.Type.Disease, val = 9}}, properties = new List<Property>(){}},
            new LabSubSection(){id = "FE_How_To_Play_MP_Title_10", isExport = false, showRequirements = new List<Requirement>(){new Requirement(){type = Requirement.Type.Disease, val = 11}}, properties = new List<Property>(){}}
        });
        
        // Covers every section, including any from base.Init, so each property has InitProperty
        // run on it once before the lab is used.
        for(int i=0, len=subSections.Count; i<len; i++)
        {
            LabSubSection subSection = subSections[i];
            
            for(int j=0, len2=subSection.properties.Count; j<len2 ; j++)
            {
                InitProperty(subSection.properties[j]);
            }
        }
        
        // Runs after the InitProperty loop, so the active ability properties it places into the
        // last three sections are not passed through that loop here.
        RefreshAA();
        
        ((SelectionProperty)FindProperty<SelectionProperty>("choose_disease")).onChanged += DiseaseLab_onChanged;
    }
    
    /// <summary>
    /// Copies each master ability title into the header of the scenario ability with the same
    /// index, then refills the last three sections: abilities 0 and 1 go to the third-last (8
    /// properties), 2 to 4 to the second-last (12), and 5 to 7 to the last (12). Indexes 0 to 7 are
    /// read directly, so the scenario list must hold at least eight entries and at least as many as
    /// the master list.
    /// </summary>
    public void RefreshAA()
    {
        List<ActiveAbilityData> curActiveAbilities = scenario.activeAbilitiesLab.GetAllActiveAbilities();
        List<ActiveAbilityData> master = ActiveAbilitiesLab.GetMasterAllActiveAbilities();
        
        // Pairs abilities by position, not by id: master entry 3's title becomes the header of
        // scenario entry 3.
        for(int i=0 ; i<master.Count ; i++)
        {
            curActiveAbilities[i].header.ImportValue(master[i].title.value);
        }
        
        // Each section is cleared before filling, so calling this again from Init or after an
        // import replaces the abilities instead of appending duplicates.
        subSections[subSections.Count - 3].properties.Clear();
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[0].header);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[0].title);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[0].cost);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[0].description);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[1].header);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[1].title);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[1].cost);
        subSections[subSections.Count - 3].properties.Add(curActiveAbilities[1].description);
        
        subSections[subSections.Count - 2].properties.Clear();
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[2].header);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[2].title);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[2].cost);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[2].description);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[3].header);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[3].title);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[3].cost);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[3].description);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[4].header);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[4].title);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[4].cost);
        subSections[subSections.Count - 2].properties.Add(curActiveAbilities[4].description);
        
        subSections[subSections.Count - 1].properties.Clear();
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[5].header);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[5].title);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[5].cost);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[5].description);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[6].header);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[6].title);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[6].cost);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[6].description);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[7].header);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[7].title);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[7].cost);
        subSections[subSections.Count - 1].properties.Add(curActiveAbilities[7].description);

    }
    
    /// <summary>
    /// On either branch of the lock toggle, the scenario's plague type list property is set back to
    /// its default when the lab is disabled.
    /// </summary>
    public override void OnDisable()
    {
        if(scenario.scenarioData.FindProperty<ToggleProperty>("scen_lock_disease_toggle").value)
        {
            scenario.scenarioData.FindProperty<DiseaseListProperty>("scen_plague_type").SetToDefault();
        }
        else
        {
            scenario.scenarioData.FindProperty<DiseaseListProperty>("scen_plague_type").SetToDefault();
        }
    }

    /// <summary>
    /// Parses the dropdown's string value into a disease type and applies it to ScenarioCreator's
    /// current scenario rather than to this lab's scenario field.
    /// </summary>
    void DiseaseLab_onChanged (Property prop)
    {
        Disease.EDiseaseType type = EnumUtil.ParseEnum<Disease.EDiseaseType>(((SelectionProperty)prop).value);
        ScenarioCreator.instance.currentScenario.SetDiseaseType(type);
    }

    /// <summary>
    /// Static and shared by every lab; LoadMaster appends to it and GetAllTechs returns it when no
    /// lab is given.
    /// </summary>
    public static List<Tech> masterTechs = new List<Tech>();
    public List<Tech> transmissions = new List<Tech>();
    public List<Tech> symptoms = new List<Tech>();
    public List<Tech> abilities = new List<Tech>();
    
    /// <summary>
    /// Clones taken by CustomImport after a non-master import. ResetAllTechs clones them again, so
    /// the snapshots stay untouched by later edits and can be restored any number of times.
    /// </summary>
    public List<Tech> origTransmissions = new List<Tech>();
    public List<Tech> origSymptoms = new List<Tech>();
    public List<Tech> origAbilities = new List<Tech>();
    
    /// <summary>
    /// With a lab, returns a new list in transmission, ability, symptom order, so changes to the
    /// result leave the lab's lists alone. With null, returns the static master list itself, so
    /// adding to the result changes masterTechs.
    /// </summary>
    public static List<Tech> GetAllTechs(DiseaseLab diseaseLab)
    {
        if(diseaseLab != null)
        {
            List<Tech> returnVal = new List<Tech>(diseaseLab.GetTechs(DiseaseLab.TechType.Transmission));
            returnVal.AddRange(diseaseLab.GetTechs(DiseaseLab.TechType.Ability));
            returnVal.AddRange(diseaseLab.GetTechs(DiseaseLab.TechType.Symptom));
            return returnVal;
        }
        else
        {
            return masterTechs;
        }
    }
    
    /// <summary>
    /// Compares id values and returns the first match in GetAllTechs order, or null when no tech
    /// has that id.
    /// </summary>
    public static Tech GetTechById(DiseaseLab diseaseLab, string id)
    {
        return GetAllTechs(diseaseLab).Find(delegate(Tech _tech){
            return (_tech.id.value == id);
        });
    }
    
    /// <summary>
    /// Returns the live list, not a copy, so callers that add or remove through it change the lab
    /// directly.
    /// </summary>
    public List<Tech> GetTechs(DiseaseLab.TechType techType)
    {
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                return transmissions;
            
            case DiseaseLab.TechType.Symptom:
                return symptoms;
            
            case DiseaseLab.TechType.Ability:
                return abilities;
        }
        
        return null;
    }
    
    /// <summary>
    /// Matches by id value, not by reference, and scans from the end, so with duplicate ids the
    /// highest index wins. For example, after CloneExistingTech appends a copy of the tech at index
    /// 2 to a list of five, the copy's index 5 is returned. Returns -1 when nothing matches.
    /// </summary>
    public int GetTechIndex(DiseaseLab.TechType techType, Tech matchTech)
    {
        List<Tech> techs = GetTechs(techType);
        
        for(int i=techs.Count - 1; i >= 0; --i)
        {
            if(techs[i].id.value == matchTech.id.value)
            {
                return i;
            }
        }
    
        return -1;
    }

    /// <summary>
    /// Creates a blank tech bound to this lab's scenario, stamps its grid_type to match the list,
    /// and appends it. No grid position is set here; GetNextAvailableGridPosition gives a free one.
    /// </summary>
    public Tech CreateNewTech(DiseaseLab.TechType techType)
    {
        Tech returnVal = new Tech(scenario);
        returnVal.Init();
        
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                returnVal.gridType.SetValue("transmission");
                transmissions.Add(returnVal);
                break;
            
            case DiseaseLab.TechType.Symptom:
                returnVal.gridType.SetValue("symptom");
                symptoms.Add(returnVal);
                break;
            
            case DiseaseLab.TechType.Ability:
                returnVal.gridType.SetValue("ability");
                abilities.Add(returnVal);
                break;
        }
        
        return returnVal;
    }
    
    /// <summary>
    /// Appends a clone of an existing tech to the chosen list. The clone keeps the source's id and
    /// grid_type; only its overlays change before Init runs on it.
    /// </summary>
    public Tech CloneExistingTech(DiseaseLab.TechType techType, Tech existingTech)
    {
        Tech returnVal = existingTech.Clone();
        
        // A graphic overlay that already starts with "tech_" is moved into techOverlay and the
        // graphic overlay is cleared, so the value is stored in one field only.
        if(returnVal.graphicOverlay.value.StartsWith("tech_"))
        {
            returnVal.techOverlay.SetValue(returnVal.graphicOverlay.value);
            returnVal.graphicOverlay.SetValue(string.Empty);
        }
        else
        {
            // Otherwise the overlay comes from the id's numeric suffix: an id ending in "_3" gets
            // "tech_3". Suffixes are tried from 1 to 10 and the first match stops the search; an
            // id with no such suffix keeps whatever techOverlay the clone held.
            for(int i=1 ; i<=10 ; i++)
            {
                if(returnVal.id.value.EndsWith("_" + i))
                {
                    returnVal.techOverlay.SetValue("tech_" + i);
                    break;
                }
            }
        }
        
        returnVal.Init();
        
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                transmissions.Add(returnVal);
                break;
            
            case DiseaseLab.TechType.Symptom:
                symptoms.Add(returnVal);
                break;
            
            case DiseaseLab.TechType.Ability:
                abilities.Add(returnVal);
                break;
        }
        
        return returnVal;
    }
    
    /// <summary>
    /// Removes the first matching entry from the chosen list and does nothing if it is absent. The
    /// orig snapshot is untouched, so ResetAllTechs brings a deleted tech back.
    /// </summary>
    public void DeleteTech(DiseaseLab.TechType techType, Tech doomedTech)
    {
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                transmissions.Remove(doomedTech);
                break;
            
            case DiseaseLab.TechType.Symptom:
                symptoms.Remove(doomedTech);
                break;
            
            case DiseaseLab.TechType.Ability:
                abilities.Remove(doomedTech);
                break;
        }
    }
    
    /// <summary>
    /// Empties only the working list of that type; the orig snapshot stays intact for
    /// ResetAllTechs.
    /// </summary>
    public void DeleteAllTechs(DiseaseLab.TechType techType)
    {
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                transmissions.Clear();
                break;
            
            case DiseaseLab.TechType.Symptom:
                symptoms.Clear();
                break;
            
            case DiseaseLab.TechType.Ability:
                abilities.Clear();
                break;
        }
    }

    /// <summary>
    /// Replaces the working list with fresh clones of the snapshot taken at the last non-master
    /// import. If no import has run, the snapshot is empty and the list ends up empty.
    /// </summary>
    public void ResetAllTechs(DiseaseLab.TechType techType)
    {
        int count = 0;
        
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                transmissions.Clear();
                count = origTransmissions.Count;
                
                for(int i=0; i<count; i++)
                {
                    transmissions.Add(origTransmissions[i].Clone());
                }
                break;
            
            case DiseaseLab.TechType.Symptom:
                symptoms.Clear();
                count = origSymptoms.Count;
                
                for(int i=0; i<count; i++)
                {
                    symptoms.Add(origSymptoms[i].Clone());
                }
                break;
            
            case DiseaseLab.TechType.Ability:
                abilities.Clear();
                count = origAbilities.Count;
                
                for(int i=0; i<count; i++)
                {
                    abilities.Add(origAbilities[i].Clone());
                }
                break;
        }
    }
    
    /// <summary>
    /// Returns the smallest position from 1 to 55 that no tech of that type uses, or -1 when all 55
    /// are taken. For example, with techs at positions 1, 2 and 4, the loop returns 3.
    /// </summary>
    public int GetNextAvailableGridPosition(DiseaseLab.TechType techType)
    {
        List<Tech> techs = null;
        
        switch(techType)
        {
            case DiseaseLab.TechType.Transmission:
                techs = transmissions;
                break;
            
            case DiseaseLab.TechType.Symptom:
                techs = symptoms;
                break;
            
            case DiseaseLab.TechType.Ability:
                techs = abilities;
                break;
        }

        int techCount = techs.Count;
        
        HashSet<int> allGridPositions = new HashSet<int>();

        for(int i=0; i<techCount; i++)
        {
            allGridPositions.Add(techs[i].gridPosition.value);
        }

        for(int i=1; i<=55; i++)
        {
            if(false == allGridPositions.Contains(i))
            {
                return i;
            }
        }
        
        return -1;
    }
    
    /// <summary>
    /// Reads a lab file into this lab: global values go to its properties, and techs go into its
    /// three lists by their grid_type.
    /// </summary>
    public override void Import(string content)
    {
        CustomImport(content, this, false);
    }
    
    /// <summary>
    /// Reads the master tech file into the static masterTechs list. Global lines are skipped
    /// because there is no lab to receive them.
    /// </summary>
    public static void LoadMaster(string content)
    {
        CustomImport(content, null, true);
    }
    
    /// <summary>
    /// A line-by-line reader for the layout Export writes. A line starting with "#" clears the
    /// section, and each line is split only at its first ':', so values can contain colons. The
    /// section starts as "global", so global keys are read even before a "global:" line.
    /// </summary>
    private static void CustomImport(string content, DiseaseLab diseaseLab, bool isMaster)
    {
        Debug.Log("CustomImport() - content length:" + content.Length);
        
        string section = "global";
        Tech curTech = null;
        bool techId = false;
        
        // Only the lab's working lists are cleared; masterTechs is only appended to here.
        if(diseaseLab != null) 
        {
            diseaseLab.transmissions.Clear();
            diseaseLab.symptoms.Clear();
            diseaseLab.abilities.Clear();
        }
        
        foreach(string s in CExtraUtils.GetLines(content))
        {
            if(s.StartsWith("#"))
            {
                section = string.Empty;
                continue;   
            }
            
            string[] stringParams = s.Split(new char[] { ':' }, 2);
            string param = stringParams[0].Trim();
            if(param.StartsWith("#")) continue;
            
            // A line with no colon, such as a blank line, either starts a new tech within
            // disease_tech or ends the current section. The blank line Export writes after the
            // global block is what lets the following "disease_tech:" line be recognised as a
            // section header.
            if(stringParams.Length == 1)
            {
                if(section == "disease_tech")
                {
                    techId = true;      // <= to know to create new tech
                    curTech = null;
                }
                else
                {
                    section = string.Empty;
                }
            }
            else
            {
                string val = stringParams[1];
                // A key with an empty value that is not indented by two spaces, like " cough_1:",
                // is a tech header. Property lines are indented by two spaces, so an empty
                // property value is not read as a new tech.
                if(val.Length == 0 && (false == stringParams[0].StartsWith("  ")))
                {
                    techId = true;      // <= to know to create new tech
                    curTech = null;
                }
                
                if(section == "disease_tech")
                {
                    if(techId)
                    {
                        // Master techs get a null scenario because LoadMaster passes no lab.
                        curTech = new Tech(diseaseLab != null ? diseaseLab.scenario : null);
                        curTech.id.ImportValue(param);
                        
                        if(isMaster) masterTechs.Add(curTech);
                            
                        techId = false;
                    }
                    else
                    {
                        // Any line after a header is imported into the current tech's property
                        // with that key; unknown keys are only logged.
                        Property subProp = curTech.FindProperty<Property>(param);
                        
                        if(subProp != null)
                        {
                            subProp.ImportValue(val);
                            
                            // A lab tech joins a list only when its grid_type line is read, so a
                            // tech without that line is parsed but kept in no list. Master techs
                            // go to masterTechs when created, whatever their grid_type.
                            if(!isMaster && subProp.id == "grid_type")
                            {
                                TextProperty typeProp = (TextProperty)subProp;
                                if(typeProp.value == "transmission") diseaseLab.transmissions.Add(curTech);
                                else if(typeProp.value == "symptom") diseaseLab.symptoms.Add(curTech);
                                else if(typeProp.value == "ability") diseaseLab.abilities.Add(curTech);
                            }
                        }
                        else
                        {
                            Debug.Log("Couldn't find Tech[" + curTech.id + "] property -  " + param + ":" + val);
                        }
                    }
                }
                else if(section == "global")
                {
                    // Values go to the lab's own properties by id; with isMaster there is no lab,
                    // so these lines are dropped.
                    if(!isMaster)
                    {
                        Property prop = diseaseLab.FindProperty<Property>(param);
                        
                        if(prop != null)
                        {
                            prop.ImportValue(val);
                        }
                        else
                        {
                            Debug.Log("Couldn't find global property " + param + ":" + val);
                        }
                    }
                }
                else if(param == "global")
                {
                    section = "global";
                }
                else if(param == "disease_tech")
                {
                    section = "disease_tech";
                    techId = true;      // <= to know to create new tech
                }
            }
        }
        
        if(!isMaster)
        {
            // Store these at first load so that games can reset (via "Reset" button on Disease Lab screen) transmissions/symptoms/abilities back to the set ones (those imported from disease file)
            // This is necessary because we used to just have the master techs which are copied into the scenario tech, and that didn't give us a way to get back the original imported list
            
            diseaseLab.origTransmissions.Clear();
            // Clones are stored, so later edits to the working techs do not reach the snapshot.
            int count = diseaseLab.transmissions.Count;
            
            for(int i=0; i<count; i++)
            {
                diseaseLab.origTransmissions.Add(diseaseLab.transmissions[i].Clone());
            }
            
            diseaseLab.origSymptoms.Clear();
            count = diseaseLab.symptoms.Count;
            
            for(int i=0; i<count; i++)
            {
                diseaseLab.origSymptoms.Add(diseaseLab.symptoms[i].Clone());
            }
            
            diseaseLab.origAbilities.Clear();
            count = diseaseLab.abilities.Count;
            
            for(int i=0; i<count; i++)
            {
                diseaseLab.origAbilities.Add(diseaseLab.abilities[i].Clone());
            }
            
            // Runs last, so the active abilities are placed in the sections once all imported
            // values are in.
            diseaseLab.RefreshAA();
        }
    }
    
    /// <summary>
    /// Writes "global:" with one-space-indented exported properties from exported sections, a blank
    /// line, then "disease_tech:" with each tech as a one-space header followed by two-space
    /// property lines and a blank line. This indentation is what CustomImport uses to tell headers
    /// from properties.
    /// </summary>
    public override void Export(StreamWriter sw) // System.IO.StreamWriter 
    {
        sw.WriteLine("global:");
        
        int sectionCount = subSections.Count;
        
        for(int i=0 ; i<sectionCount ; i++)
        {
            LabSubSection curSubSection = subSections[i];
            
            if(curSubSection.isExport)
            {
                for(int j=0, len2=curSubSection.properties.Count ; j<len2 ; j++)
                {
                    Property curProp = curSubSection.properties[j];
                    
                    if(curProp.isExport)
                    {
                        // The id is joined into the format string and the value is passed as the
                        // {0} argument.
                        sw.WriteLine(" " + curProp.id + ":{0}", curProp.GetExportValue(true));
                    }
                }
            }
        }
        
        sw.WriteLine(string.Empty);
        sw.WriteLine("disease_tech:");
        
        // Techs are written as transmissions, then symptoms, then abilities; on import each one
        // goes back to its list by grid_type, not by this order.
        List<Tech> allTechs = new List<Tech>();
        allTechs.AddRange(transmissions);
        allTechs.AddRange(symptoms);
        allTechs.AddRange(abilities);
        
        for(int i=0, len=allTechs.Count; i<len ; i++)
        {
            Tech tech = allTechs[i];
            
            sectionCount = tech.subSections.Count;
            
            sw.WriteLine(" " + tech.id.value + ":");
            
            for(int j=0 ; j<sectionCount ; j++)
            {
                Tech.LabSubSection curSubSection = tech.subSections[j];
                
                for(int k=0, len2=curSubSection.properties.Count ; k<len2 ; k++)
                {
                    Property curProp = curSubSection.properties[k];
                    
                    // A tech property is written only when it is marked for export and its export
                    // requirements match this lab's scenario.
                    if(curProp.isExport && Requirement.DoesMatch(scenario, null, curProp.exportRequirements))
                    {
                        sw.WriteLine("  " + curProp.id + ":{0}", curProp.GetExportValue(true));
                    }
                }
            }
            
            sw.WriteLine(string.Empty);
        }
    }
    
    /// <summary>
    /// Builds a new lab for another scenario and copies this lab's value into each property of the
    /// new lab with the same id, passing it as its non-final export string. Only section property
    /// values are copied; the new lab's tech lists and snapshots start out as Init leaves them.
    /// </summary>
    public DiseaseLab Clone(CustomScenario newScenario)
    {
        DiseaseLab bowie = new DiseaseLab();
        // Init runs first so the new lab's sections, including the active abilities RefreshAA
        // takes from newScenario, exist before any values are copied into them.
        bowie.Init(newScenario);
        
        for(int i=0, len=bowie.subSections.Count; i<len; i++)
        {
            LabSubSection subSection = bowie.subSections[i];
            
            for(int j=0, len2=subSection.properties.Count; j<len2 ; j++)
            {
                Property prop = subSection.properties[j];
                // Looks each id up on this lab, the source; the new lab's properties receive the
                // values.
                Property otherProp = FindPropertyById(prop.id);
                prop.ImportValue(otherProp.GetExportValue(false));
            }
        }
        
        return bowie;
    }
}
