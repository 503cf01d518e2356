/*
 * Owns the government actions of one subgroup and converts them to and from an indented
 * "key:value" text format. The static CustomImport parser serves two callers: LoadLab fills this
 * instance's list, while LoadMaster fills GovActionsLab's static master collections with no
 * instance involved. Export writes the same layout back, so its output can be read again by
 * LoadLab. Add, duplicate and delete edit the list in place. OnDisable passes shutdown down to
 * every property of every action.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

public class GovActionsLabCore : Lab
{
	public List<GovAction> govActions = new List<GovAction>();

	public override void Init(CustomScenario scenario)
	{
		base.Init(scenario);
		// These subsections are the core's own editor properties, separate from the properties
		// inside each GovAction.
		subSections.AddRange(new List<LabSubSection>
		{
			new LabSubSection
			{
				id = "Choose Disease Type",
				properties = new List<Property>
				{
					new SelectionProperty
					{
						id = "choose_disease",
						selectionType = SelectionProperty.SelectionType.Disease,
						isExport = false,
						customGetValue = () => scenario.scenarioData.diseaseType.values[0].ToString()
					},
				}
			},
			new LabSubSection
			{
				id = "Core Stats",
				properties = new List<Property>
				{
					new IntegerProperty { id = "global_infectiousness", isShow = false },
					new IntegerProperty { id = "global_infectiousness_max" },
					new IntegerProperty { id = "global_severity", isShow = false },
					new IntegerProperty { id = "global_severity_max" },
					new IntegerProperty { id = "global_lethality", isShow = false },
					new IntegerProperty { id = "global_lethality_max" },
				}
			},
			new LabSubSection
			{
				id = "Cross-Country Transmission",
				properties = new List<Property>
				{
					new FloatProperty { id = "global_air_rate" },
					new FloatProperty { id = "global_sea_rate" },
					new FloatProperty { id = "global_land_rate" },
				}
			},
			new LabSubSection
			{
				id = "Environmental Effectiveness",
				properties = new List<Property>
				{
					new FloatProperty { id = "wealthy" },
					new FloatProperty { id = "poverty" },
					new FloatProperty { id = "urban" },
					new FloatProperty { id = "rural" },
					new FloatProperty { id = "hot" },
					new FloatProperty { id = "cold" },
					new FloatProperty { id = "humid" },
					new FloatProperty { id = "arid" },
				}
			},
			new LabSubSection
			{
				id = "Other Stats",
				properties = new List<Property>
				{
					new FloatProperty { id = "cure_requirement_base_multipler" },
					new FloatProperty { id = "mutation" },
				}
			},
			new LabSubSection
			{
				id = "Advanced Stats",
				properties = new List<Property>
				{
					new FloatProperty { id = "global_infectiousness_top_multipler" },
					new FloatProperty { id = "global_infectiousness_bottom_value" },
					new FloatProperty { id = "global_severity_top_multipler" },
					new FloatProperty { id = "global_severity_bottom_value" },
					new FloatProperty { id = "global_lethality_top_multipler" },
					new FloatProperty { id = "global_lethality_bottom_value" },
					new ToggleProperty { id = "corpse_transmission", defaultValue = false },
					new ToggleProperty { id = "land_transmission", defaultValue = true },
					new ToggleProperty { id = "sea_transmission", defaultValue = true },
					new ToggleProperty { id = "air_transmission", defaultValue = true },
					new IntegerProperty { id = "nexus_min_infect", defaultValue = 0, isShow = false },
					new IntegerProperty { id = "nexus_bonus_gene", defaultValue = 0, isShow = false },
					new FloatProperty { id = "infected_points_pot_change" },
					new IntegerProperty { id = "population_immunity", defaultValue = 0, isShow = false },
				}
			}
		});

		foreach (LabSubSection labSubSection in this.subSections)
		{
			foreach (Property property in labSubSection.properties)
			{
				// Registering each property in the Lab cache is what lets FindProperty locate it
				// by id.
				InitProperty(property);
			}
		}
	}

	public GovAction AddNewGovAction()
	{
		GovAction govAction = new GovAction(scenario);
		govAction.Init();
		govActions.Add(govAction);
		return govAction;
	}

	public GovAction DuplicateGovAction(GovAction existingGovAction)
	{
		GovAction govAction = existingGovAction.Clone();
		// SetValue also marks the current scenario dirty through OnUpdated.
		govAction.title.SetValue(govAction.title.value + " Copy");
		govAction.Init();

		govActions.Add(govAction);

		return govAction;
	}

	public void DeleteGovAction(GovAction existingGovAction)
	{
		// List.Remove drops the first matching entry and does nothing if the action is absent.
		govActions.Remove(existingGovAction);
	}

	public void LoadLab(string content, GovAction.SubGroupType subGroupType)
	{
		CustomImport(content, this, subGroupType, false);
	}
	public static void LoadMaster(string content, GovAction.SubGroupType subGroupType)
	{
		CustomImport(content, null, subGroupType, true);
	}

	private static void CustomImport(string content, GovActionsLabCore govActionsLabCore, GovAction.SubGroupType subGroupType, bool isMaster)
	{
		GovAction govAction = null;
		// Starts true, so the first keyed line other than government_actions opens a new action
		// even if it is indented.
		bool isNextGovAction = true;

		// Loading an instance replaces its list, while master mode only appends to the static
		// collections.
		if (!isMaster)
        {
			govActionsLabCore.govActions.Clear();
		}

		var lines = CExtraUtils.GetLines(content);
		foreach (string line in lines)
		{
			if (line.StartsWith("#"))
			{
				continue;
			}

			// Splitting at the first ':' keeps any later colons inside the value.
			string[] parts = line.Split(new char[] { ':' }, 2);
			string key = parts[0].Trim();
			// A line with no colon ends the current action, so the next keyed line names a new
			// one.
			if (parts.Length == 1)
			{
				isNextGovAction = true;
				govAction = null;
			}
			else
			{
				string value = parts[1];
				// A key with an empty value and less than two spaces of indent is an action
				// header: " flu:" opens an action with id "flu", while "  some_key:" stays a
				// property line with an empty value.
				if (value.Length == 0 && !parts[0].StartsWith("  "))
				{
					isNextGovAction = true;
					govAction = null;
				}

				// The "government_actions" header line only resets state and never becomes an
				// action.
				if (key != "government_actions")
				{
					if (isNextGovAction)
					{
						// With no core, as in master mode, the action is built with a null
						// scenario.
						govAction = new GovAction(govActionsLabCore == null ? null : govActionsLabCore.scenario);
						govAction.id.ImportValue(key);
						if (isMaster)
						{
							GovActionsLab.masterGovActions[subGroupType].Add(govAction);
							// A repeated id in the master files overwrites the dictionary entry
							// while both actions stay in their subgroup lists.
							GovActionsLab.masterGovActionDict[key] = govAction;
						}
						else
						{
							govActionsLabCore.govActions.Add(govAction);
						}
						isNextGovAction = false;
					}
					else
					{
						// Lines under an action are looked up among that action's properties;
						// unknown keys are logged and skipped.
						Property property = govAction.FindProperty<Property>(key);
						if (property != null)
						{
							property.ImportValue(value);
						}
						else
						{
							UnityEngine.Debug.Log("Couldn't find Gov Action property -  " + key + ":" + value);
						}
					}
				}
			}
		}
	}

	public override void OnDisable()
	{
		base.OnDisable();

		int cLen = govActions.Count;
		for (int j = 0; j < cLen; j++)
		{
			GovAction govAction = govActions[j];
			int cLen2 = govAction.subSections.Count;
			for (int k = 0; k < cLen2; k++)
			{
				GovAction.LabSubSection subSection = govAction.subSections[k];
				int cLen3 = subSection.properties.Count;
				for (int l = 0; l < cLen3; l++)
				{
					Property property = subSection.properties[l];
					// For an IconProperty this removes it from the static registry that SetTexture
					// checks for name clashes.
					property.OnDisable();
				}
			}
		}
	}

	public override void Export(StreamWriter sw)
	{
		// The written layout matches the parser: a header, then a one-space "id:" per action, a
		// two-space "key:value" per exported property, and a blank line.
		sw.WriteLine("government_actions:");

		int cLen = govActions.Count;
		for (int j = 0; j < cLen; j++)
		{
			GovAction govAction = govActions[j];
			sw.WriteLine(" " + govAction.id.value + ":");
			int cLen2 = govAction.subSections.Count;
			for (int k = 0; k < cLen2; k++)
			{
				GovAction.LabSubSection subSection = govAction.subSections[k];
				int cLen3 = subSection.properties.Count;
				for (int l = 0; l < cLen3; l++)
				{
					Property property = subSection.properties[l];
					if (property.isExport)
					{
						// GetExportValue(true) counts as a save, so icon properties also write
						// their image files here.
						sw.WriteLine("  " + property.id + ":{0}", property.GetExportValue(true));
					}
				}
			}

			sw.WriteLine(string.Empty);
		}
	}
}
