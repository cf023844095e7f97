using Zaltanix.Frameworks.Achievements.Systems;
using Zenject;

namespace Zaltanix.Frameworks.Achievements.Installer
{
    /// <summary>
    /// Binds the achievement system and the container of the platform the game is built for.
    /// </summary>
    public abstract class DiAchievementSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IAchievementSystem>().To<AchievementSystem>().AsSingle();

#if UNITY_IOS
            InstalliOSContainer();
#else
            InstallAndroidContainer();
#endif
        }

        protected abstract void InstallAndroidContainer();

        protected abstract void InstalliOSContainer();
    }
}
