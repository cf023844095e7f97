/*
 * Holds one stat value in three layers: a character value, an equipped value built from it by
 * equipped modifiers and linkers, and a modified value built from that by the remaining modifiers
 * and linkers. Changing a layer through SetValue, AddValue, SubstractValue or a modifier
 * recomputes the layers above it. Writes to the modified layer trigger no recalculation and are
 * overwritten the next time a lower layer changes. The modified value lives in a reactive property
 * so callers can observe it, and recalculation routes intermediate steps through a scratch
 * property so observers see only the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.RPG.Stats.Linking;

namespace Zaltanix.RPG.Stats
{
	public sealed class Stat : IStat, IStatLinkable
    {
        private List<StatModifier> equippedModifiers;
        private List<StatLinker> equippedLinkers;

        private List<StatModifier> modifiers;
        private List<StatLinker> linkers;

        /// <summary>
        /// Each layer feeds the next: characterValue seeds equippedValue, which seeds
        /// modifiedValue.
        /// </summary>
        protected float characterValue;
        protected float equippedValue;
        protected ReactiveProperty<float> modifiedValue;
        
        /// <summary>
        /// Last value seen by the OnValueDecreased filter, shared by every subscription made from
        /// it.
        /// </summary>
        internal float lastValue { get; private set; }
        public StatType Type { get; private set; }

        public static readonly IStat NullStat = new NullStat();

        public Stat(StatType type, float baseValue)
        {
            this.Type = type;

            characterValue = baseValue;
            equippedValue = baseValue;
            lastValue = baseValue;
            modifiedValue = new ReactiveProperty<float>(baseValue);

            equippedModifiers = new List<StatModifier>();
            equippedLinkers = new List<StatLinker>();
            modifiers = new List<StatModifier>();
            linkers = new List<StatLinker>();
        }

        public float GetValue(EStatValueType valueType)
        {
            switch (valueType)
            {
                case EStatValueType.Character: return characterValue;
                case EStatValueType.Equipped: return equippedValue;
                case EStatValueType.Modified: return modifiedValue.Value;
                // Unknown layer types read as 0.
                default: return 0;
            }
        }

        [Obsolete("Use GetValue instead with the appropiate type")]
        public float GetBaseValue()
        {
            return equippedValue;
        }

        public float GetCurrentValue()
        {
            return modifiedValue.Value;
        }

        /// <summary>
        /// Writes one layer without recalculating the layers above it; RatioBasedLinker writes
        /// through this, so applying a linker does not start another recalculation.
        /// </summary>
        internal void InternalSetValue(EStatValueType valueType, float value)
        {
            switch (valueType)
            {
                case EStatValueType.Character: characterValue = value; break;
                case EStatValueType.Equipped: equippedValue = value; break;
                case EStatValueType.Modified: modifiedValue.Value = value; break;
                default: break;
            }
        }

        /// <summary>
        /// For the modified layer nothing is recalculated, since CalculateValue has no case for it.
        /// </summary>
        public void SetValue(EStatValueType valueType, float value)
        {
            InternalSetValue(valueType, value);
            CalculateValue(valueType);
        }

        public void AddValue(EStatValueType valueType, float value)
        {
            InternalSetValue(valueType, GetValue(valueType) + value);
            CalculateValue(valueType);
        }

        public void SubstractValue(EStatValueType valueType, float value)
        {
            InternalSetValue(valueType, GetValue(valueType) - value);
            CalculateValue(valueType);
        }

        /// <summary>
        /// These write the modified layer directly, so the next rebuild from a lower layer discards
        /// them.
        /// </summary>
        public void AddToModifiedValue(float value)
        {
            modifiedValue.Value += value;
        }

        public void SubstractFromModifiedValue(float value)
        {
            modifiedValue.Value -= value;
        }

        public void SetModifiedValue(float value)
        {
            modifiedValue.Value = value;
        }

        private void CalculateEquippedValue()
        {
            // The rebuild starts from the character value, so equipped modifiers and linkers are
            // applied fresh each time rather than stacking on earlier results.
            equippedValue = characterValue;

            ApplyModifiers(equippedModifiers);
            ApplyLinkers(equippedLinkers);

            CalculateModifiedValue();
        }

        private void CalculateModifiedValue()
        {
            // The live property is swapped for a scratch one seeded with the equipped value, so
            // modifiers and linkers applied to this stat write into the scratch copy. Restoring
            // the original and setting it once means observers get only the final value: with
            // equipped 100 and one ratio linker worth 22, the scratch ends at 122 and the observed
            // property goes straight to 122.
            var oldValue = modifiedValue;

            modifiedValue = new ReactiveProperty<float>(equippedValue);

            ApplyModifiers(modifiers);
            ApplyLinkers(linkers);

            var newValue = modifiedValue.Value;

            modifiedValue = oldValue;
            modifiedValue.Value = newValue;
        }

        /// <summary>
        /// Only the character and equipped layers trigger recalculation; a change to the modified
        /// layer is left as it is.
        /// </summary>
        private void CalculateValue(EStatValueType modifiedValueType)
        {
            switch (modifiedValueType)
            {
                case EStatValueType.Character:
                    CalculateEquippedValue();
                    break;
                case EStatValueType.Equipped:
                    CalculateModifiedValue();
                    break;
            }
        }

        private void ApplyModifiers(List<StatModifier> modifiersToApply)
        {
            for (int i = 0; i < modifiersToApply.Count; i++)
            {
                modifiersToApply[i].ApplyTo(this);
            }
        }

        private void ApplyLinkers(List<StatLinker> linkersToApply)
        {
            for (int i = 0; i < linkersToApply.Count; i++)
            {
                linkersToApply[i].ApplyTo(this);
            }
        }

        public void AddModifier(StatModifier modifier)
        {
            if (modifier.IsNull())
            {
                Debug.LogError("#Stats# Received modifier is null");
                return;
            }
            // The modifier is applied at once and then stored only if it is not permanent and its
            // layer has a list, so permanent and character-layer modifiers stay baked into the
            // value and DeleteModifier will not find them.
            modifier.ApplyTo(this);

            if (!modifier.IsPermanent && GetModifiers(modifier.valueType) != null)
                GetModifiers(modifier.valueType).Add(modifier);

            // For the character layer this rebuilds the equipped and modified values, for the
            // equipped layer only the modified value, and for the modified layer nothing.
            CalculateValue(modifier.valueType);
        }

        private List<StatModifier> GetModifiers(EStatValueType modifiedValueType)
        {
            switch (modifiedValueType)
            {
                case EStatValueType.Equipped: return equippedModifiers;
                case EStatValueType.Modified: return modifiers;
                case EStatValueType.Character:
                default: return null;
            }
        }

        public void DeleteModifier(StatModifier modifier)
        {
            List<StatModifier> modifierToDelete = GetModifiers(modifier.valueType);

            // Modifiers that were never stored, such as permanent ones, are ignored here.
            if (modifierToDelete != null && modifierToDelete.Contains(modifier))
            {
                modifier.UnApplyFrom(this);
                modifierToDelete.Remove(modifier);
                CalculateValue(modifier.valueType);
            }
        }

        public void ClearModifiers(EStatValueType valueType)
        {
            // valueType must be Equipped or Modified, because GetModifiers returns null for
            // Character.
            GetModifiers(valueType).Clear();
            // The modified layer is rebuilt directly because CalculateValue has no case for it.
            if (valueType == EStatValueType.Modified)
                CalculateModifiedValue();
            else
                CalculateValue(valueType);
        }

        public void ClearModifiers()
        {
            equippedModifiers.Clear();
            modifiers.Clear();
            // Rebuilds from the character value, so both higher layers lose every stored modifier
            // while linkers are still reapplied.
            CalculateValue(EStatValueType.Character);
        }

        public void AddLinker(StatLinker linker)
        {
            if (linker.IsNull())
            {
                Debug.LogError("#Stat# Trying to add a null linker");
                return;
            }
            // Linkers go into the modified-layer list and are reapplied on every rebuild of that
            // layer.
            linkers.Add(linker);
            linker.ApplyTo(this);
        }

        public void ClearLinkers()
        {
            // Iterates over a copy because RemoveLinker removes from the list being walked.
            foreach (var linker in linkers.ToArray())
            {
                RemoveLinker(linker);
            }
            linkers.Clear();
        }

        public void RemoveLinker(StatLinker linker)
        {
            if (linker.IsNull())
            {
                Debug.LogError("#Stat# Trying to remove a null linker");
                return;
            }

            if(linkers.Contains(linker))
            {
                linkers.Remove(linker);
                // The linker is reversed on its layer without triggering a rebuild.
                linker.UnApplyFrom(this);
            }
        }

        private List<StatLinker> GetLinkers(EStatValueType modifiedValueType)
        {
            switch (modifiedValueType)
            {
                case EStatValueType.Equipped: return equippedLinkers;
                case EStatValueType.Modified: return linkers;
                case EStatValueType.Character:
                default: return null;
            }
        }

        public UniRx.IObservable<float> Where(System.Func<float, bool> predicate)
        {
            return modifiedValue.Where(predicate);
        }

        public UniRx.IObservable<float> SubscribeOnValueChange()
        {
            return modifiedValue.AsObservable();
        }

        /// <summary>
        /// Emits only values lower than the previous one seen: with lastValue 100, a change to 80
        /// is emitted and stores 80, then 90 is not emitted but still stores 90.
        /// </summary>
        public UniRx.IObservable<float> OnValueDecreased()
        {
            return modifiedValue.Where(x =>
            {
                if (x < lastValue)
                {
                    lastValue = x;
                    return true;
                }
                lastValue = x;
                return false;
            });
        }
    }
}
