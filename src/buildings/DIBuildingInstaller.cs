/*
 * Binds the building types into Zenject: one BuildingsController created by this installer, a
 * shared BuildingSystem, and BuildingWarehouse as the building store.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.buildings
{
    public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
    {
        public override void InstallBindings()
        {
            // No scope is given, so Zenject creates a new Building on each resolve.
            Container.Bind<Building>();
            Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();

            Container.Bind<BuildingSystem>().AsSingle();
            Container.Bind<IWarehouse<Building>>().To<BuildingWarehouse>().AsSingle();
        }

        BuildingsController _buildings = new BuildingsController();
    }
}
