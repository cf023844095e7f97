/*
 * Builds Stat objects with a base value and applies modifiers from StatModifierFactory. It then
 * checks the values of the Character, Equipped and current layers, the lockers that wrap a stat
 * behind IStat, and linkers that add part of another stat. Each test creates its own stats and
 * shares only the factory. Values are read straight after each add, delete, clear or SetValue, and
 * the expected numbers show the stat recomputed at once.
 */
using System.Collections.Generic;
using UniRx;
using Zaltanix.RPG.Stats;
using Zaltanix.RPG.Stats.Linking;
using Xunit;

namespace Tests {
    // the RPG stats of the characters: the layers of a stat with the modifiers, the lockers that keep a stat between 0
    // and its base, and the linkers that feed a stat from another one
    public class StatsTests {
        /// <summary>
        /// Only creates and parses modifiers; one factory serves all the tests of an instance.
        /// </summary>
        private readonly StatModifierFactory _modifiers = new StatModifierFactory();

        [Fact]
        public void ModifiersBuildTheEquippedAndModifiedLayersOverTheCharacterValue() {
            Stat maxHp = new Stat(StatType.MAX_HP, 100);
            List<float> seen = new List<float>();
            // The first value, 100, arrives on subscribing: seven values are seen for six changes.
            maxHp.SubscribeOnValueChange().Subscribe(seen.Add);

            // The ring goes on the Equipped layer, so Equipped becomes 100 + 20 = 120 while
            // Character stays 100.
            maxHp.AddModifier(_modifiers.CreateAddModifier(StatType.MAX_HP, "ring", 20, false, EStatValueType.Equipped));
            StatModifier percentage = _modifiers.Parse("%50", StatType.MAX_HP, false);
            maxHp.AddModifier(percentage);
            // The numbers fit each Modified-layer modifier adding its share of the Equipped value:
            // "%50" adds 60 and "*0.5" adds 60, so 120 + 60 + 60 = 240, and deleting the
            // percentage leaves 180.
            maxHp.AddModifier(_modifiers.Parse("*0.5", StatType.MAX_HP, false));
            Assert.Equal(new[] { 100f, 120f, 240f }, new[] { maxHp.GetValue(EStatValueType.Character), maxHp.GetValue(EStatValueType.Equipped), maxHp.GetCurrentValue() });

            maxHp.DeleteModifier(percentage);
            Assert.Equal(180f, maxHp.GetCurrentValue());
            // a new base rebuilds both layers with the modifiers still held
            maxHp.SetValue(EStatValueType.Character, 200);
            // With a base of 200, Equipped is 220 and "*0.5" adds 110, giving 330.
            Assert.Equal(330f, maxHp.GetCurrentValue());
            maxHp.ClearModifiers();
            Assert.Equal(200f, maxHp.GetCurrentValue());
            // subscribers see each final value once, none of the rebuilds' steps
            Assert.Equal(new[] { 100f, 120f, 180f, 240f, 180f, 330f, 200f }, seen);

            // An unparseable text gives the shared StatModifier.NullModifier instance.
            Assert.Same(StatModifier.NullModifier, _modifiers.Parse("much", StatType.MAX_HP, false));
            StatsCollection stats = new StatsCollection(maxHp);
            stats.AddModifier(_modifiers.CreateAddModifier(StatType.HP, "potion", 5));
            // The collection holds only MAX_HP, and HP still reads 0 after the +5 potion.
            Assert.Equal(0f, stats.GetStat(StatType.HP).GetCurrentValue());
            stats.AddModifier(_modifiers.CreateSubModifier(StatType.MAX_HP, "curse", 50));
            // The curse subtracts 50 from MAX_HP's cleared value of 200, giving 150.
            Assert.Equal(150f, stats.GetStat(StatType.MAX_HP).GetCurrentValue());
        }

        /// <summary>
        /// ClearModifiers(EStatValueType.Modified) drops the potion and leaves 100. A
        /// Character-layer modifier changes the base itself, so deleting it afterwards does not
        /// take the 5 back: 100 + 5 = 105.
        /// </summary>
        [Fact]
        public void ClearingTheModifiedLayerRebuildsItAndACharacterModifierChangesTheBase() {
            Stat hp = new Stat(StatType.HP, 100);
            hp.AddModifier(_modifiers.CreateAddModifier(StatType.HP, "potion", 20));
            hp.ClearModifiers(EStatValueType.Modified);
            Assert.Equal(100f, hp.GetCurrentValue());

            StatModifier training = _modifiers.CreateAddModifier(StatType.HP, "training", 5, false, EStatValueType.Character);
            hp.AddModifier(training);
            hp.DeleteModifier(training);
            Assert.Equal(105f, hp.GetCurrentValue());
        }

