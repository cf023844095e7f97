/*
 * Keeps clan models in a data warehouse; resolving a model's references always succeeds.
 */
using zaltanix.corebase;
using Zaltanix.Frameworks.Clans.Model;

namespace Zaltanix.Frameworks.Clans.Warehouses
{
    public class ClanWarehouse : DataWarehouse<IClan>
    {
        protected override bool ResolveReferences(IClan model)
        {
            return true;
        }
    }
}
