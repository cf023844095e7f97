/*
 * Serializable funnel names, indexed by the player's funnel number in FunnelSystem.
 */
using System;

namespace Zaltanix.Core.Game.Funnel
{
    [Serializable]
    public class FunnelSettings
    {
        public string[] funnelNames;
    }
}
