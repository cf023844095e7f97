/*
 * Binds item and inventory types: the models are created anew for each resolve, while ItemSystem
 * and the item and inventory warehouses are each one shared instance.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.game {
    public class DIItemInstaller : MonoInstaller<DIItemInstaller> {
        public override void InstallBindings() {
            Container.Bind<ItemDynamicModel>();
            Container.Bind<Item>();

            Container.Bind<ItemSystem>().AsSingle();

            Container.Bind<Inventory>();
            Container.Bind<IWarehouse<Item>>().To<ItemWarehouse>().AsSingle();
            Container.Bind<IWarehouse<Inventory>>().To<InventoryWarehouse>().AsSingle();
        }
    }
}
