using zaltanix.corebase;
using Zenject;

namespace zaltanix.game
{
    public class DIPlayerInstaller : MonoInstaller<DIPlayerInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Player>();
        }
    }
}
