/*
 * Stores incremental sale models in a DataWarehouse; ResolveReferences has nothing to link and
 * reports success for every model.
 */
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
    public class IncrementalSalesWarehouse : DataWarehouse<IIncrementalSale>
    {
        protected override bool ResolveReferences(IIncrementalSale model)
        {
            return true;
        }
    }    
}
