/*
 * Inventory warehouse whose ResolveReferences returns true for every inventory, changing nothing.
 */
namespace zaltanix.corebase
{
	public class InventoryWarehouse : DataWarehouse<Inventory>
	{
		protected override bool ResolveReferences(Inventory model)
		{
			return true;
		}
	}
}
