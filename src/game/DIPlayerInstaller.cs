/*
 * Binds Player as a new instance for each resolve, and one shared PlayerWarehouse as the player
 * store.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.game
{
    public class DIPlayerInstaller : MonoInstaller<DIPlayerInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Player>();
            Container.Bind<IWarehouse<Player>>().To<PlayerWarehouse>().AsSingle();
        }
    }
}
