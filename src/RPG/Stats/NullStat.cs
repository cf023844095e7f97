/*
 * Do-nothing stat of type NONE. Every value query returns 0, modifier calls have no effect, and
 * each observable is empty, so subscribers complete at once without receiving a value.
 */
using UniRx;
using System;

namespace Zaltanix.RPG.Stats
{
    public class NullStat : IStat
    {
        public StatType Type => StatType.NONE;

        /// <summary>
        /// Internal, so instances can only be created inside this assembly.
        /// </summary>
        internal NullStat()
        {
        }

        public float GetValue(EStatValueType valueType)
        {
            return 0;
        }

        public float GetBaseValue()
        {
            return 0;
        }

        public float GetCurrentValue()
        {
            return 0;
        }

        public void AddModifier(StatModifier modifier)
        {
        }

        public void DeleteModifier(StatModifier modifier)
        {
        }

        public void ClearModifiers()
        {
        }

        public UniRx.IObservable<float> OnValueDecreased()
        {
            return Observable.Empty<float>();
        }

        public UniRx.IObservable<float> SubscribeOnValueChange()
        {
            return Observable.Empty<float>();
        }

        /// <summary>
        /// Ignores the predicate, since the empty sequence has no values to test.
        /// </summary>
        public UniRx.IObservable<float> Where(Func<float, bool> predicate)
        {
            return Observable.Empty<float>();
        }
    }
}
