/*
 * Registers the scene's AudioSystem object with the Zenject container, so every injection of
 * AudioSystem receives that one cached instance.
 */
namespace Zaltanix.IdleMarket
{
    using Zaltanix.Core.Game.Audio;
    using Zenject;

    public class DIAudioSystemInstaller : MonoInstaller
    {
        public AudioSystem audioSystem;

        public override void InstallBindings()
        {
            Container.Bind<AudioSystem>().FromInstance(audioSystem).AsCached();
        }
    }
}
