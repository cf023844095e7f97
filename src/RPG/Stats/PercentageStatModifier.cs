/*
 * Modifier that raises one value layer of a stat by a percentage of the layer below it. Apply
 * adds, and unapply subtracts, the lower layer's current value times the percentage.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class PercentageStatModifier : StatModifier
    {
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)this.valueType - 1, 0);
        private float percentageValue;

        internal PercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
            : base(type, id, value, permanent, valueType)
        {
            // Stored as a fraction: 15 becomes 0.15, so a lower layer of 200 gives a delta of 30.
            percentageValue = value / 100;
        }

        private float GetDeltaValue(Stat stat)
        {
            return stat.GetValue(previousValueType) * percentageValue;
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + GetDeltaValue(stat));
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - GetDeltaValue(stat));
        }
    }
}
