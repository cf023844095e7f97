/*
 * Base for changes applied to a Stat and later reversed, each tagged with the stat type it
 * targets, an ID, the value layer it writes and whether it is permanent. NullModifier applies
 * nothing and is what the factory returns when parsing fails.
 */
using UnityEngine;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
namespace Zaltanix.RPG.Stats
{
    public abstract class StatModifier
    {
        protected float value;

        public static StatModifier NullModifier = new NullModifier();

        public StatType type { get; private set; }
        public float GetValue() { return value; }

        public string ID { get; private set; }

        public EStatValueType valueType { get; private set; }

        public bool IsPermanent { get; private set; }

        /// <summary>
        /// The constructor is internal, so subclasses can only be declared inside this assembly.
        /// </summary>
        internal StatModifier(StatType type, string id, float value, bool permanent, EStatValueType valueType = EStatValueType.Modified)
        {
            this.type = type;
            this.value = value;
            this.ID = id;
            this.valueType = valueType;
            this.IsPermanent = permanent;
        }

        public abstract void ApplyTo(Stat stat);

        public abstract void UnApplyFrom(Stat stat);
    }

    class NullModifier : StatModifier
    {
        internal NullModifier() : base(StatType.NONE, "null modifier", 0.0f, false) { }

        public override void ApplyTo(Stat stat) { }

        public override void UnApplyFrom(Stat stat) { }
    }
}
