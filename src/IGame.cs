/*
 * Base game type that declares the enums for game state, end reason, game type and result, plus
 * replay and difficulty fields. It also nests the news, history and stats records. GameStats takes
 * a snapshot of one disease's numbers, NewsItem carries a news string with the diseases and
 * countries it names, and GameHistory keeps both kinds together. ParseGameType turns text into a
 * GameType and gives Invalid for text that names none.
 */
using System.Collections.Generic;
using UnityEngine;

public class IGame : MonoBehaviour {
    public enum GameState { None, Initialise, Choosing, ChoosingCountry, InProgress, EndGame }
    public enum EndGameReason { COMPLETE, OPPONENT_LEFT, LOST_CONNECTION, DESYNC }
    public enum GameType { Classic, SpeedRun, Official, Custom, Tutorial, Invalid, VersusMP, CoopMP };
    public enum EndGameResult
    {
        None,
        Infected,
        Dead,
        Cured,
        Disconnected,
        Resigned,
        Destroyed
    }

    public bool IsReplayActive;
    public ReplayData ReplayData;
    public int Difficulty;

    /// <summary>
    /// The disease this machine's player plays: the only one in a single player game.
    /// </summary>
    public virtual Disease GetMyDisease()
    {
        return World.instance.diseases[0];
    }

    /// <summary>
    /// Upper-cases each enum name and str with the invariant culture before comparing, so "coopmp"
    /// and "CoopMP" both give CoopMP; a null str throws on ToUpperInvariant.
    /// </summary>
    public static IGame.GameType ParseGameType(string str)
    {
        var values = (IGame.GameType[])System.Enum.GetValues(typeof(IGame.GameType));

        for (int i = 0; i < values.Length; i++)
        {
            if(values[i].ToString().ToUpperInvariant() == str.ToUpperInvariant())
            {
                return values[i];
            }
        }
        // Text that matches nothing is logged and returns Invalid, the same value the text
        // "Invalid" parses to, so callers cannot tell the two cases apart.
        Debug.LogWarning("Unable to parse game type '"+str+"' as IGame.GameType");
        return GameType.Invalid;
    }

    public class NewsItem
    {
        public ParameterisedString news;
        public Disease[] disease;
        public Country[] country;
        public int turn;
        public int priority;

        public NewsItem()
        {

        }

        /// <summary>
        /// Wraps the single disease and country in one-element arrays so that readers handle items
        /// from both constructors alike; every constructor leaves turn at 0.
        /// </summary>
        public NewsItem(ParameterisedString n, Disease d, Country c, int p)
        {
            news = n;
            disease = new Disease[] { d };
            country = new Country[] { c };
            priority = p;
        }

        /// <summary>
        /// Keeps the caller's arrays themselves, not copies.
        /// </summary>
        public NewsItem(ParameterisedString n, Disease[] d, Country[] c, int p)
        {
            news = n;
            disease = d;
            country = c;
            priority = p;
        }
    }

    public class GameHistory
    {
        public GameHistory()
        {
            GameStats = new Dictionary<int, List<GameStats>>();
            NewsStories = new List<NewsItem>();
        }

        /// <summary>
        /// Because of the private setters, only the constructor ever replaces these collections;
        /// Clear empties them in place.
        /// </summary>
        public Dictionary<int, List<GameStats>> GameStats { get; private set; }
        public List<NewsItem> NewsStories { get; private set; }

        public void Clear()
        {
            GameStats.Clear();
            NewsStories.Clear();
        }
    } 

    public class GameStats
    {
        public int turn;
        public int infectiousness;
        public int severity;
        public int lethality;
        public int totalDNAEarned;
        public int dnaPointsSpent;
        public ulong totalHealthy;
        public ulong totalInfected;
        public ulong totalDead;
        public ulong totalZombie;

        public ulong apeTotalHealthy;
        public ulong apeTotalInfected;
        public ulong apeTotalDead;

        public float cureProgress;
        public float cureRequirements;

        public GameStats() { }

        /// <summary>
        /// FloorToInt rounds down, so a global infectiousness of 12.9 is stored as 12.
        /// </summary>
        public GameStats(Disease disease)
        {
            turn = disease.turnNumber;
            totalDNAEarned = disease.dnaPointsGained;
            dnaPointsSpent = disease.evoPointsSpent;
            infectiousness = Mathf.FloorToInt(disease.globalInfectiousness);
            severity = Mathf.FloorToInt(disease.globalSeverity);
            lethality = Mathf.FloorToInt(disease.globalLethality);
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
}
