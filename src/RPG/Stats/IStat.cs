using System;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A value of a character (a Stat, the NullStat, or a decorator around one) that modifiers
	/// change and that can be observed.
	/// </summary>
	public interface IStat
	{
		StatType Type { get; }

		float GetValue(EStatValueType valueType);
		float GetBaseValue();
		float GetCurrentValue();

		void AddModifier(StatModifier modifier);
		void DeleteModifier(StatModifier modifier);
		void ClearModifiers();

		UniRx.IObservable<float> OnValueDecreased();
		UniRx.IObservable<float> SubscribeOnValueChange();
		UniRx.IObservable<float> Where(Func<float, bool> predicate);
	}
}
