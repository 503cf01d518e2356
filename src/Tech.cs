/*
 * Describes one disease lab upgrade for the scenario editor as a fixed set of editable properties,
 * grouped into ordered subsections. The constructor builds every subsection and passes each
 * property through InitProperty. That step initialises the property, hands it the scenario and
 * registers it in propertyCache. The constructor then reads the named shortcut fields back out of
 * that cache. Lookups by id check propertyCache first and scan the subsections only on a miss.
 * Init stamps a new GUID string into the id property, and Clone builds a second upgrade by passing
 * every property value through its export and import forms.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Properties are created only in the constructor. The shortcut fields below are valid only once
/// the constructor returns.
/// </summary>
public class Tech
{
	/// <summary>
	/// A named group of properties. Its showRequirements apply to the whole group: InitProperty
	/// checks them together with each property's own showRequirements before a later duplicate id
	/// may take over the cache entry.
	/// </summary>
	public class LabSubSection
	{
		public string id;

		public List<Property> properties = new List<Property>();

		/// <summary>
		/// Empty unless set. In the shown code, only the groups at 756 and 876 set it, to Disease
		/// requirements with values 9 and 11.
		/// </summary>
		public List< Requirement> showRequirements = new List< Requirement>();
	}

	/// <summary>
	/// Ordered list of every group. The two AddRange calls in the constructor fill it, and every
	/// loop in this class walks it front to back, so an earlier property with a given id is always
	/// the one met first.
	/// </summary>
	public List<LabSubSection> subSections = new List<LabSubSection>();

	/// <summary>
	/// Maps a property id to its property. It is filled by InitProperty for every property the
	/// constructor builds. When several properties share an id, the entry holds the one shown for
	/// the scenario's disease type, else the first.
	/// </summary>
	protected Dictionary<string, Property> propertyCache = new Dictionary<string, Property>();

	/// <summary>
	/// Shortcuts into propertyCache, assigned at the end of the constructor. Note that title holds
	/// the property whose id is "name", and id holds the property whose id is "id".
	/// </summary>
	public TextProperty title;

	public TextProperty description;

	public TextProperty id;

	public TextProperty gridType;

	public IntegerProperty gridPosition;

	public HexTypeProperty hexType;

	public IconProperty baseGraphic;

	public IconProperty graphicOverlay;

	public IconProperty techOverlay;

	/// <summary>
	/// Can be null. When it is, InitProperty never replaces a cache entry, so every shared id
	/// resolves to its first copy in subsection order.
	/// </summary>
	private CustomScenario scenario;

	/// <summary>
	/// Every property is built fresh for each instance, so two upgrades never share a Property
	/// object. The TechIconProperty at 160 is handed this upgrade before any shortcut field has
	/// been assigned.
	/// </summary>
	public Tech(CustomScenario scenario)
	{
		this.scenario = scenario;
		// Subsection order sets display order and registration order. An id repeated in a later
		// subsection takes its place in propertyCache only when that copy is shown for the
		// scenario's disease type. For example, change_to_horde_water_speed appears three times,
		// and lookups by id return the Necroa, Simian Flu or vampire copy as the disease type shows.
		subSections.AddRange(new List<LabSubSection>
		{
			new LabSubSection
			{
				// The "id" property has both isShow and isExport cleared. It holds nothing until
				// Init or an import sets a value.
				id = "UI_TechTree_Tech_Details_Title",
				properties = new List<Property>
				{
					new TextProperty
					{
						id = "id",
						isShow = false,
						isExport = false
					},
					new TextProperty
					{
						id = "name",
						limit = 30,
						defaultValue = "Unnamed Trait",
						textId = "UI_Name",
						helpId = "Help_Disease_Tech_Name"
					},
					new LongTextProperty
					{
						id = "description",
						limit = 165,
						textId = "UI_Description",
						helpId = "Help_Disease_Tech_Description"
					},
					new TextProperty
					{
						id = "grid_type",
						isShow = false
					},
					new ToggleProperty
					{
						id = "start_point",
						textId = "UI_Disease_Tech_Select_Starting",
						helpId = "Help_Disease_Tech_Select_Starting"
					},
					new IntegerProperty
					{
						id = "cost",
						isSwitchNegative = true,
						textId = "UI_Cost",
						helpId = "Help_Disease_Tech_Cost"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_Tech_Icon_Title",
				properties = new List<Property>
				{
					new IntegerProperty
					{
						// The value must lie in 1 to 55, and customValidate also rejects a value
						// when the upgrade list used below already holds that value.
						id = "grid_position",
						minimum = 1,
						maximum = 55,
						textId = "UI_Grid_Position",
						helpId = "Help_Disease_Tech_Grid_Number_Short",
						doesCheckBounds = true,
						customValidate = delegate(IntegerProperty prop, int val)
						{
							// The uniqueness check runs only while the tech core editor window is
							// current. In any other window the delegate falls through to return
							// true.
							if (WindowManager.currentManager.GetCurrentWindow() is UIScenarioEditor_TechCore_Window)
							{
								// The tech type comes from the open window's parameters, not from
								// this upgrade. The list is read from ScenarioCreator's current
								// scenario, not from the scenario field.
								DiseaseLab.TechType techType = (WindowManager.currentManager.GetCurrentWindow() as UIScenarioEditor_TechCore_Window).param.techType;
								List<Tech> techs = ScenarioCreator.instance.currentScenario.diseaseLab.GetTechs(techType);
								bool isTaken = false;
								// The loop compares then decrements, so it visits indexes Count-1
								// down to 0 and stops at the first match. For example, with
								// positions 3, 10 and 21 and val 10, it checks 21, then 10, sets
								// isTaken and stops. With val 4 it checks all three and finds
								// nothing. An empty list never enters the loop.
								int i = techs.Count;
								while (i-- > 0 && !isTaken)
								{
									if (techs[i].gridPosition.value == val)
									{
										isTaken = true;
									}
								}
								// Returning false means the value is rejected.
								if (isTaken)
								{
									return false;
								}
							}
							return true;
						}
					},
					new IconProperty
					{
						id = "base_graphic",
						width = 78,
						height = 78,
						isShow = false
					},
					new IconProperty
					{
						id = "graphic_overlay",
						width = 78,
						height = 78,
						isShow = false
					},
					new IconProperty
					{
						id = "tech_overlay",
						isShow = false
					},
					new HexTypeProperty
					{
						id = "tech_hex_type",
						defaultValue = "GENERAL",
						isShow = false
					},
					new TechIconProperty
					{
						id = "trait_icon",
						isExport = false,
						tech = this,
						textId = "UI_TechTree_Tech_Icon_Title",
						helpId = "Help_SCM_ChooseIcon_Tech"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Disease_Core_Statistics_Title",
				properties = new List<Property>
				{
					new FloatProperty
					{
						// Neither this group nor its properties carry show requirements.
						id = "change_to_infectiousness",
						textId = "UI_DiseaseTech_Infectiousness",
						helpId = "Help_Disease_Tech_Infectiousness"
					},
					new FloatProperty
					{
						id = "change_to_severity",
						textId = "UI_DiseaseTech_Severity",
						helpId = "Help_Disease_Tech_Severity"
					},
					new FloatProperty
					{
						id = "change_to_lethality",
						textId = "UI_DiseaseTech_Lethality",
						helpId = "Help_Disease_Tech_Lethality"
					},
					new FloatProperty
					{
						id = "change_to_mutation",
						textId = "UI_Disease_Tech_Mutation_Chance",
						helpId = "Help_Disease_Tech_Mutation_Chance"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Disease_Cross_Country_Transmission_Title",
				properties = new List<Property>
				{
					new FloatProperty
					{
						id = "change_to_land_transmission",
						textId = "UI_DiseaseTech_LandTransmission",
						helpId = "Help_Disease_Tech_Land_Transmission"
					},
					new FloatProperty
					{
						id = "change_to_sea_transmission",
						textId = "UI_DiseaseTech_SeaTransmission",
						helpId = "Help_Disease_Tech_Sea_Transmission"
					},
					new FloatProperty
					{
						id = "change_to_air_transmission",
						textId = "UI_DiseaseTech_AirTransmission",
						helpId = "Help_Disease_Tech_Air_Transmission"
					},
					new FloatProperty
					{
						id = "change_to_corpse_transmission",
						textId = "UI_DiseaseTech_CorpseTransmission",
						helpId = "Help_Disease_Tech_Corpse"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Disease_Environmental_Resistance_Title",
				properties = new List<Property>
				{
					new FloatProperty
					{
						id = "change_to_wealthy",
						textId = "UI_Disease_Wealthy",
						helpId = "Help_Disease_Tech_Wealthy"
					},
					new FloatProperty
					{
						id = "change_to_poverty",
						textId = "UI_Disease_Poverty",
						helpId = "Help_Disease_Tech_Poverty"
					},
					new FloatProperty
					{
						id = "change_to_urban",
						textId = "UI_Disease_Urban",
						helpId = "Help_Disease_Tech_Urban"
					},
					new FloatProperty
					{
						id = "change_to_rural",
						textId = "UI_Disease_Rural",
						helpId = "Help_Disease_Tech_Rural"
					},
					new FloatProperty
					{
						id = "change_to_hot",
						textId = "UI_Disease_Hot",
						helpId = "Help_Disease_Tech_Hot"
					},
					new FloatProperty
					{
						id = "change_to_cold",
						textId = "UI_Disease_Cold",
						helpId = "Help_Disease_Tech_Cold"
					},
					new FloatProperty
					{
						id = "change_to_humid",
						textId = "UI_Disease_Humid",
						helpId = "Help_Disease_Tech_Humid"
					},
					new FloatProperty
					{
						id = "change_to_arid",
						textId = "UI_Disease_Arid",
						helpId = "Help_Disease_Tech_Arid"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_cure_research",
				properties = new List<Property>
				{
					new FloatProperty
					{
						id = "change_to_cure_base_multiplier",
						textId = "UI_DiseaseTech_CureBaseMult",
						helpId = "Help_Disease_Tech_Change_Cure_Base_Multiplier"
					},
					new FloatProperty
					{
						id = "change_to_research_inefficiency_multiplier",
						textId = "UI_DiseaseTech_ResearchInefficiency",
						helpId = "Help_Disease_Tech_Research_Inefficiency_Multiplier"
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_special_stats",
				properties = new List<Property>
				{
					new FloatProperty
					{
						// This group mixes stats for several disease values, so each property is
						// gated by its own showRequirements instead of by a group-level
						// requirement. Properties with isShow cleared, such as
						// change_to_ape_speed, have no requirements at all.
						id = "change_to_spore_counter",
						textId = "UI_DiseaseTech_Spore_Counter",
						helpId = "Help_Disease_Tech_Spore_Counter"
					},
					new ToggleProperty
					{
						id = "change_to_nucleic_acid_flag",
						textId = "UI_DiseaseTech_Nucleic_Acid_Flag",
						helpId = "Help_Disease_Tech_Nucleic_Acid_Flag"
					},
					new IntegerProperty
					{
						id = "change_to_worm_plane_chance",
						minimum = 0,
						maximum = 5,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								// A Disease requirement carries a single value in val. The values
								// used in this file are 5, 6, 7, 8, 9 and 11.
								type = Requirement.Type.Disease,
								val = 7
							}
						},
						textId = "UI_DiseaseTech_Worm_Plane_Chance",
						helpId = "Help_Disease_Tech_Worm_Plane_Chance"
					},
					new ToggleProperty
					{
						id = "change_to_transcendence_flag",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 7
							}
						},
						textId = "UI_DiseaseTech_Transcendence_Flag",
						helpId = "Help_Disease_Tech_Transcendence_Flag"
					},
					new ToggleProperty
					{
						id = "change_to_zday",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Zday",
						helpId = "Help_Disease_Tech_Zday"
					},
					new ActiveAbilityListProperty
					{
						id = "unlock_aa",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								// A Diseases requirement carries a list in vals instead of val.
								// unlock_aa uses the same list, 9, 8 and 11, for both showing and
								// exporting.
								type = Requirement.Type.Diseases,
								vals = new List<int>
								{
									9,
									8,
									11
								}
							}
						},
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Diseases,
								vals = new List<int>
								{
									9,
									8,
									11
								}
							}
						},
						textId = "UI_Unlock_Aa",
						helpId = "Help_Disease_Tech_Unlock_Aa"
					},
					new FloatProperty
					{
						id = "change_to_zombie_conversion_mod",
						minimum = 0f,
						maximum = 0.2f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Zombie_Conversion_Mod",
						helpId = "Help_Disease_Tech_Zombie_Conversion_Mod"
					},
					new FloatProperty
					{
						id = "change_to_decay_perc_reduction",
						minimum = 0f,
						maximum = 0.25f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Decay_Perc_Reduction",
						helpId = "Help_Disease_Tech_Decay_Perc_Reduction"
					},
					new ToggleProperty
					{
						id = "change_to_tech_mummy",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Tech_Mummy",
						helpId = "Help_Disease_Tech_Tech_Mummy"
					},
					new IntegerProperty
					{
						id = "change_to_horde_size",
						minimum = 0,
						maximum = 10000000,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Horde_Size",
						helpId = "Help_Disease_Tech_Horde_Size"
					},
					new FloatProperty
					{
						id = "horde_speed_multiplier",
						minimum = 0f,
						maximum = 0.5f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Horde_Speed_Multiplier",
						helpId = "Help_Disease_Tech_Horde_Speed_Multiplier"
					},
					new ToggleProperty
					{
						id = "change_to_horde_water_speed",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								// This is the first of three properties with the id
								// change_to_horde_water_speed, and the only toggle among them. The
								// others, at 777 and 967, are floats. Each copy's
								// exportRequirements names a different disease value: 8 here, 9
								// and 11 later.
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Horde_Water_Speed",
						helpId = "Help_Disease_Tech_Horde_Water_Speed"
					},
					new FloatProperty
					{
						id = "change_to_z_combat_strength",
						minimum = 0f,
						maximum = 0.5f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Z_Combat_Strength",
						helpId = "Help_Disease_Tech_Z_Combat_Strength"
					},
					new FloatProperty
					{
						id = "change_to_local_z_combat_strength_mod",
						minimum = 0f,
						maximum = 0.5f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Local_Z_Combat_Strength_Mod",
						helpId = "Help_Disease_Tech_Local_Z_Combat_Strength_Mod"
					},
					new FloatProperty
					{
						id = "reanimate_size_multiplier",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 8
							}
						},
						textId = "UI_DiseaseTech_Reanimate_Size_Multiplier",
						helpId = "Help_Disease_Tech_Reanimate_Size_Multiplier"
					},
					new ToggleProperty
					{
						id = "change_to_replication_overload_flag",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 5
							}
						},
						textId = "UI_DiseaseTech_Replication_Overload_Flag",
						helpId = "Help_Disease_Tech_Replication_Overload_Flag"
					},
					new ToggleProperty
					{
						id = "change_to_interceptor_overload_flag",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 5
							}
						},
						textId = "UI_DiseaseTech_Interceptor_Overload_Flag",
						helpId = "Help_Disease_Tech_Interceptor_Overload_Flag"
					},
					new FloatProperty
					{
						id = "change_to_gene_compression_counter",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 6
							}
						},
						textId = "UI_DiseaseTech_Gene_Compression_Counter",
						helpId = "Help_Disease_Tech_Gene_Compression_Counter"
					},
					new ToggleProperty
					{
						id = "change_to_ape_intelligence_flag",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Intelligence_Flag",
						helpId = "Help_Disease_Tech_Ape_Intelligence_Flag"
					},
					new FloatProperty
					{
						id = "change_to_ape_intelligence",
						minimum = 0f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Intelligence",
						helpId = "Help_Disease_Tech_Ape_Intelligence"
					},
					new FloatProperty
					{
						id = "change_to_ape_speed",
						minimum = 0f,
						isShow = false
					},
					new FloatProperty
					{
						id = "change_to_ape_infectiousness",
						minimum = 0f,
						maximum = 10f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Infectiousness",
						helpId = "Help_Disease_Tech_Ape_Infectiousness"
					},
					new FloatProperty
					{
						id = "change_to_ape_x_species_infectiousness",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_X_Species_Infectiousness",
						helpId = "Help_Disease_Tech_Ape_X_Species_Infectiousness"
					},
					new FloatProperty
					{
						id = "change_to_ape_lethality",
						minimum = 0f,
						maximum = 10f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Lethality",
						helpId = "Help_Disease_Tech_Ape_Lethality"
					},
					new IntegerProperty
					{
						id = "change_to_ape_rescue_ability",
						isShow = false
					},
					new FloatProperty
					{
						id = "change_to_colony_infection_boost",
						minimum = 0f,
						maximum = 3f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Colony_Infection_Boost",
						helpId = "Help_Disease_Tech_Colony_Infection_Boost"
					},
					new FloatProperty
					{
						id = "change_to_ape_colony_bonus_points",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Colony_Bonus_Points",
						helpId = "Help_Disease_Tech_Ape_Colony_Bonus_Points"
					},
					new FloatProperty
					{
						id = "change_to_ape_strength",
						minimum = 0f,
						maximum = 3f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Strength",
						helpId = "Help_Disease_Tech_Ape_Strength"
					},
					new FloatProperty
					{
						id = "change_to_ape_survival",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Survival",
						helpId = "Help_Disease_Tech_Ape_Survival"
					},
					new IntegerProperty
					{
						id = "change_to_human_immunity",
						isShow = false
					}
				}
			}
		});
		// These groups are appended after all of the groups above. Ids that repeat earlier ones,
		// namely change_to_horde_water_speed, change_to_z_combat_strength and
		// horde_speed_multiplier, are therefore always later copies. They reach propertyCache only
		// through the replacement rule in InitProperty.
		subSections.AddRange(new List<LabSubSection>
		{
			new LabSubSection
			{
				// The group carries a Disease 9 requirement, and each of its properties except one
				// repeats that requirement. change_to_migration_country_distance_max uses a
				// one-item Diseases list instead. Replacing a cache entry needs both levels to
				// match.
				id = "UI_Disease_Simian_Ape_Movement_Title",
				properties = new List<Property>
				{
					new FloatProperty
					{
						id = "change_to_ape_horde_speed",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Ape_Horde_Speed",
						helpId = "Help_Disease_Tech_Ape_Horde_Speed"
					},
					new FloatProperty
					{
						id = "change_to_horde_water_speed",
						minimum = 0f,
						maximum = 1f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Horde_Water_Speed",
						helpId = "Help_Disease_Tech_Horde_Water_Speed"
					},
					new FloatProperty
					{
						id = "change_to_migration_country_distance_max",
						minimum = 0f,
						maximum = 2f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Diseases,
								vals = new List<int>
								{
									9
								}
							}
						},
						textId = "UI_DiseaseTech_Migration_Country_Distance_Max",
						helpId = "Help_Disease_Tech_Migration_Country_Distance_Max"
					},
					new FloatProperty
					{
						id = "change_to_migration_distance_land_mod",
						minimum = -0.5f,
						maximum = 0f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								// This property and the water version at 835 are limited to the
								// range -0.5 to 0.
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Migration_Distance_Land_Mod",
						helpId = "Help_Disease_Tech_Migration_Distance_Land_Mod"
					},
					new FloatProperty
					{
						id = "change_to_migration_distance_water_mod",
						minimum = -0.5f,
						maximum = 0f,
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Migration_Distance_Water_Mod",
						helpId = "Help_Disease_Tech_Migration_Distance_Water_Mod"
					},
					new ToggleProperty
					{
						id = "change_to_recompute_paths_flag",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 9
							}
						},
						textId = "UI_DiseaseTech_Recompute_Paths_Flag",
						helpId = "Help_Disease_Tech_Recompute_Paths_Flag"
					}
				},
				showRequirements = new List< Requirement>
				{
					new Requirement
					{
						// This is the group-level requirement that InitProperty checks through
						// labSubSection.showRequirements.
						type = Requirement.Type.Disease,
						val = 9
					}
				}
			},
			new LabSubSection
			{
				id = "UI_Disease_Vampire_Title",
				properties = new List<Property>
				{
					new ToggleProperty
					{
						// The vampire properties carry no showRequirements of their own. The
						// group-level Disease 11 requirement at 1008 gates them all.
						id = "change_to_vday",
						textId = "UI_DiseaseTech_changeToVday",
						helpId = "Help_Disease_Tech_changeToVday"
					},
					new ToggleProperty
					{
						id = "change_to_shadow_day",
						textId = "UI_DiseaseTech_changeToShadowDay",
						helpId = "Help_Disease_Tech_changeToShadowDay"
					},
					new ToggleProperty
					{
						id = "change_to_castle_return_speed",
						textId = "UI_DiseaseTech_changeToCastleReturnSpeed",
						helpId = "Help_Disease_Tech_changeToCastleReturnSpeed"
					},
					new ToggleProperty
					{
						id = "change_to_vampire_stealth_mod",
						textId = "UI_DiseaseTech_changeToVampireStealthMod",
						helpId = "Help_Disease_Tech_changeToVampireStealthMod"
					},
					new ToggleProperty
					{
						id = "change_to_shadow_plague_active",
						textId = "UI_DiseaseTech_changeToShadowPlagueActive",
						helpId = "Help_Disease_Tech_changeToShadowPlagueActive"
					},
					new FloatProperty
					{
						id = "change_to_vampire_infection_boost",
						textId = "UI_DiseaseTech_changeToVampireInfectionBoost",
						helpId = "Help_Disease_Tech_changeToVampireInfectionBoost"
					},
					new FloatProperty
					{
						id = "change_to_castle_dna_counter",
						textId = "UI_DiseaseTech_changeToCastleDnaCounter",
						helpId = "Help_Disease_Tech_changeToCastleDnaCounter"
					},
					new FloatProperty
					{
						id = "change_to_vamp_heal_sacrifice_mod",
						textId = "UI_DiseaseTech_changeToVampHealSacrificeMod",
						helpId = "Help_Disease_Tech_changeToVampHealSacrificeMod"
					},
					new FloatProperty
					{
						id = "change_to_castle_healing_mod",
						textId = "UI_DiseaseTech_changeToCastleHealingMod",
						helpId = "Help_Disease_Tech_changeToCastleHealingMod"
					},
					new FloatProperty
					{
						id = "change_to_castle_wealthy_research_mod",
						textId = "UI_DiseaseTech_changeToCastleWealthyResearchMod",
						helpId = "Help_Disease_Tech_changeToCastleWealthyResearchMod"
					},
					new FloatProperty
					{
						id = "change_to_castle_cold_climate_research_mod",
						textId = "UI_DiseaseTech_changeToCastleColdClimateResearchMod",
						helpId = "Help_Disease_Tech_changeToCastleColdClimateResearchMod"
					},
					new FloatProperty
					{
						id = "change_to_castle_heat_climate_research_mod",
						textId = "UI_DiseaseTech_changeToCastleHeatClimateResearchMod",
						helpId = "Help_Disease_Tech_changeToCastleHeatClimateResearchMod"
					},
					new FloatProperty
					{
						id = "change_to_z_combat_strength",
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								// Only these three copies, sharing ids with earlier properties,
								// carry exportRequirements, each set to Disease 11.
								type = Requirement.Type.Disease,
								val = 11
							}
						},
						textId = "UI_Vampire_DiseaseTech_Z_Combat_Strength",
						helpId = "Help_Vampire_Disease_Tech_Z_Combat_Strength"
					},
					new FloatProperty
					{
						id = "change_to_horde_water_speed",
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 11
							}
						},
						textId = "UI_Vampire_DiseaseTech_Horde_Water_Speed",
						helpId = "Help_Vampire_Disease_Tech_Horde_Water_Speed"
					},
					new FloatProperty
					{
						id = "horde_speed_multiplier",
						exportRequirements = new List< Requirement>
						{
							new Requirement
							{
								type = Requirement.Type.Disease,
								val = 11
							}
						},
						textId = "UI_Vampire_DiseaseTech_Horde_Speed_Multiplier",
						helpId = "Help_Vampire_Disease_Tech_Horde_Speed_Multiplier"
					},
					new FloatProperty
					{
						id = "change_to_vampire_bonus",
						isShow = false
					},
					new FloatProperty
					{
						id = "change_to_vampire_conversion_mod",
						isShow = false
					}
				},
				showRequirements = new List< Requirement>
				{
					new Requirement
					{
						type = Requirement.Type.Disease,
						val = 11
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_Advanced_Settings",
				properties = new List<Property>
				{
					new ToggleProperty
					{
						// Both toggles set defaultValue explicitly: preload defaults to false and
						// cant_devolve to true.
						id = "preload",
						displayType = ToggleProperty.DisplayType.YesNo,
						defaultValue = false,
						textId = "UI_Disease_Tech_Select_Preloaded",
						helpId = "Help_Disease_Tech_Select_Preloaded"
					},
					new ToggleProperty
					{
						id = "cant_devolve",
						toggleType = ToggleProperty.ToggleType.OppositeWord,
						displayType = ToggleProperty.DisplayType.YesNo,
						defaultValue = true,
						textId = "UI_Disease_Tech_Cant_Devolve",
						helpId = "Help_Disease_Tech_Cant_Devolve"
					},
					new FloatProperty
					{
						id = "devolve_cost_multipler",
						showRequirements = new List< Requirement>
						{
							new Requirement
							{
								// A Toggle requirement names another property by id instead of a
								// disease value. InitProperty passes the group's property list to
								// Requirement.DoesMatch alongside the requirements, and
								// "cant_devolve" is a member of this same group.
								id = "cant_devolve",
								type = Requirement.Type.Toggle
							}
						},
						textId = "UI_Disease_Tech_Devolve_Cost_Multiplier",
						helpId = "Help_Disease_Tech_Devolve_Cost_Multiplier"
					},
					new FloatProperty
					{
						id = "change_to_trojan_infectiousness",
						isShow = false,
						isExport = false
					},
					new FloatProperty
					{
						id = "change_to_trojan_lethality",
						isShow = false,
						isExport = false
					},
					new FloatProperty
					{
						id = "change_to_trojan_public_order",
						isShow = false,
						isExport = false
					},
					new FloatProperty
					{
						id = "change_to_trojan_dna",
						isShow = false,
						isExport = false
					},
					new FloatProperty
					{
						id = "change_to_trojan_infected",
						isShow = false,
						isExport = false
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_Dependency",
				properties = new List<Property>
				{
					new TechListProperty
					{
						// Hidden tech lists and label properties sit between the visible lists.
						// Because group order sets display order, intro1 and intro2 appear before
						// the lists that follow them.
						id = "event_requirement_and",
						isShow = false
					},
					new LabelProperty
					{
						id = "intro1",
						textId = "UI_DiseaseTech_Instructions_02"
					},
					new TechListProperty
					{
						id = "tech_requirement_and",
						textId = "UI_DiseaseTech_Requires",
						helpId = "Help_Disease_Tech_Tree_Dependency"
					},
					new LabelProperty
					{
						id = "intro2",
						textId = "UI_DiseaseTech_Instructions_03"
					},
					new TechListProperty
					{
						id = "tech_requirement_or",
						textId = "UI_DiseaseTech_And",
						helpId = "Help_Disease_Tech_Tree_Dependency"
					},
					new TechListProperty
					{
						id = "tech_requirement_not_and",
						isShow = false
					}
				}
			},
			new LabSubSection
			{
				id = "UI_TechTree_BodyScan",
				properties = new List<Property>
				{
					new IntegerProperty
					{
						// The shading values are integers with no minimum, maximum or bounds check
						// set here.
						id = "shading_head",
						textId = "UI_DiseaseTech_BodyScan_Head",
						helpId = "Help_DiseaseTech_BodyScan_Head"
					},
					new IntegerProperty
					{
						id = "shading_chest",
						textId = "UI_DiseaseTech_BodyScan_Chest",
						helpId = "Help_DiseaseTech_BodyScan_Chest"
					},
					new IntegerProperty
					{
						id = "shading_legs",
						textId = "UI_DiseaseTech_BodyScan_Legs",
						helpId = "Help_DiseaseTech_BodyScan_Legs"
					},
					new IntegerProperty
					{
						id = "shading_arms",
						textId = "UI_DiseaseTech_BodyScan_Arms",
						helpId = "Help_DiseaseTech_BodyScan_Arms"
					},
					new IntegerProperty
					{
						id = "shading_abs",
						textId = "UI_DiseaseTech_BodyScan_Abs",
						helpId = "Help_DiseaseTech_BodyScan_Abs"
					},
					new IntegerProperty
					{
						id = "shading_skin",
						textId = "UI_DiseaseTech_BodyScan_Skin",
						helpId = "Help_DiseaseTech_BodyScan_Skin"
					},
					new IntegerProperty
					{
						id = "shading_stomach",
						textId = "UI_DiseaseTech_BodyScan_Stomach",
						helpId = "Help_DiseaseTech_BodyScan_Stomach"
					},
					new IntegerProperty
					{
						id = "shading_lungs",
						textId = "UI_DiseaseTech_BodyScan_Lungs",
						helpId = "Help_DiseaseTech_BodyScan_Lungs"
					},
					new IntegerProperty
					{
						id = "shading_heart",
						textId = "UI_DiseaseTech_BodyScan_Heart",
						helpId = "Help_DiseaseTech_BodyScan_Heart"
					},
					new IntegerProperty
					{
						id = "shading_kidneys",
						textId = "UI_DiseaseTech_BodyScan_Kidneys",
						helpId = "Help_DiseaseTech_BodyScan_Kidneys"
					},
					new IntegerProperty
					{
						id = "shading_brains",
						textId = "UI_DiseaseTech_BodyScan_Brains",
						helpId = "Help_DiseaseTech_BodyScan_Brains"
					},
					new IntegerProperty
					{
						id = "shading_liver",
						textId = "UI_DiseaseTech_BodyScan_Liver",
						helpId = "Help_DiseaseTech_BodyScan_Liver"
					},
					new IntegerProperty
					{
						id = "shading_intestines",
						textId = "UI_DiseaseTech_BodyScan_Intestines",
						helpId = "Help_DiseaseTech_BodyScan_Intestines"
					},
					new IntegerProperty
					{
						id = "shading_tumours",
						textId = "UI_DiseaseTech_BodyScan_Tumours",
						helpId = "Help_DiseaseTech_BodyScan_Tumours"
					}
				}
			}
		});
		// Registration follows subSections order, then property order within each group. This
		// order decides which copy of a shared id is cached first and which later copies may
		// replace it.
		for (int i = 0; i < subSections.Count; i++)
		{
			LabSubSection labSubSection = subSections[i];
			for (int j = 0; j < labSubSection.properties.Count; j++)
			{
				InitProperty(labSubSection.properties[j], labSubSection);
			}
		}
		// This runs after the loop, so each lookup is answered from propertyCache. Every id read
		// here appears exactly once in the groups above. During the loop these fields are still
		// null, so a Property.Init that reaches back through tech = this cannot use them.
		id = FindProperty<TextProperty>("id");
		title = FindProperty<TextProperty>("name");
		gridType = FindProperty<TextProperty>("grid_type");
		description = FindProperty<TextProperty>("description");
		gridPosition = FindProperty<IntegerProperty>("grid_position");
		baseGraphic = FindProperty<IconProperty>("base_graphic");
		graphicOverlay = FindProperty<IconProperty>("graphic_overlay");
		techOverlay = FindProperty<IconProperty>("tech_overlay");
		hexType = FindProperty<HexTypeProperty>("tech_hex_type");
	}

	/// <summary>
	/// The constructor leaves the id property without a generated value, and Clone does not call
	/// this method. Each call writes a different value from Guid.NewGuid.
	/// </summary>
	public void Init()
	{
		id.SetValue(Guid.NewGuid().ToString());
	}

	/// <summary>
	/// Init runs before the scenario is assigned, so Property.Init cannot depend on the scenario.
	/// Duplicate ids are allowed: a later copy replaces the first only when it and its subsection
	/// are shown for the scenario's disease type.
	/// </summary>
	protected void InitProperty(Property prop, LabSubSection labSubSection)
	{
		prop.Init();
		prop.scenario = scenario;
		// The first copy of an id is always cached. Later copies need a non-null scenario and both
		// requirement checks to pass. If several later copies pass, the last one processed holds
		// the entry.
		if (!propertyCache.ContainsKey(prop.id) || (scenario != null && Requirement.DoesMatch(scenario, labSubSection.properties, labSubSection.showRequirements) && Requirement.DoesMatch(scenario, labSubSection.properties, prop.showRequirements)))
		{
			propertyCache[prop.id] = prop;
		}
	}

	/// <summary>
	/// Returns the cached property for id, or scans the groups and caches the first match. Every id
	/// the constructor builds is already cached, so the scan can only find properties added to
	/// subSections afterwards.
	/// </summary>
	public Property FindPropertyById(string id)
	{
		Property value;
		// A cached id returns the copy chosen by InitProperty, which may not be the first copy in
		// subsection order.
		if (propertyCache.TryGetValue(id, out value))
		{
			return value;
		}
		for (int i = 0; i < subSections.Count; i++)
		{
			LabSubSection labSubSection = subSections[i];
			for (int j = 0; j < labSubSection.properties.Count; j++)
			{
				Property property = labSubSection.properties[j];
				if (property.id == id)
				{
					// Add cannot collide here, because TryGetValue just reported no entry for this
					// id.
					propertyCache.Add(id, property);
					return property;
				}
			}
		}
		// Misses are not cached, so each repeated lookup for an unknown id rescans every group.
		return null;
	}

	/// <summary>
	/// Mirrors FindPropertyById and shares the same cache. The direct cast throws if the stored
	/// property is not a T, and a missing id returns null.
	/// </summary>
	public T FindProperty<T>(string id) where T : Property
	{
		Property value;
		if (propertyCache.TryGetValue(id, out value))
		{
			return (T)value;
		}
		for (int i = 0; i < subSections.Count; i++)
		{
			LabSubSection labSubSection = subSections[i];
			for (int j = 0; j < labSubSection.properties.Count; j++)
			{
				Property property = labSubSection.properties[j];
				if (property.id == id)
				{
					// The entry is added before the cast, so a failed cast still leaves this id in
					// the cache.
					propertyCache.Add(id, property);
					return (T)property;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Builds a fresh upgrade with the same scenario (the open one for a master upgrade, which has
	/// none), then copies each property through its export and import form. Properties sharing an
	/// id all read the source property held in propertyCache for that id, the one shown for the
	/// scenario's disease type.
	/// </summary>
	public Tech Clone()
	{
		// The new upgrade's cache is built for its own scenario. When this upgrade has no
		// scenario, the new one may therefore cache different copies of shared ids than this one
		// does.
		Tech tech = new Tech(scenario ?? ScenarioCreator.instance.currentScenario);
		// The loop walks the new upgrade's properties, including every copy of a shared id. All
		// copies of an id receive the one value exported by this upgrade's cached copy, so a
		// toggle copy and a float copy with the same id both import it.
		for (int i = 0; i < tech.subSections.Count; i++)
		{
			LabSubSection labSubSection = tech.subSections[i];
			for (int j = 0; j < labSubSection.properties.Count; j++)
			{
				Property property = labSubSection.properties[j];
				// Both upgrades are built by the same constructor, and cache entries are never
				// removed in this class. Every id met in the new upgrade therefore has an entry
				// here, and the lookup does not return null.
				Property sourceProperty = FindPropertyById(property.id);
				// GetExportValue is called with true for every property, including those with
				// isExport cleared.
				property.ImportValue(sourceProperty.GetExportValue(true));
			}
		}
		// The returned upgrade's shortcut fields point into its own fresh properties, so editing
		// it leaves this upgrade unchanged.
		return tech;
	}
}
