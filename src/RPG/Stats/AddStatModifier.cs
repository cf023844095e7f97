/*
 * Modifier that shifts one value layer of a stat by a fixed amount. Applying adds value to the
 * layer chosen by valueType and unapplying subtracts the same amount, so the two cancel exactly.
 */
namespace Zaltanix.RPG.Stats
{
    public class AddStatModifier : StatModifier
    {
        internal AddStatModifier(StatType type, string id, float value, bool permanent = false, EStatValueType valueType = EStatValueType.Modified) 
            : base(type, id, value, permanent, valueType)
        {
        }

        public override void ApplyTo(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) + value);
        }

        public override void UnApplyFrom(Stat stat)
        {
            stat.InternalSetValue(valueType, stat.GetValue(valueType) - value);
        }
    }
}
