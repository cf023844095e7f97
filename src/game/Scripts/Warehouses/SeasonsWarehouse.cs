/*
 * Stores seasons and, when resolving one, attaches every stored reward whose Id starts with that
 * season's PrizesPrefix.
 */
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace Zaltanix.Game.Scripts.Warehouses
{
    public class SeasonsWarehouse : DataWarehouse<ISeason>
    {
        [Inject]
        private IWarehouse<ISeasonReward> _seasonsWarehouse;

        protected override bool ResolveReferences(ISeason model)
        {
            // Each item here is a reward. The match is ordinal, so prefix "s1_" takes "s1_gold"
            // but not "S1_gold", and an empty prefix takes every reward; the HasReward check stops
            // repeated resolution from adding a reward twice.
            foreach (var season in _seasonsWarehouse)
            {
                if(season.Id.StartsWith(model.PrizesPrefix, System.StringComparison.Ordinal) && !model.HasReward(season))
                {
                    model.AddReward(season);
                }
            }
            
            return true;
        }
    }
}
