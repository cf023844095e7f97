using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.CombatLog.Model;

namespace Zaltanix.Frameworks.CombatLog.Systems
{
    /// <summary>
    /// The user's combat log: refreshed from the server and searched by context, result and role.
    /// </summary>
    public interface ICombatLogSystem
    {
        void RefreshData(Action<bool> onServerReply = null);
        IEnumerable<ICombatLogEntry> FindEntries(string contextFilter = "", EVictoryFilter victoryFilter = EVictoryFilter.None, ETypeFilter typeFilter = ETypeFilter.None);
    }
}
