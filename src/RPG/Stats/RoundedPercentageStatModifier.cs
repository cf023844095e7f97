/*
 * Percentage modifier whose delta is rounded to a whole number and remembered on apply. Unapplying
 * therefore subtracts exactly what was added, even if the layer below has changed since.
 */
using System;
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class RoundedPercentageStatModifier : StatModifier
    {
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)this.valueType - 1, 0);
        private float percentageValue;
        /// <summary>
        /// Overwritten on each apply, so only the latest application can be undone.
        /// </summary>
        private float appliedValue;

        internal RoundedPercentageStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
            : base(type, id, value, permanent, valueType)
        {
            percentageValue = value / 100;
        }
        public override void ApplyTo(Stat stat)
        {
            // Math.Round rounds halves to even, so 12.5 becomes 12 and 13.5 becomes 14.
            appliedValue = (float)Math.Round(stat.GetValue(previousValueType) * percentageValue);
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + appliedValue);
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - appliedValue);
        }
    }
}
