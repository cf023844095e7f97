using Zenject;

namespace zaltanix.video
{
    /// <summary>
    /// Binds the video ad system with the provider component and its settings asset.
    /// </summary>
    public class DIVideoAdInstaller : MonoInstaller
    {
        public VideoAdProvider videoAdProvider;
        public IronSourceSettings ironSourceSettings;

        public override void InstallBindings()
        {
            Container.Bind<IronSourceSettings>().FromInstance(ironSourceSettings).AsSingle();
            Container.Bind<VideoAdProvider>().FromInstance(videoAdProvider).AsSingle();
            Container.Bind<VideoAdSystem>().AsSingle();
        }
    }
}
