namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// The layers of a Stat, each built on the one before it: Character is the base, Equipped adds
	/// the equipped modifiers and linkers, Modified adds the others. Percentage and multiply
	/// modifiers read the layer before their own, so the order of the values matters.
	/// </summary>
	public enum EStatValueType
	{
		Character,
		Equipped,
		Modified
	}
}
