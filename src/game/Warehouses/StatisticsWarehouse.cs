/*
 * Stores Statistic models; ResolveReferences has nothing to link and reports success for each one.
 */
using Zaltanix.Frameworks.Statistics;
using zaltanix.corebase;

namespace Zaltanix.Game.Warehouses
{
    public class StatisticsWarehouse : DataWarehouse<Statistic>
    {
        protected override bool ResolveReferences(Statistic model)
        {
            return true;
        }
    }
}
