using zaltanix.corebase;
using Zenject;

namespace zaltanix.game {
    public class DIItemInstaller : MonoInstaller<DIItemInstaller> {
        public override void InstallBindings() {
            Container.Bind<ItemDynamicModel>();
            Container.Bind<Item>();

            Container.Bind<ItemSystem>().AsSingle();

            Container.Bind<Inventory>();
        }
    }
}
