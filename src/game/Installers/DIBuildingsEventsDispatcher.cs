/*
 * Registers BuildingsEventsDispatcher under its own type and as IInitializable and ITickable, the
 * interfaces Zenject uses to call Initialize at startup and Tick every frame.
 */
using Zaltanix.Core.Game.Base.Events;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIBuildingsEventsDispatcher : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<IInitializable>().To<BuildingsEventsDispatcher>().AsSingle();
            Container.Bind<ITickable>().To<BuildingsEventsDispatcher>().AsSingle();
        }    
    }
}
