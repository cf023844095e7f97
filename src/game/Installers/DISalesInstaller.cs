/*
 * Registers sales: a shared SalesSystem, the sales and incremental sales warehouses under all
 * their interfaces, and factories that create Sale and IncrementalSale objects typed as ISale and
 * IIncrementalSale.
 */
using Zaltanix.Assets.Game.Scripts.Warehouses;
using Zaltanix.Core.Game.Base.Model.IncrementalSales;
using Zaltanix.Core.Game.Base.Model.Sales;
using zaltanix.inapp;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DISalesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<SalesSystem>().To<SalesSystem>().AsSingle();
            // SalesWarehouse has an injected IGameStaticModel field, so that model must be bound
            // in this or a parent container.
            Container.BindAllInterfacesAndSelf<SalesWarehouse>().To<SalesWarehouse>().AsSingle();
            Container.BindFactory<ISale, SaleFactory>().To<Sale>();
            
            Container.BindAllInterfacesAndSelf<IncrementalSalesWarehouse>().To<IncrementalSalesWarehouse>().AsSingle();
            Container.BindFactory<IIncrementalSale, IncrementalSaleFactory>().To<IncrementalSale>();
        }
    }
}
