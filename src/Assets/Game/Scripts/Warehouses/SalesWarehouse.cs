/*
 * Stores sale models and, while resolving references, links each sale that names an in-app product
 * to that product's definition in the static game model.
 */
using Zaltanix.Core.Game.Base.Model.Sales;
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Warehouses
{
    public class SalesWarehouse : DataWarehouse<ISale>
    {
        [Inject]
        private IGameStaticModel _gameStaticModel;

        protected override bool ResolveReferences(ISale model)
        {
            // A null or empty InAppId needs no link and passes; an id the static model does not
            // know makes resolution return false with InApp left unset.
            if(!string.IsNullOrEmpty(model.InAppId))
            {
                var staticModel = _gameStaticModel.GetInApp(model.InAppId);
                if(staticModel == null) return false;
                model.InApp = staticModel;
            }

            return true;
        }
    }    
}
