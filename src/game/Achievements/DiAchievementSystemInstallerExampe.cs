/*
 * Chooses which platform lookup serves IAchievementsContainer. Each override binds the interface
 * to one concrete container as a single shared instance.
 */
using Zaltanix.Frameworks.Achievements.Installer;
using Zaltanix.Frameworks.Achievements.Model;

namespace zaltanix.game.Achievements
{
    public class DiAchievementSystemInstallerExampe : DiAchievementSystemInstaller
    {
        protected override void InstallAndroidContainer()
        {
            // AsSingle means every consumer resolved from this container receives the same lookup
            // object.
            Container.Bind<IAchievementsContainer>().To<AndroidAchievementsContainer>().AsSingle();
        }

        protected override void InstalliOSContainer()
        {
            Container.Bind<IAchievementsContainer>().To<iOSAchievementsContainer>().AsSingle();
        }
    }

}
