using Zaltanix.RPG.Stats.Linking;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A stat whose value other stats feed through linkers.
	/// </summary>
	public interface IStatLinkable
	{
		void AddLinker(StatLinker linker);
		void RemoveLinker(StatLinker linker);
		void ClearLinkers();
	}
}
