/*
 * Runs a World for the co-op mode, in which the code indexes diseases[0] and diseases[1] directly,
 * so at least two diseases must exist. The factory overrides make the base world build coop
 * diseases and countries. StartSimulation flattens their data into arrays for CoopDiseaseExternal,
 * and Clear releases that external state. Each DoGameUpdate first checks the end conditions, then
 * updates the diseases in a rotating order while choosing a lab-priority disease, then updates the
 * countries and their labs, and finally may spawn a co-op lab. Gem effects and nexus countries are
 * tracked in the lists and dictionaries at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CoopWorld : World
{
	public override Disease CreateDisease()
	{
		Debug.Log("CREATING COOP DISEASE");
		return new CoopDisease();
	}

	public override Country CreateCountry()
	{
		return new CoopCountry();
	}

	public override void Clear()
	{
		base.Clear();
		CoopDiseaseExternal.Cleanup();
	}

	public override void DoGameUpdate(int turn)
	{
		this.DiseaseTurn = turn;
		// Once an end state is recorded, the turn stops here and no disease or country is updated.
		if (this.CoopCheckWinner())
		{
			return;
		}
		int noticedCount = 0;
		// The lab-priority disease is recomputed from scratch every turn.
		this.labPriorityDisease = null;
		for (int i = 0; i < this.diseases.Count; i++)
		{
			// The starting index rotates with the turn. With two diseases, turn 5 updates
			// diseases[1] and then diseases[0], while turn 6 updates diseases[0] first. The order
			// also affects which disease the priority comparison below sees first.
			CoopDisease coopDisease = this.diseases[(i + this.DiseaseTurn) % this.diseases.Count] as CoopDisease;
			CoopDisease partnerDisease = ((coopDisease == this.diseases[0]) ? this.diseases[1] : this.diseases[0]) as CoopDisease;
			coopDisease.turnNumber = this.DiseaseTurn;
			coopDisease.recentEventCounter++;
			if (coopDisease.diseaseNoticed)
			{
				noticedCount++;
			}
			// A disease with strictly higher globalPriority becomes the candidate only if it is
			// noticed and not defeated. An ineligible disease leaves the current choice unchanged,
			// which may still be null.
			if (this.labPriorityDisease == null || coopDisease.globalPriority > this.labPriorityDisease.globalPriority)
			{
				if (!coopDisease.isDefeated && coopDisease.diseaseNoticed)
				{
					this.labPriorityDisease = coopDisease;
				}
			}
			else if (this.labPriorityDisease != null && coopDisease != this.labPriorityDisease && coopDisease.globalPriority == this.labPriorityDisease.globalPriority)
			{
				// On a priority tie with a different disease, equal lethality plus severity is
				// settled at random with IntRand(0, 1). Otherwise the disease with the largest sum
				// across the whole list wins. For example, 0.4 + 0.3 = 0.7 beats 0.5 + 0.1 = 0.6.
				if (coopDisease.globalLethality + coopDisease.globalSeverity == this.labPriorityDisease.globalLethality + this.labPriorityDisease.globalSeverity)
				{
					this.labPriorityDisease = (CoopDisease)this.diseases[ModelUtils.IntRand(0, 1)];
				}
				else
				{
					this.labPriorityDisease = (CoopDisease)this.diseases.OrderByDescending((Disease dis) => dis.globalLethality + dis.globalSeverity).First<Disease>();
				}
				// The tie-break ignores eligibility, so its pick may be defeated or unnoticed. In
				// that case the other disease takes over if it is eligible, and otherwise no
				// lab-priority disease is set.
				CoopDisease otherDisease = ((this.labPriorityDisease == this.diseases[0]) ? (CoopDisease)this.diseases[1] : (CoopDisease)this.diseases[0]);
				if (this.labPriorityDisease.isDefeated || !this.labPriorityDisease.diseaseNoticed)
				{
					if (!otherDisease.isDefeated && otherDisease.diseaseNoticed)
					{
						this.labPriorityDisease = otherDisease;
					}
					else
					{
						this.labPriorityDisease = null;
					}
				}
			}
			// Priority is compared using this disease's values from before its own GameUpdate this
			// turn.
			coopDisease.GameUpdate();
		}
		// The counter rises by one per turn if any disease is noticed, however many are.
		if (noticedCount > 0)
		{
			this.coopLabCounter++;
		}
		for (int j = 0; j < this.countries.Count; j++)
		{
			Country country = this.countries[j];
			country.GameUpdate();
			this.CheckGovernmentActions(country);
			this.CheckCountryCoopLab(country as CoopCountry);
		}
		// The margin is drawn again every turn, so the threshold moves. On difficulty 0 the margin
		// is IntRand(0, 30), otherwise IntRand(0, 20). With the default minCountForLab of 45 and a
		// margin of 12, a lab needs coopLabCounter above 57.
		int labSpawnMargin = (CGameManager.game.Difficulty == 0) ? ModelUtils.IntRand(0, 30) : ModelUtils.IntRand(0, 20);
		if (this.labPriorityDisease != null && this.coopLabCounter > this.minCountForLab + labSpawnMargin)
		{
			this.SpawnCoopLab(this.labPriorityDisease);
			// The counter is reset even when SpawnCoopLab finds no candidate or returns early for
			// a defeated disease.
			this.coopLabCounter = 0;
		}
		this.CoopAfterGameUpdate();
	}

	public void CoopAfterGameUpdate()
	{
	}

	/// <summary>
	/// Picks one country to receive the lab by weighted random draw. An eligible country has no
	/// lab, deadPercent below 0.95 and publicOrder above 0.1. It is entered once, plus once more if
	/// wealthy, plus once more if publicOrder is above 0.8. A wealthy country with order 0.9
	/// therefore has three entries against one for a plain country. If no country qualifies,
	/// nothing happens.
	/// </summary>
	private void SpawnCoopLab(CoopDisease d)
	{
		if (d.isDefeated)
		{
			return;
		}
		Debug.Log("SpawnCoopLab - d:" + d.name);
		List<CoopCountry> candidates = new List<CoopCountry>();
		for (int i = 0; i < this.countries.Count; i++)
		{
			CoopCountry coopCountry = this.countries[i] as CoopCountry;
			if (coopCountry.coopLabStatus == ECoopLabState.NONE && coopCountry.deadPercent < 0.95f && coopCountry.publicOrder > 0.1f)
			{
				candidates.Add(coopCountry);
				if (coopCountry.wealthy)
				{
					candidates.Add(coopCountry);
				}
				if (coopCountry.publicOrder > 0.8f)
				{
					candidates.Add(coopCountry);
				}
			}
		}
		if (candidates.Count > 0)
		{
			int index = ModelUtils.IntRand(0, candidates.Count - 1);
			candidates[index].SpawnCoopLab(d);
		}
	}

	/// <summary>
	/// Only active labs are checked. The lab is removed with true when more than 99.9% of the
	/// country is dead or public order has reached zero. Otherwise, once the lab's disease is
	/// defeated, the lab is removed with false and a cure icon is spawned for the other disease.
	/// </summary>
	private void CheckCountryCoopLab(CoopCountry c)
	{
		if (c.coopLabStatus == ECoopLabState.COOP_LAB_ACTIVE)
		{
			if (c.deadPercent > 0.999 || c.publicOrder <= 0f)
			{
				c.RemoveCoopLab(true);
				return;
			}
			CoopDisease coopDisease = (CoopDisease)this.GetDisease(c.coopLabDiseaseId);
			if (coopDisease.isDefeated)
			{
				c.RemoveCoopLab(false);
				c.SpawnCureIcon((coopDisease == this.diseases[0]) ? this.diseases[1] : this.diseases[0]);
			}
		}
	}

	/// <summary>
	/// Returns true when the game has just ended, which makes DoGameUpdate skip the rest of the
	/// turn. Nothing is checked on turns up to 10. If the world has neither infected nor healthy
	/// people left, the result is Dead but counted as won, with the local player's disease as
	/// winner. Otherwise each disease is tested in the same rotating order as the update.
	/// </summary>
	public bool CoopCheckWinner()
	{
		if (this.DiseaseTurn > 10)
		{
			bool gameOver = false;
			bool gameWon = false;
			int deadOutCount = 0;
			int curedCount = 0;
			if (World.instance.GetTotalInfected() < 1L && World.instance.GetTotalHealthy() < 1L)
			{
				this.gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				gameWon = true;
				this.gameOverDescription = "!!GAME OVER STATE[F] - NO INFECTED LEFT!!";
				this.winner = CGameManager.game.GetMyDisease();
				Debug.Log(this.gameOverDescription);
			}
			else
			{
				for (int i = 0; i < this.diseases.Count; i++)
				{
					CoopDisease coopDisease = this.diseases[(i + this.DiseaseTurn) % this.diseases.Count] as CoopDisease;
					CoopDisease partnerDisease = ((coopDisease == this.diseases[0]) ? this.diseases[1] : this.diseases[0]) as CoopDisease;
					// When daysToGameWin is below 10 before this turn's decrement,
					// recentEventCounter is cleared. The decrement itself happens every checked
					// turn.
					if (coopDisease.daysToGameWin < 10)
					{
						coopDisease.recentEventCounter = 0;
					}
					coopDisease.daysToGameWin--;
					// A disease counts as cured only when its cure flag is set, it has no infected
					// and some healthy people remain. Having no infected without meeting those
					// conditions counts as dead out. The partner disease is told of either
					// outcome.
					if (coopDisease.cureFlag && coopDisease.totalInfected < 1L && coopDisease.totalHealthy >= 1L)
					{
						coopDisease.BeDefeated(Disease.EDefeatType.CURED);
						partnerDisease.SetPartnerDefeated(Disease.EDefeatType.CURED);
						curedCount++;
					}
					else if (coopDisease.totalInfected < 1L)
					{
						coopDisease.BeDefeated(Disease.EDefeatType.DEAD);
						partnerDisease.SetPartnerDefeated(Disease.EDefeatType.DEAD);
						deadOutCount++;
					}
				}
			}
			// These outcomes apply only when the whole-world wipe did not occur. All cured gives
			// Cured, all dead out gives Dead, and any mix gives Dead as well. With two diseases,
			// one cured plus one dead out makes 1 + 1 = 2, which ends in state E.
			if (!gameWon && curedCount == this.diseases.Count)
			{
				this.gameEndResult = IGame.EndGameResult.Cured;
				gameOver = true;
				this.gameOverDescription = "!!GAME OVER STATE[D] - NO INFECTED LEFT!!";
				Debug.Log(this.gameOverDescription);
			}
			else if (!gameWon && deadOutCount == this.diseases.Count)
			{
				this.gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				this.gameOverDescription = "!!GAME OVER STATE[C] - NO INFECTED LEFT!!";
				Debug.Log(this.gameOverDescription);
			}
			else if (!gameWon && deadOutCount + curedCount == this.diseases.Count)
			{
				this.gameEndResult = IGame.EndGameResult.Dead;
				gameOver = true;
				this.gameOverDescription = "!!GAME OVER STATE[E] - NO INFECTED LEFT!!";
				Debug.Log(this.gameOverDescription);
			}
			if (gameOver)
			{
				this.gameWon = gameWon;
				this.gameEnded = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Active abilities are not applied through this entry point in coop; the call only logs an
	/// error.
	/// </summary>
	public override void UseActiveAbility(EAbilityType abilityType, Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int presetInt = -1)
	{
		Debug.LogError("Ability " + abilityType + " not supported in Coop");
	}

	/// <summary>
	/// Super-cure countries are found for every disease before any data is copied out. The three
	/// arrays are then passed to the external side in the order diseases, countries, local
	/// diseases.
	/// </summary>
	public override void StartSimulation()
	{
		for (int i = 0; i < this.diseases.Count; i++)
		{
			this.diseases[i].FindSuperCureCountry();
		}
		Debug.Log("INITIALISE DISEASES COOP!");
		CoopDiseaseData[] diseaseData = new CoopDiseaseData[this.diseases.Count];
		CoopCountryData[] countryData = new CoopCountryData[this.countries.Count];
		// Local data is laid out by disease and then by country, at index j * countryCount + k.
		// With 180 countries, disease 1 and country 3 land at index 183.
		CoopLocalDiseaseData[] localDiseaseData = new CoopLocalDiseaseData[this.diseases.Count * this.countries.Count];
		for (int j = 0; j < this.diseases.Count; j++)
		{
			CoopDisease coopDisease = (CoopDisease)this.diseases[j];
			Debug.Log("---d: " + coopDisease.diseaseType);
			diseaseData[j] = coopDisease.mData;
			for (int k = 0; k < this.countries.Count; k++)
			{
				CoopCountry coopCountry = (CoopCountry)this.countries[k];
				// Country data is filled only on the first disease pass, so each country is stored
				// once.
				if (j == 0)
				{
					countryData[k] = coopCountry.mData;
				}
				CoopLocalDisease coopLocalDisease = (CoopLocalDisease)coopDisease.GetLocalDisease(coopCountry);
				localDiseaseData[j * this.countries.Count + k] = coopLocalDisease.mData;
			}
		}
		Debug.Log("SETTING DISEASES: " + diseaseData.Length);
		CoopDiseaseExternal.SetDiseases(diseaseData);
		Debug.Log("SETTING COUNTRIES: " + countryData.Length);
		CoopDiseaseExternal.SetCountries(countryData);
		Debug.Log("SETTING LOCAL DISEASES: " + localDiseaseData.Length);
		CoopDiseaseExternal.SetLocalDiseases(localDiseaseData);
	}

	public void CreateGemEffect(GemAbility ability, Disease d, Country c, Vector3? pos = null)
	{
		// A new gem goes into both lists. RemoveGemEffect also adds to updatedGems, so that list
		// holds both creations and removals, while activeGems holds only gems that are still live.
		GemEffect gemEffect = new GemEffect(d, c, ability);
		gemEffect.position = pos;
		this.updatedGems.Add(gemEffect);
		this.activeGems.Add(gemEffect);
	}

	public void MoveGemEffect(GemEffect gem, Country to)
	{
		gem.SetCountry(to, 1);
	}

	public void RemoveGemEffect(GemEffect gem)
	{
		this.updatedGems.Add(gem);
		this.activeGems.Remove(gem);
	}

	public void CreateUnscheduledFlight(Disease disease, IList<Vector3> positions, IList<Country> targetCountries, int infected)
	{
		(disease as CoopDisease).RecordActiveAbilityUse(EAbilityType.unscheduled_flight);
		Vehicle vehicle = Vehicle.Create();
		vehicle.delay = 0f;
		vehicle.type = Vehicle.EVehicleType.Airplane;
		vehicle.subType = Vehicle.EVehicleSubType.Unscheduled;
		// The flight is routed from targetCountries[0] to targetCountries[1] using positions[0]
		// and positions[1], so both lists need at least two entries.
		vehicle.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);
		if (CGameManager.IsCoopMPGame)
		{
			Country country = targetCountries[0];
			LocalDisease localDisease = country.GetLocalDisease(disease);
			LocalDisease otherLocalDisease = null;
			// Takes the local disease of the last disease in the list that differs from the
			// caller's. If there is no other disease, it stays null and the next line fails.
			for (int i = 0; i < World.instance.diseases.Count; i++)
			{
				Disease otherDisease = World.instance.diseases[i];
				if (otherDisease != disease)
				{
					otherLocalDisease = country.GetLocalDisease(otherDisease);
				}
			}
			// The acting disease is whichever has more infected in the origin country, and a tie
			// goes to the caller's disease.
			vehicle.actingDisease = ((localDisease.allInfected >= otherLocalDisease.allInfected) ? localDisease.disease : otherLocalDisease.disease);
			// The constant is float 0.1 widened to double. When each disease infects more than 10%
			// of the origin country, the passengers are split by infected share. For example, 300
			// against 100 infected with 8 passengers gives 6 and 2. Each part is rounded
			// separately, so the two can fail to add up to the passenger count.
			if ((double)localDisease.allInfected / (double)country.currentPopulation > 0.10000000149011612 && (double)otherLocalDisease.allInfected / (double)country.currentPopulation > 0.10000000149011612)
			{
				double diseaseShare = (double)localDisease.allInfected / (double)(localDisease.allInfected + otherLocalDisease.allInfected);
				double otherShare = (double)otherLocalDisease.allInfected / (double)(localDisease.allInfected + otherLocalDisease.allInfected);
				int diseaseInfected = Mathf.RoundToInt((float)diseaseShare * (float)infected);
				int otherInfected = Mathf.RoundToInt((float)otherShare * (float)infected);
				Debug.Log("Unscheduled: " + diseaseInfected.ToString() + "  for: " + localDisease.disease.id);
				vehicle.AddInfected(localDisease.disease, diseaseInfected);
				Debug.Log("Unscheduled: " + otherInfected.ToString() + "  for: " + otherLocalDisease.disease.id);
				vehicle.AddInfected(otherLocalDisease.disease, otherInfected);
			}
			else if (localDisease.allInfected >= otherLocalDisease.allInfected)
			{
				Debug.Log("Unscheduled: " + infected.ToString() + "  for: " + localDisease.disease.id);
				vehicle.AddInfected(localDisease.disease, infected);
			}
			else
			{
				Debug.Log("Unscheduled: " + infected.ToString() + "  for: " + otherLocalDisease.disease.id);
				vehicle.AddInfected(otherLocalDisease.disease, infected);
			}
		}
		else
		{
			vehicle.actingDisease = disease;
			Debug.Log("Unscheduled: " + infected.ToString() + "  for: " + disease.id);
			vehicle.AddInfected(disease, infected);
			// Outside multiplayer, all passengers carry the caller's disease. For every other
			// disease, only the excess of passengers over that disease's uninfected in the origin
			// is added. For example, 50 passengers against 20 uninfected adds 30.
			for (int j = 0; j < World.instance.diseases.Count; j++)
			{
				Disease otherDisease = World.instance.diseases[j];
				if (otherDisease != disease)
				{
					LocalDisease otherLocalDisease = targetCountries[0].GetLocalDisease(otherDisease);
					long uninfected = otherLocalDisease.uninfected;
					if (uninfected < (long)infected)
					{
						long extraInfected = (long)infected - uninfected;
						Debug.Log("Unscheduled: " + extraInfected.ToString() + "  for: " + otherDisease.id);
						vehicle.AddInfected(otherDisease, (int)extraInfected);
					}
				}
			}
		}
		this.AddVehicle(vehicle);
	}

	public void CreateNukeLaunch(Disease disease, IList<Vector3> positions, IList<Country> targetCountries)
	{
		// A nuke is routed the same way as a flight, from index 0 to index 1, but carries no
		// infected.
		Vehicle vehicle = Vehicle.Create();
		vehicle.delay = 0f;
		vehicle.type = Vehicle.EVehicleType.Missile;
		vehicle.subType = Vehicle.EVehicleSubType.Nuke;
		vehicle.actingDisease = disease;
		vehicle.SetRoute(targetCountries[0], targetCountries[1], positions[0], positions[1]);
		vehicle.actingDisease = disease;
		this.AddVehicle(vehicle);
	}

	public override void SetNexus(Disease forDisease, Country forCountry)
	{
		forDisease.SetNexus(forCountry);
		// The country must be added to nexusCountries before UpdateNexus runs, because UpdateNexus
		// ignores countries not in that collection.
		this.nexusCountries.Add(forCountry);
		this.UpdateNexus(forDisease, forCountry);
		LocalDisease localDisease = forDisease.GetLocalDisease(forCountry);
		// A nexus with no infected yet is seeded by moving 100 people from healthy to infected,
		// and the move is logged to the replay.
		if (localDisease.allInfected < 1L)
		{
			CGameManager.game.ReplayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, 0, 0, forDisease, "INITIAL TRANSFER OF POP: " + forDisease.name + " in " + forCountry.name);
			forDisease.nexus.TransferPopulation(100.0, Country.EPopulationType.HEALTHY, forDisease, Country.EPopulationType.INFECTED, 0.0);
		}
	}

	public void UpdateNexus(Disease disease, Country country)
	{
		// Keeps only the latest nexus per disease, overwriting any earlier entry. Countries that
		// are not nexuses are ignored.
		if (this.nexusCountries.Contains(country))
		{
			this.updatedNexuses[disease] = (country as CoopCountry);
		}
	}

	public void TryCreateNexusDNABubble(Disease disease, Country country)
	{
		if (this.nexusCountries.Contains(country))
		{
			this.activeNexuses[disease] = (country as CoopCountry);
		}
	}

	[NonSerialized]
	public List<Country> updatedCoopLabs = new List<Country>();

	/// <summary>
	/// This is the base lab threshold in DoGameUpdate; the per-turn random margin is added to it.
	/// </summary>
	public int minCountForLab = 45;

	/// <summary>
	/// Counts noticed turns since the last lab spawn attempt.
	/// </summary>
	public int coopLabCounter;

	[HideInInspector]
	public CoopDisease labPriorityDisease;

	public bool allowMultipleInfections = true;

	[NonSerialized]
	public Dictionary<Disease, CoopCountry> updatedNexuses = new Dictionary<Disease, CoopCountry>();

	[NonSerialized]
	public Dictionary<Disease, CoopCountry> activeNexuses = new Dictionary<Disease, CoopCountry>();

	[NonSerialized]
	public List<History> allHistory = new List<History>();

	public string gameOverDescription = string.Empty;

	[NonSerialized]
	public List<GemEffect> updatedGems = new List<GemEffect>();

	[NonSerialized]
	public List<GemEffect> activeGems = new List<GemEffect>();
}
