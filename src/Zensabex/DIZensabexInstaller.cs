/*
 * Registers the scene's ZensabexSystem as one shared instance and binds the three request classes
 * with no scope, so each Resolve in ZensabexSystem gets a new request object.
 */
namespace Zaltanix.Zensabex
{
    using Zenject;

    public class DIZensabexInstaller : MonoInstaller
    {
        public ZensabexSystem zensabexSystem;

        public override void InstallBindings()
        {
            Container.Bind<ZensabexSystem>().FromInstance(zensabexSystem).AsSingle();
            Container.Bind<CallZensabexRegisterClick>();
            Container.Bind<CallZensabexRegisterClickInstall>();
            Container.Bind<CallZensabexRegisterImpression>();
        }
    }
}
