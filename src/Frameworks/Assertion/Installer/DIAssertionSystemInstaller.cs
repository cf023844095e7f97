/*
 * Binds one shared AssertionSystem under each of its interfaces and under its own type, so each of
 * them resolves to the same instance.
 */
using Zaltanix.Frameworks.Assertion.Systems;
using Zenject;

namespace Zaltanix.Frameworks.Assertion.Installer
{
    public class DIAssertionSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesAndSelf<AssertionSystem>().To<AssertionSystem>().AsSingle();
        }
    }
}
