/*
 * Copies one disease's turn, DNA totals, rounded trait levels, population totals and cure figures
 * into plain value fields, so later changes to the disease do not alter the record.
 */
using UnityEngine;

public class GameStats {
	public int turn;
	
	public int infectiousness;
	public int severity;
	public int lethality;
	
	public int totalDNAEarned;
	public int dnaPointsSpent;
	
	public ulong totalHealthy=0;
	public ulong 	totalInfected =0;
	public ulong totalDead = 0;
	public ulong totalZombie = 0;
	
	public ulong apeTotalHealthy = 0;
	public ulong 	apeTotalInfected = 0;
	public ulong apeTotalDead = 0;
	
	public float cureProgress;
	public float cureRequirements;
	
	public int geneticDomination;
	
	/// <summary>
	/// Leaves every numeric field at zero.
	/// </summary>
	public GameStats() {
		
	}
	
	public GameStats(Disease disease, Disease other=null) {

		turn = disease.turnNumber;
		
		totalDNAEarned = disease.dnaPointsGained;
		dnaPointsSpent = disease.evoPointsSpent;

		// Global trait values are rounded down to whole numbers, so 12.9 becomes 12.
		infectiousness = Mathf.FloorToInt(disease.globalInfectiousness);
		severity = Mathf.FloorToInt(disease.globalSeverity);
		lethality = Mathf.FloorToInt(disease.globalLethality);

        // Each human and ape population total is cast to ulong to fit these unsigned fields.
        totalHealthy = (ulong)disease.totalHealthy;
    	totalInfected = (ulong)disease.totalInfected;
    	totalZombie = (ulong)disease.totalZombie;
    	totalDead = (ulong)disease.totalDead;

        apeTotalHealthy = (ulong)disease.apeTotalHealthy; 
        apeTotalInfected = (ulong)disease.apeTotalInfected;
        apeTotalDead = (ulong)disease.apeTotalDead;

		cureRequirements = disease.cureRequirements;
		cureProgress = disease.globalCureResearch;
	}
}
