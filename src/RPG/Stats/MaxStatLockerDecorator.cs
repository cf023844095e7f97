/*
 * Wraps another stat and keeps its current value from rising above its base value as modifiers are
 * added, with no lower bound. An add, multiply or percentage modifier that would overshoot is
 * replaced by an add modifier worth the remaining room, base minus current. The replacement is
 * stored under the original so DeleteModifier removes what was applied. All other members forward
 * to the wrapped stat.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using UniRx;

namespace Zaltanix.RPG.Stats
{
    public class MaxStatLockerDecorator : IStat
    {
        IStat statBase;

        /// <summary>
        /// Maps each clamped modifier to the add modifiers applied for it. Modifiers applied
        /// unchanged are not stored.
        /// </summary>
        Dictionary<StatModifier, List<StatModifier>> modifiers = new Dictionary<StatModifier, List<StatModifier>>();

        public StatType Type => statBase.Type;

        public MaxStatLockerDecorator(IStat statToDecorate)
        {
            statBase = statToDecorate;
        }

        public void AddModifier(StatModifier modifier)
        {
            // Null skips clamping and goes to the wrapped stat as is.
            if (modifier.IsNull())
            {
                statBase.AddModifier(modifier);
                return;
            }

            var correctedModifier = modifier;

            if (modifier is AddStatModifier)
            {
                // Example: base 50, current 45 and add 10 would reach 55, so a +5 add is applied.
                if (statBase.GetCurrentValue() + modifier.GetValue() > statBase.GetBaseValue())
                {
                    correctedModifier = new AddStatModifier(modifier.type, modifier.ID, statBase.GetBaseValue() - statBase.GetCurrentValue(),
                                        modifier.IsPermanent, EStatValueType.Modified);

                    if (modifiers.ContainsKey(modifier))
                        modifiers[modifier].Add(correctedModifier);
                    else
                        modifiers.Add(modifier, new List<StatModifier>() { correctedModifier });
                }
            }
            else if (modifier is MultiplyStatModifier || modifier is PercentageStatModifier || modifier is RoundedPercentageStatModifier)
            {
                // Multiply uses its value as a fraction, and both percentage kinds divide by 100.
                // The rise is projected as base times factor. Example: base 50, current 45 and 20
                // percent give 45 + 10 = 55, so a +5 add is applied.
                float factor = modifier is MultiplyStatModifier ? modifier.GetValue() : modifier.GetValue() / 100;
                if (statBase.GetCurrentValue() + statBase.GetBaseValue() * factor > statBase.GetBaseValue())
                {
                    correctedModifier = new AddStatModifier(modifier.type, modifier.ID, statBase.GetBaseValue() - statBase.GetCurrentValue(),
                                        modifier.IsPermanent, EStatValueType.Modified);

                    if (modifiers.ContainsKey(modifier))
                        modifiers[modifier].Add(correctedModifier);
                    else
                        modifiers.Add(modifier, new List<StatModifier>() { correctedModifier });
                }
            }

            statBase.AddModifier(correctedModifier);
        }

        public void ClearModifiers()
        {
            statBase.ClearModifiers();
        }

        /// <summary>
        /// For a clamped modifier, deletes its recorded replacements and forgets the entry. An
        /// unclamped modifier is deleted from the wrapped stat directly.
        /// </summary>
        public void DeleteModifier(StatModifier modifier)
        {
            if (modifiers.TryGetValue(modifier, out List<StatModifier> mods))
            {
                for (int i = 0; i < mods.Count; i++)
                {
                    statBase.DeleteModifier(mods[i]);
                }
                modifiers.Remove(modifier);
            }
            else
            {
                statBase.DeleteModifier(modifier);
            }
        }

        #region IStat implementation
        public float GetValue(EStatValueType valueType)
        {
            return statBase.GetValue(valueType);
        }
        #endregion // IStat implementation

        public float GetBaseValue()
        {
            return statBase.GetBaseValue();
        }

        public float GetCurrentValue()
        {
            return statBase.GetCurrentValue();
        }

        public UniRx.IObservable<float> OnValueDecreased()
        {
            return statBase.OnValueDecreased();
        }

        public UniRx.IObservable<float> SubscribeOnValueChange()
        {
            return statBase.SubscribeOnValueChange();
        }

        public UniRx.IObservable<float> Where(Func<float, bool> predicate)
        {
            return statBase.Where(predicate);
        }
    }
}
