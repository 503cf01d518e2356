using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Versus multiplayer world: two diseases compete over the same countries.
/// </summary>
public class MPWorld : World
{
	public override Disease CreateDisease()
	{
		Debug.Log("CREATING MP DISEASE");
		return new MPDisease();
	}

	public override Country CreateCountry()
	{
		return new MPCountry();
	}

	public override void DoGameUpdate(int turn)
	{
		this.DiseaseTurn = turn;
		for (int i = 0; i < this.diseases.Count; i++)
		{
			// Starting at DiseaseTurn modulo the count alternates which disease updates first.
			Disease disease = this.diseases[(i + this.DiseaseTurn) % this.diseases.Count];
			disease.turnNumber = this.DiseaseTurn;
			disease.recentEventCounter++;
			disease.GameUpdate();
		}
		for (int j = 0; j < this.countries.Count; j++)
		{
			Country country = this.countries[j];
			country.GameUpdate();
			this.CheckGovernmentActions(country);
		}
	}

	public override void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
	{
		Debug.LogError("Ability " + abilityType + " not supported in MP");
	}

	public override void StartSimulation()
	{
		for (int i = 0; i < this.diseases.Count; i++)
		{
			this.diseases[i].FindSuperCureCountry();
		}
		MPDiseaseData[] diseaseData = new MPDiseaseData[this.diseases.Count];
		for (int j = 0; j < this.diseases.Count; j++)
		{
			diseaseData[j] = ((MPDisease)this.diseases[j]).mData;
		}
		MPDiseaseExternal.SetDiseases(diseaseData);
	}

	/// <summary>
	/// Records the nexus as changed this turn, for the interface to show.
	/// </summary>
	public void UpdateNexus(Disease disease, Country country)
	{
		if (this.nexusCountries.Contains(country))
		{
			this.updatedNexuses[disease] = (country as MPCountry);
		}
	}

	[NonSerialized]
	public Dictionary<Disease, MPCountry> updatedNexuses = new Dictionary<Disease, MPCountry>();

	[NonSerialized]
	public List<History> allHistory = new List<History>();
}
