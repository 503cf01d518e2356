/*
 * Records what a replay needs: starting seed, bonus icon and date, per-disease setup, chosen gene
 * ids, one seed per game turn and per event turn, and the events tagged with both turns. Seeds are
 * appended in turn order and read back by 1-based turn number. Playback calls Rewind, then
 * GetEvents for each game and event turn pair in ascending order. The lastEvent cursor lets each
 * call resume where the previous scan stopped instead of starting from the first event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplayData
{
	public class DiseaseParameters
	{
		public string name;
		public string techWinTitle;
		public string techWinText;
		public string techWinIcon;
		public Disease.EDiseaseType type;
		public int difficulty;
		public string nexus;
		public string superCure;
		public int playerID;
		public IDictionary<string, int> shuffleMap;
		public IDictionary<string, int> shuffleStartMap;
	}

	public class ReplayEvent
	{
		public ReplayEventType type;
		public int turn;
		public int eventTurn;
		public int id;
		public string param;
		public int diseaseID;

		public ReplayEvent(ReplayEventType type, int turn, int eventTurn, Disease d, int id)
		{
			this.type = type;
			this.turn = turn;
			this.eventTurn = eventTurn;
			this.id = id;
			// A null disease leaves diseaseID at 0.
			if (d != null)
			{
				this.diseaseID = d.id;
			}
		}

		public ReplayEvent(ReplayEventType type, int turn, int eventTurn, Disease d, string param)
		{
			this.type = type;
			this.turn = turn;
			this.eventTurn = eventTurn;
			this.param = param;
			if (d != null)
			{
				this.diseaseID = d.id;
			}
		}

		public ReplayEvent()
		{
		}
	}

	public enum ReplayEventType
	{
		BONUS_ICON_PRESSED,
		BONUS_ICON_FADED,
		VEHICLE_ARRIVED,
		TECH_EVOLVED,
		TECH_DEEVOLVED,
		REANIMATE,
		ZOMBIE_HORDE,
		NEURAX_PLANE,
		EXTRA_POPUPS_ENABLED,
		EXTRA_POPUPS_DISABLED,
		APE_HORDE_CREATED,
		APE_HORDE_CHANGE_COUNTRY,
		VEHICLE_DISAPPEAR,
		DRONE_ATTACK,
		VEHICLE_SOURCE_POSITION,
		APE_RAMPAGE,
		APE_STEALTH,
		APE_CREATE_COLONY,
		LOG_MESSAGE,
		MP_PART_ENDED,
		UNSCHEDULED_FLIGHT,
		IMMUNE_SHOCK,
		BENIGN_MIMIC,
		EVO_POINTS,
		DNA_POINTS_GAINED,
		POST_TURN_LOG,
		NEURAX_PLANE_LANDED,
		VEHICLE_PLANE_MINIFORT_ARRIVED,
		INFECT_BOOST,
		LETHAL_BOOST,
		NUKE_LAUNCH,
		NUKE_STRIKE,
		BLOOD_RAGE,
		VAMPIRE_VEHICLE_CREATED,
		CREATE_CASTLE,
		VEHICLE_PLANE_FORTESCAPEES_ARRIVED,
		DRONE_CIRCLE,
		DRONE_DESTROYED
	}

	public int initialSeed;

	public int initialBonusIcon;

	public long startDate;

	public List<ReplayData.DiseaseParameters> diseases = new List<ReplayData.DiseaseParameters>();

	public string[] genes = new string[0];

	public List<ReplayData.ReplayEvent> replayEvents = new List<ReplayData.ReplayEvent>();

	public List<int> gameSeeds = new List<int>();

	public List<int> eventSeeds = new List<int>();

	public bool showExtraPopups;

	public int cheatFlags;

	/// <summary>
	/// Index of the last event a GetEvents scan passed without stopping; the next scan starts here,
	/// and Rewind resets it to 0.
	/// </summary>
	private int lastEvent;

	public ReplayData()
	{
	}

	public void EventTurn(int seed)
	{
		this.eventSeeds.Add(seed);
	}

	public void GameTurn(int seed)
	{
		this.gameSeeds.Add(seed);
	}

	public int maxEventTurn
	{
		get
		{
			// Is -1 when no seed has been recorded.
			return this.eventSeeds.Count - 1;
		}
	}

	public int maxGameTurn
	{
		get
		{
			return this.gameSeeds.Count - 1;
		}
	}

	public int GetEventSeed(int turn)
	{
		// Turn 1 reads index 0; turn 0 or a turn past the recorded count throws
		// ArgumentOutOfRangeException.
		return this.eventSeeds[turn - 1];
	}

	public int GetGameSeed(int turn)
	{
		return this.gameSeeds[turn - 1];
	}

	public void SetGenes(Gene[] genes)
	{
		// Only the gene ids are kept, in the array's order.
		string[] geneIds = new string[genes.Length];
		for (int i = 0; i < genes.Length; i++)
		{
			geneIds[i] = genes[i].id;
		}
		this.genes = geneIds;
	}

	public void SetCheatFlags(int flags)
	{
		this.cheatFlags = flags;
	}

	public void AddDisease(Disease d)
	{
		ReplayData.DiseaseParameters diseaseParameters = new ReplayData.DiseaseParameters();
		diseaseParameters.name = d.name;
		diseaseParameters.type = d.diseaseType;
		diseaseParameters.difficulty = d.difficulty;
		diseaseParameters.nexus = d.nexus.id;
		diseaseParameters.superCure = d.superCureCountry.id;
		diseaseParameters.shuffleMap = d.shuffleMap;
		diseaseParameters.shuffleStartMap = d.shuffleStartMap;
		this.diseases.Add(diseaseParameters);
	}

	public void AddEvent(ReplayData.ReplayEventType type, int turn, int eventTurn, Disease d, int id)
	{
		this.replayEvents.Add(new ReplayData.ReplayEvent(type, turn, eventTurn, d, id));
	}

	public void AddEvent(ReplayData.ReplayEventType type, int turn, int eventTurn, Disease d, string param)
	{
		this.replayEvents.Add(new ReplayData.ReplayEvent(type, turn, eventTurn, d, param));
	}

	public void Rewind()
	{
		this.lastEvent = 0;
	}

	public List<ReplayData.ReplayEvent> GetEvents(int gameTurn, int eventTurn)
	{
		List<ReplayData.ReplayEvent> list = null;
		// Events must be stored in ascending turn order, because the scan stops at the first one
		// whose game turn or event turn is later than requested. Example with events at (1,1),
		// (1,2), (2,1): GetEvents(1,1) returns the first event, leaves the cursor at 0 and breaks
		// on (1,2). GetEvents(1,2) then rechecks index 0, returns (1,2) and stops at (2,1),
		// leaving the cursor at 1.
		for (int i = this.lastEvent; i < this.replayEvents.Count; i++)
		{
			if (this.replayEvents[i].turn > gameTurn)
			{
				break;
			}
			if (this.replayEvents[i].eventTurn > eventTurn)
			{
				break;
			}
			this.lastEvent = i;
			if (this.replayEvents[i].turn == gameTurn && this.replayEvents[i].eventTurn == eventTurn)
			{
				if (list == null)
				{
					list = new List<ReplayData.ReplayEvent>();
				}
				list.Add(this.replayEvents[i]);
			}
		}
		// Returns null, not an empty list, when no event matches.
		return list;
	}
}
