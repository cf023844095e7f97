using Zenject;

namespace zaltanix.input
{
    /// <summary>
    /// Binds the scene's input module, whose filter the tutorial, the popups and the tappable
    /// world objects read.
    /// </summary>
    public class DIInputInstaller : MonoInstaller
    {
        public FilteredInputModule inputModule;

        public override void InstallBindings()
        {
            Container.Bind<FilteredInputModule>().FromInstance(inputModule).AsSingle();
        }
    }
}
