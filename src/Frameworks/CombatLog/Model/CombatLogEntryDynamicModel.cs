using System.Collections.Generic;

namespace Zaltanix.Frameworks.CombatLog.Model
{
    /// <summary>
    /// Wraps the data of the entry during combat (stuff that can change)
    /// </summary>
    public class CombatLogEntryDynamicModel
    {
        public string id;                   // unique id for this fight entry

        public int time;                    // timestamp

        public string opponentId;           // enemy's id
        public string opponentNick;         // enemy's nickname
        public int opponentElo;             // enemy's elo
        public int opponentLevel;           // enemy's level
        public string opponentClanId;       // id of the clan in which the opponent belonged when the entry was created
        public string opponentClanName;     // name of the clan in which the opponent belonged when the entry was created

        /// <summary>
        /// Entries are stored with the type of visual element found for the enemy's clan and its icon id e.g.:
        ///     - insignia = icon_achievements
        ///     - emblem = icon_construction_guns
        /// </summary>
        public IDictionary<string, string> opponentClanVisuals;

        public string context;              // context in which the fight occurred
        public bool isVictory;              // fight results
               
        public int eloDelta;                // how much my elo increased/decrease at the end of this fight

        /// <summary>
        /// Entries are stored with the amount of resource won/lost after the fight e.g.:
        ///     - gold = X
        /// </summary>
        public IDictionary<string, int> resourceDeltas;
        /// <summary>
        /// Entries are stored with the amount of items won/lost after the fight e.g.:
        ///     - weapons wheel = X (can be negative...)
        /// </summary>
        public IDictionary<string, int> itemDeltas;

        public bool isDefense;              // whether this fight is the result of being attacked (defense)
        public bool isRevenge;              // whether this fight is the result of a revenge
        public bool isRevengeAvailable;     // can I call for revenge on this fight?

        public CombatLogEntryDynamicModel()
        {
            opponentClanVisuals = new Dictionary<string, string>();

            resourceDeltas = new Dictionary<string, int>();
            itemDeltas = new Dictionary<string, int>();
        }
    }
}
