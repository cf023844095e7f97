using Zaltanix.Frameworks.MVC;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Model
{
    // - Created by project (don't copy for other frameworks)
    // - Factory used by project (don't copy for other frameworks)
    public class CombatLogEntryFactory : Factory<ICombatLogEntry> { }

    public class CombatLogEntry : ICombatLogEntry, IModel
    {
        public CombatLogEntryDynamicModel Data { get; private set; }

        public string Id
        {
            get { return Data.id; }
            set { Data.id = value; }
        }

        public virtual void AssociateWith(CombatLogEntryDynamicModel data)
        {
            Data = data;
        }

        /// <summary>When was this combat log entry created</summary>
        public int Time { get { return Data.time; } }

        /// <summary>Id of the opponent</summary>
        public string OpponentId { get { return Data.opponentId; } }

        /// <summary>Nick of the opponent</summary>
        public string OpponentNick { get { return Data.opponentNick; } }

        /// <summary>Elo of the opponent</summary>
        public int OpponentElo { get { return Data.opponentElo; } }

        /// <summary>Level of the opponent</summary>
        public int OpponentLevel { get { return Data.opponentLevel; } }

        /// <summary>Id of the clan in which the opponent belonged when the entry was created</summary>
        public string OpponentClanId { get { return Data.opponentClanId; } }

        /// <summary>Name of the clan in which the opponent belonged when the entry was created</summary>
        public string OpponentClanName { get { return Data.opponentClanName; } }


        // --- Extra (only if attacker = local player) --- //

        /// <summary>
        /// Type of visual element for the opponent's clan associated with the entry in a combat
        /// Possible values:
        ///     - insignia
        ///     - back
        ///     - emblem
        ///     - border_0
        ///     - border_1
        ///     - border_2
        /// </summary>
        public IEnumerable<string> OpponentClanVisualElements { get { return Data.opponentClanVisuals.Keys; } }

        /// <summary>Context in which the combat has happened</summary>
        public string Context { get { return Data.context; } }

        // --- Extra (end) ----------------------------------- //


        /// <summary>Whether the local player has won in the combat</summary>
        public bool IsVictory { get { return Data.isVictory; } }

        /// <summary>Whether the local player has lost in the combat</summary>
        public bool IsDefeat { get { return !Data.isVictory; } }

        /// <summary>Elo difference of the local player in the combat</summary>
        public int EloDelta { get { return Data.eloDelta; } }

        /// <summary>
        /// Which resource ids does the entry include variation records records for
        /// Possible values:
        ///     - resource_gold
        /// </summary>
        public IEnumerable<string> ResourceIds { get { return Data.resourceDeltas.Keys; } }

        /// <summary>
        /// Which item ids does the entry include variation records records for
        /// Possible values:
        ///     - item_relic_powerstone
        ///     - item_clanstone
        ///     - item_attackwheel
        ///     - item_defensewheel
        ///     - item_potionwheel
        /// </summary>
        public IEnumerable<string> ItemIds { get { return Data.itemDeltas.Keys; } }

        /// <summary>Whether the local player defended the attack as part of the combat</summary>
        public bool IsDefense { get { return Data.isDefense; } }

        /// <summary>Whether the local player attacked in the combat</summary>
        public bool IsAttack { get { return !Data.isDefense; } }

        /// <summary>Whether the combat was a revenge combat for the local player</summary>
        public bool IsRevenge { get { return Data.isRevenge; } }

        /// <summary>Whether it is possible to perform the revenge for this entry</summary>
        public bool IsRevengeAvailable { get { return Data.isRevengeAvailable; } }


        /// <summary>
        /// Gets the icon id for a visual elemnt of the opponents clan in this combat log entry
        /// </summary>
        /// <param name="elementId">Id of the visual element to retrieve</param>
        public string GetOpponentClanVisual(string elementId)
        {
            if (!Data.opponentClanVisuals.TryGetValue(elementId, out var icon))
            {
                Debug.LogWarning($"No visual element {elementId} found in combat log entry {Id} for the opponents clan.");
                icon = string.Empty;
            }
            return icon;
        }

        /// <summary>
        /// Gets the amount of times a resource has changed as part of the combat
        /// </summary>
        /// <param name="resourceId">Id of the resource</param>
        public int GetResourceDelta(string resourceId)
        {
            if (!Data.resourceDeltas.TryGetValue(resourceId, out var amount))
            {
                amount = 0;
            }
            return amount;
        }

        /// <summary>
        /// Gets the amount of times the player items has changed as part of the combat
        /// </summary>
        /// <param name="itemId"></param>
        public int GetItemDelta(string itemId)
        {
            if (!Data.itemDeltas.TryGetValue(itemId, out var amount))
            {
                amount = 0;
            }
            return amount;
        }
    }
}
