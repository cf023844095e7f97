/*
 * Stores Progress models; ResolveReferences has nothing to link and reports success for each one.
 */
using Zaltanix.Core.Game.Base.Model.Progress;
using zaltanix.corebase;

namespace Zaltanix.Game.Warehouses
{
    public class ProgressWarehouse : DataWarehouse<Progress>
    {
        protected override bool ResolveReferences(Progress model)
        {
            return true;
        }
    }
}
