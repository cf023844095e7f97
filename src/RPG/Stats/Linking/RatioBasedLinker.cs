/*
 * Adds a share of a source stat to a target stat, reading and writing both at the same value
 * layer.
 */
using UnityEngine;

namespace Zaltanix.RPG.Stats.Linking
{
    public class RatioBasedLinker : StatLinker
    {
        private float ratio;

        public RatioBasedLinker(IStat stat, float ratio, EStatValueType valueType = EStatValueType.Modified) : base(stat, valueType)
        {
            this.ratio = ratio;
        }

        /// <summary>
        /// The share is truncated toward zero and recomputed from the source at each call: a source
        /// of 45 with ratio 0.5 gives 22.5, which becomes 22.
        /// </summary>
        private int Value { get => (int)(Stat.GetValue(this.valueType) * ratio); }

        public override void ApplyTo(Stat statToApply)
        {
            statToApply.InternalSetValue(valueType, statToApply.GetValue(this.valueType) + Value);
        }

        public override void UnApplyFrom(Stat statToApply)
        {
            statToApply.InternalSetValue(valueType, statToApply.GetValue(this.valueType) - Value);
        }
    }
}
