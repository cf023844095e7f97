/*
 * Builds concrete modifiers, either directly by kind or by parsing a short text form.
 */
using UnityEngine;
using System;

namespace Zaltanix.RPG.Stats
{
    public class StatModifierFactory
    {
        public StatModifier CreateAddModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            return new AddStatModifier(type, id, value, permanent, valueType);
        }

        public StatModifier CreateMultModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            return new MultiplyStatModifier(type, id, value, permanent, valueType);
        }

        public StatModifier CreateSubModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            // Subtraction is an add modifier with the value negated: 5 becomes -5.
            return new AddStatModifier(type, id, -value, permanent, valueType);
        }

        public StatModifier CreateSubMultModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified)
        {
            // Likewise builds a multiply modifier with the negated value.
            return new MultiplyStatModifier(type, id, -value, permanent, valueType);
        }

        /// <summary>
        /// A leading "%" chooses a percentage modifier, plain or rounded depending on the round
        /// flag, "*" chooses a multiply modifier and anything else an add modifier. Percentage
        /// modifiers always use the modified layer whatever valueType says, and every parsed
        /// modifier gets an empty ID.
        /// </summary>
        public StatModifier Parse(string v, StatType type, bool permanent, bool round = false, EStatValueType valueType = EStatValueType.Modified)
        {
            v = v.ToLower();
            string stringValue = "";
            string operation = "";
            if (v.StartsWith("%"))
            {
                operation = "%";
                stringValue = v.Substring(1);
            }

            else if (v.StartsWith("*"))
            {
                operation = "*";
                stringValue = v.Substring(1);
            }
            else
            {
                stringValue = v;
            }

            float value;
            // float.TryParse uses the current culture. "*1.5" yields a multiply of 1.5, "%20" a
            // percentage of 20 and "-3" an add of -3, while text that does not parse, such as
            // "*x", returns NullModifier.
            if (float.TryParse(stringValue, out value))
            {
                if (operation.Equals("%") && !round)
                    return new PercentageStatModifier(type, "", value, permanent, EStatValueType.Modified);
                else if (operation.Equals("%") && round)
                    return new RoundedPercentageStatModifier(type, "", value, permanent, EStatValueType.Modified);
                else if (operation.Equals("*"))
                    return new MultiplyStatModifier(type, "", value, permanent, valueType);
                else
                    return new AddStatModifier(type, "", value, permanent, valueType);
            }

            return StatModifier.NullModifier;
        }
    }
}
