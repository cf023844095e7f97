/*
 * Registers the Android authentication system as the one shared IAuthenticationSystem for every
 * class that injects it.
 */
using Zaltanix.Core.Game.Authentication;
using Zenject;

namespace zaltanix.authentication
{
    public class DIAuthenticationSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IAuthenticationSystem>().To<AndroidAuthenticationSystem>().AsSingle();
        }
    }
}
