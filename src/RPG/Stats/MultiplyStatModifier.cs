/*
 * Modifier that grows one value layer of a stat in proportion to the layer below it. The delta is
 * the lower layer's value times value, added on apply and subtracted on unapply.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats
{
    public class MultiplyStatModifier : StatModifier
    {
        internal MultiplyStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
            : base(type, id, value, permanent, valueType) { }

        /// <summary>
        /// The layer just below valueType, floored at enum value 0, where the modifier reads its
        /// own layer.
        /// </summary>
        private EStatValueType previousValueType => (EStatValueType)Mathf.Max((int)this.valueType - 1, 0);
        private float GetDeltaValue(Stat stat)
        {
            return stat.GetValue(previousValueType) * this.value;
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(this.valueType, stat.GetValue(this.valueType) + GetDeltaValue(stat));
        }

        /// <summary>
        /// The delta is recomputed here, so removal matches the earlier addition only while the
        /// lower layer holds the same value as at apply time.
        /// </summary>
        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(this.valueType, stat.GetValue(this.valueType) - GetDeltaValue(stat));
        }
    }
}
