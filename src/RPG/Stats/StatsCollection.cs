/*
 * Keeps at most one stat per StatType and forwards modifier operations to the stat matching each
 * modifier's type. Lookups of absent types return Stat.NullStat instead of null, and modifiers
 * whose type has no stat here are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
	public class StatsCollection : IEnumerable<IStat>
    {
        Dictionary<StatType, IStat> stats;

        public StatsCollection(params IStat[] stats) : this(new List<IStat>(stats)) { }
         
        public StatsCollection(List<IStat> stats)
        {
            this.stats = new Dictionary<StatType, IStat>();

            // Dictionary.Add throws if two given stats share a type, unlike AddStat, which
            // replaces the existing one.
            foreach(IStat stat in stats)
            {
                this.stats.Add(stat.Type,stat);
            }
        }

        public void AddStats(params IStat[] stats)
        {
            foreach(var stat in stats)
            {
                AddStat(stat);
            }
        }

        public void AddStat(IStat stat)
        {
            if (!stats.ContainsKey(stat.Type)) stats.Add(stat.Type, stat);
            else stats[stat.Type] = stat;
        }

        public IStat GetStat(StatType statType)
        {
            // TryGetValue sets the out value to null on a miss, so NullStat has to be assigned
            // again afterwards.
            IStat stat = Stat.NullStat;
            if (!stats.TryGetValue(statType, out stat))
                stat = Stat.NullStat;
            return stat;
        }
        
        public bool HasStat(StatType statType)
        {
            if (stats.ContainsKey(statType))
                return true;
            return false;
        }

        public void AddModifier(StatModifier modifier)
        {
            IStat stat = null;
            if(stats.TryGetValue(modifier.type,out stat))
            {
                stat.AddModifier(modifier);
            }
        }

        public void AddModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach(var modifier in modifiers)
            {
                AddModifier(modifier);
            }
        }

        public void RemoveModifier(StatModifier modifier)
        {
            IStat stat = null;
            if (stats.TryGetValue(modifier.type, out stat))
            {
                stat.DeleteModifier(modifier);
            }
        }

        public void RemoveModifierList(IEnumerable<StatModifier> modifiers)
        {
            foreach(var modifier in modifiers)
            {
                RemoveModifier(modifier);
            }
        }

        public void RemoveModifierList(params StatModifier[] stats)
        {
            // The cast selects the IEnumerable overload instead of calling this one again.
            RemoveModifierList((IEnumerable<StatModifier>)stats);
        }

        public void ClearModifiersOfStat(StatType type)
        {
            // Goes through GetStat, so an absent type calls ClearModifiers on NullStat.
            GetStat(type).ClearModifiers();
        }

        public void Clear()
        {
            // Only removes the stats from this collection; the stats themselves are not changed.
            stats.Clear();
        }

        public IEnumerator<IStat> GetEnumerator()
        {
            return stats.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return stats.Values.GetEnumerator();
        }
    }
}
