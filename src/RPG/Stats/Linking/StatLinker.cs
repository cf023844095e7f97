/*
 * Base for links that add a contribution from another stat into a target stat at a chosen value
 * layer, applied and removed through the two abstract methods.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats.Linking
{
    public abstract class StatLinker
    {
        public IStat Stat { get; private set; }
        public EStatValueType valueType { get; private set; }

        public StatLinker(IStat stat, EStatValueType valueType = EStatValueType.Modified)
        {
            this.Stat = stat;
            this.valueType = valueType;
        }

        public abstract void ApplyTo(Stat statToApply);

        public abstract void UnApplyFrom(Stat statToApply);
    }
}
