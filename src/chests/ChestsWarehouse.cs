/*
 * Holds chest models; ResolveReferences returns true for each, linking nothing.
 */
using zaltanix.corebase;

namespace zaltanix.chests
{
	public class ChestsWarehouse : DataWarehouse<ChestModel>
	{
		protected override bool ResolveReferences(ChestModel model)
		{
			return true;
		}
	}
}
