/*
 * Zenject installer binding the arena warehouse interface to one shared ArenaWarehouse.
 */
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.game
{
    public class DIArenaInstaller : MonoInstaller<DIArenaInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<IWarehouse<Arena>>().To<ArenaWarehouse>().AsSingle();
        }
    }
}
