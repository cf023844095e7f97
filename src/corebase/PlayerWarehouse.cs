/*
 * Player warehouse whose ResolveReferences returns true for every player, changing nothing.
 */
namespace zaltanix.corebase
{
	public class PlayerWarehouse : DataWarehouse<Player>
	{
		protected override bool ResolveReferences(Player model)
		{
			return true;
		}
	}
}
