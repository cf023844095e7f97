/*
 * Gives access to the combat log in two ways: it sends a refresh request to the server, and it
 * lazily enumerates the entries held in the injected warehouse with filters applied. The filters
 * combine with AND, and an empty context or a None filter lets every entry through.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.CombatLog.Model;
using Zaltanix.Frameworks.CombatLog.Calls;
using System;
using System.Collections.Generic;
using Zenject;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    public class CombatLogSystem : ICombatLogSystem
    {
        // == Inject == //

        [Inject] private IWarehouse<ICombatLogEntry> _combatLogEntries;

        [Inject] private CallRefreshCombatLog.Factory _refreshCallFactory;

        // == Interface == //

        public void RefreshData(Action<bool> onServerReply = null)
        {
            // Each refresh creates a new call. The callback gets true on success and false on
            // failure, and it may be null.
            _refreshCallFactory.Create().Call(
                (reply) => { if (onServerReply != null) { onServerReply(true); }; },
                (reply) => { if (onServerReply != null) { onServerReply(false); }; }
            );
        }

        /// <summary>
        /// The method is an iterator, so the warehouse is read only when the caller iterates, and
        /// the results reflect its contents at that time.
        /// </summary>
        public IEnumerable<ICombatLogEntry> FindEntries(string contextFilter="", EVictoryFilter victoryFilter = EVictoryFilter.None, ETypeFilter typeFilter = ETypeFilter.None)
        {
            foreach (var entry in _combatLogEntries)
            {
                var checkContext = IsValidContext(entry, contextFilter);
                var checkVictory = IsValidVictory(entry, victoryFilter);
                var checkType = IsValidType(entry, typeFilter);

                // Non-short-circuit & is used, so all three checks run for every entry even when
                // an earlier one already failed.
                if (checkContext & checkVictory & checkType)
                {
                    yield return entry;
                }
            }
        }

        // == Internal == //

        private static bool IsValidContext(ICombatLogEntry entry, string context)
        {
            // A null or empty context means no context filter. Otherwise the match is exact and
            // case-sensitive, so "Arena" does not match "arena".
            if (string.IsNullOrEmpty(context))
            {
                return true;
            }

            return entry.Context == context;
        }

        private static bool IsValidVictory(ICombatLogEntry entry, EVictoryFilter victoryFilter)
        {
            switch (victoryFilter)
            {
                case EVictoryFilter.None:
                    return true;
                case EVictoryFilter.Victory:
                    return entry.IsVictory;
                case EVictoryFilter.Defeat:
                    return !entry.IsVictory;
                default: // We should never reach here (enum new fields), but just in case
                    return true;
            }
        }

        private static bool IsValidType(ICombatLogEntry entry, ETypeFilter typeFilter)
        {
            switch (typeFilter)
            {
                case ETypeFilter.None:
                    return true;
                case ETypeFilter.Attack:
                    // Attack is defined as not being a defense, so every entry matches exactly one
                    // of Attack or Defense.
                    return !entry.IsDefense;
                case ETypeFilter.Defense:
                    return entry.IsDefense;
                default: // We should never reach here (enum new fields), but just in case
                    return true;
            }
        }
    }
}
