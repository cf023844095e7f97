/*
 * Creates the single CoreInBoxSystem as soon as the container starts instead of on first
 * injection.
 */
using Zaltanix.Core.Game.Base.Systems;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIInboxSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<CoreInBoxSystem>().AsSingle().NonLazy();
        }
    }
}