        /// <summary>
        /// Under the max-and-min locker, -30 gives 70, +50 would give 120 and stops at 100,
        /// deleting the potion drops back to 70, and -500 stops at 0. Every fall is reported on
        /// OnValueDecreased, including the return from 100 to 70, hence 70, 70, 0.
        /// </summary>
        [Fact]
        public void TheMaxAndMinLockerKeepsTheStatBetweenZeroAndItsBase() {
            Stat hp = new Stat(StatType.HP, 100);
            IStat locked = new MaxAndMinStatLockerDecorator(hp);
            List<float> decreases = new List<float>();
            locked.OnValueDecreased().Subscribe(decreases.Add);

            locked.AddModifier(_modifiers.CreateSubModifier(StatType.HP, "hit", 30));
            StatModifier potion = _modifiers.CreateAddModifier(StatType.HP, "potion", 50);
            locked.AddModifier(potion);
            Assert.Equal(100f, locked.GetCurrentValue());
            locked.DeleteModifier(potion);
            Assert.Equal(70f, locked.GetCurrentValue());
            locked.AddModifier(_modifiers.CreateSubModifier(StatType.HP, "fall", 500));
            Assert.Equal(0f, locked.GetCurrentValue());
            Assert.Equal(new[] { 70f, 70f, 0f }, decreases);

            // Max-only locker: 10 - 4 = 6, and the multiplier pushes the value above 10, where it
            // is held at 10.
            IStat capped = new MaxStatLockerDecorator(new Stat(StatType.HP, 10));
            capped.AddModifier(_modifiers.CreateSubModifier(StatType.HP, "hit", 4));
            capped.AddModifier(_modifiers.CreateMultModifier(StatType.HP, "double", 1));
            Assert.Equal(10f, capped.GetCurrentValue());

            // a percentage of the base, added to a hurt stat, stops at the base too
            foreach(IStat healed in new IStat[] { new MaxStatLockerDecorator(new Stat(StatType.HP, 10)), new MaxAndMinStatLockerDecorator(new Stat(StatType.HP, 10)) }) {
                healed.AddModifier(_modifiers.CreateSubModifier(StatType.HP, "hit", 4));
                // Half of the base 10 adds 5: 6 + 5 = 11, held at 10 under both lockers.
                healed.AddModifier(_modifiers.Parse("%50", StatType.HP, false));
                Assert.Equal(10f, healed.GetCurrentValue());
            }
        }

        /// <summary>
        /// For each of the three lockers, adding the 30 hit and then deleting it must restore
        /// exactly 100.
        /// </summary>
        [Fact]
        public void ALockerRemovesAModifierItLeftUncorrectedAndTheMinLockerStopsAtItsMinimum() {
            StatModifier hit = _modifiers.CreateSubModifier(StatType.HP, "hit", 30);
            foreach(IStat locked in new IStat[] { new MaxAndMinStatLockerDecorator(new Stat(StatType.HP, 100)), new MaxStatLockerDecorator(new Stat(StatType.HP, 100)), new MinStatLockerDecorator(new Stat(StatType.HP, 100), 0) }) {
                locked.AddModifier(hit);
                locked.DeleteModifier(hit);
                Assert.Equal(100f, locked.GetCurrentValue());
            }

            // With a minimum of 20, 100 - 500 stops at 20 instead of 0.
            IStat floored = new MinStatLockerDecorator(new Stat(StatType.HP, 100), 20);
            floored.AddModifier(_modifiers.CreateSubModifier(StatType.HP, "fall", 500));
            Assert.Equal(20f, floored.GetCurrentValue());
        }

        /// <summary>
        /// Half of MAX_HP 15 is 7.5, truncated to 7, so HP reads 107. After MAX_HP becomes 21 and
        /// HP's base is set again, the rebuild reapplies the linker: 10.5 becomes 10, giving 110.
        /// </summary>
        [Fact]
        public void ALinkerAddsTheRatioOfTheLinkedStatTruncatedAndIsReappliedOnRebuilds() {
            Stat maxHp = new Stat(StatType.MAX_HP, 15);
            Stat hp = new Stat(StatType.HP, 100);
            StatLinker linker = new RatioBasedLinker(maxHp, 0.5f);

            hp.AddLinker(linker);
            Assert.Equal(107f, hp.GetCurrentValue());
            maxHp.SetValue(EStatValueType.Character, 21);
            hp.SetValue(EStatValueType.Character, 100);
            Assert.Equal(110f, hp.GetCurrentValue());
            hp.RemoveLinker(linker);
            Assert.Equal(100f, hp.GetCurrentValue());

            // Truncation goes toward zero: half of -15 is -7.5, which becomes -7, so HP reads 93
            // rather than 92.
            maxHp.SetValue(EStatValueType.Character, -15);
            hp.AddLinker(new RatioBasedLinker(maxHp, 0.5f));
            Assert.Equal(93f, hp.GetCurrentValue());
            hp.ClearLinkers();
            Assert.Equal(100f, hp.GetCurrentValue());
        }
    }
}
