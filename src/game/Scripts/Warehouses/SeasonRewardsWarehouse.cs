/*
 * Stores season reward models; rewards have nothing to link, so ResolveReferences always returns
 * true.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using zaltanix.corebase;

namespace Zaltanix.Game.Scripts.Warehouses
{
    public class SeasonRewardsWarehouse : DataWarehouse<ISeasonReward>
    {
        protected override bool ResolveReferences(ISeasonReward model)
        {
            return true;
        }
    }
}
