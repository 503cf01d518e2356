/*
 * Serializable record for one evolvable trait. It holds an id, its grid type and position,
 * graphics, requirement and exclusion strings with matching id lists, cost, and a large set of
 * float modifiers grouped by disease mode, plus body-shading weights. GetNumber and GetOverlay
 * split the graphic overlay between a numbered "tech_" badge and a plain overlay. Clone copies
 * every public field by reflection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Technology{
	/// <summary>
	/// This is the tech grid the trait sits in; "all" is the last value.
	/// </summary>
	public enum ETechType
	{
		transmission = 0,
		ability,
		symptom,
		all,
	}

	/// <summary>
	/// This is the hex artwork style, defaulting to GENERAL through techHexType.
	/// </summary>
	public enum EHexType
	{
		GENERAL = 0,
		NEURAX,
		NECROA,
		YELLOW,
		GREEN,
        VAMP_WHITE,
        VAMP,
	}

	public string id;
	public string name;
	public ETechType gridType;
	public int gridPosition;
	public string baseGraphic;
	public string graphicOverlay;
	public string techOverlay;
	public string description;

	public Texture2D customGraphic;
	public Texture2D customOverlay;

	public string techRequirementOr;
	public List<string> requiredTechOR;
	public string techRequirementAnd;
	public List<string> requiredTechAND;

	public string notRequirementOr;
	public List<string> notTechOR;
	public string notRequirementAnd;
	public List<string> notTechAND;

	public int startPoint;
	/// <summary>
	/// The property is true only when preload is exactly 1; setting it writes 1 or 0, so a preload
	/// of 2 reads as false.
	/// </summary>
	public bool isPreEvolved
    {
        get
        {
            return preload == 1;
        }

        set
        {
            preload = value ? 1 : 0;
        }
    }
    public int cost;

    // Disease Stuff
    public float changeToInfectiousness;
	public float changeToSeverity;
	public float changeToLethality;
	public float changeToLandTransmission;
	public float changeToSeaTransmission;
	public float changeToAirTransmission;
	public float changeToWealthy;
	public float changeToPoverty;
	public float changeToUrban;
	public float changeToRural;
	public float changeToHot;
	public float changeToCold;
	public float changeToHumid;
	public float changeToArid;
	public float changeToCorpseTransmission;
	public float changeToCureBaseMultiplier;
	public float changeToResearchInefficiencyMultiplier;
	public float changeToMutation;
	public float changeToNonControlInfectAttack;
	public float changeToNonControlLethalAttack;
	public float changeToControlInfectDefence;
	public float changeToControlLethalDefence;
	public float changeToCorpseIncomeMultiplier;
	public float changeToOtherInfectiousness;
	public float changeToOtherSeverity;
	public float changeToOtherLethality;
	public float changeToOtherCureBaseMultiplier;
	public float changeToOtherResearchInefficiencyMultiplier;
	public float changeToDominationFlag;
	public float changeToAllowSpontaneousInfectionFlag;
	public float changeToGeneticMimic;
	public float changeToNexusSmashedFlag;
	public string unlockGem;
    public bool cantDevolve;

    /// <summary>
    /// This is the backing value for isPreEvolved, and it is the one copied by Clone and
    /// serialization, since the property is not a field.
    /// </summary>
    public int preload;
    public float devolveCostMultipler;

    public float shadingHead;
	public float shadingChest;
	public float shadingLegs;
	public float shadingArms;
	public float shadingAbs;
	public float shadingSkin;
	public float shadingStomach;
	public float shadingLungs;
	public float shadingHeart;
	public float shadingKidneys;
	public float shadingBrains;
    public float shadingLiver;
    public float shadingIntestines;
    public float shadingTumours;

    public EHexType techHexType = EHexType.GENERAL;

    // Simian
    public float changeToApeXSpeciesInfectiousness;
	public float changeToApeInfectiousness;
	public float changeToApeLethality;
    
	public float changeToApeRescueAbility;
    public float changeToApeStrength;
    public float changeToApeIntelligence;
    public float changeToApeSpeed;
    public float changeToApeSurvival;

    // Necroa

    public float changeToHumanImmunity;
    public float changeToSporeCounter;
	public float changeToNucleicAcidFlag;
	public float changeToReplicationOverloadFlag;
	public float changeToInterceptorOverloadFlag;
	public float changeToGeneCompressionCounter;
	public float changeToWormPlaneChance;
	public float changeToTranscendenceFlag;

    public float changeToZCombatStrength;
    public float changeToZombieConversionMod;
    public float changeToLocalZCombatStrengthMod;

    public float reanimateSizeMultiplier;
    public float changeToZday;
    public float changeToHordeSize;

    public float changeToDecayPercReduction;
    public float changeToTechMummy;
	public float hordeSpeedMultiplier;
    public float changeToMigrationCountryDistanceMax;
    public float changeToMigrationDistanceLandMod;
    public float changeToApeHordeSpeed;
    public float changeToMigrationDistanceWaterMod;
    public float changeToColonyInfectionBoost;
    public float changeToApeColonyBonusPoints;
    public float changeToApeIntelligenceFlag;
    public float changeToRecomputePathsFlag;
    public string unlockAa;
    public float changeToHordeWaterSpeed;

    // Neurax
    public float changeToTrojanInfectiousness;
    public float changeToTrojanLethality;
    public float changeToTrojanPublicOrder;
    public float changeToTrojanDna;
    public float changeToTrojanInfected;

    // Vamp
    public float changeToVday;
    public float changeToShadowDay;
    public float changeToVampireBonus;
    public float changeToVampHealSacrificeMod;
    public float changeToVampireInfectionBoost;
    public float changeToCastleHealingMod;
    public float changeToCastleColdClimateResearchMod;
    public float changeToVampireStealthMod;
    public float changeToVampireConversionMod;
    public float changeToShadowPlagueActive;
    public float changeToCastleWealthyResearchMod;
    public float changeToCastleDnaCounter;
    public float changeToCastleReturnSpeed;
    public float changeToCastleHeatClimateResearchMod;
    public string techRequirementNotAnd;

    public string eventRequirementAnd;

	/// <summary>
	/// Lookup order: techOverlay, then a graphicOverlay containing "tech_", then an id ending "_1"
	/// to "_5" mapped to "tech_N"; otherwise null. Example: id "cough_3" with no overlays gives
	/// "tech_3".
	/// </summary>
	public string GetNumber()
	{
		if( !String.IsNullOrEmpty( techOverlay ) )
		{
			return techOverlay;
		}
		else if( !String.IsNullOrEmpty( graphicOverlay ) && graphicOverlay.Contains( "tech_" ) )
		{
			return graphicOverlay;
		}
        else
        {
            for (int i = 1; i <= 5; ++i)
            {
                string ind = i.ToString();
                if (id.EndsWith("_" + ind))
                {
                    return "tech_" + ind;
                }
            }
        }
	
		return null;
	}

	/// <summary>
	/// This is the complement of GetNumber's second case: graphicOverlay is returned only when it
	/// is set and is not a "tech_" badge.
	/// </summary>
	public string GetOverlay()
	{
		if( String.IsNullOrEmpty( graphicOverlay ) || graphicOverlay.Contains( "tech_" ) )
		{
			return null;
		}

		return graphicOverlay;
	}

    /// <summary>
    /// GetFields lists only public fields, and SetValue copies references, so lists such as
    /// requiredTechOR and textures are shared between the original and the clone.
    /// </summary>
    public Technology Clone()
    {
        Technology clone = new Technology();
        System.Reflection.FieldInfo[] m_Fields = typeof(Technology).GetFields();

        for(int i = 0; i < m_Fields.Length; ++i)
        {
            m_Fields[i].SetValue(clone, m_Fields[i].GetValue(this));
        }

        return clone;
    }
}
