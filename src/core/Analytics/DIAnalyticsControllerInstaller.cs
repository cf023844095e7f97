/*
 * Registers the analytics providers, the AppsFlyer settings and one AnalyticsController in the
 * dependency container. The controller is exposed through all of its interfaces. AnalyticsSettings
 * is bound last.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Analytics.Settings;

namespace Zaltanix.Core.Analytics
{
    public class DIAnalyticsControllerInstaller : MonoInstaller
    {
        public AnalyticsSettings analyticsSettings;
        public AppsFlyerSettings appsFlyerSettings;

        public override void InstallBindings()
        {
            Container.Bind<GameAnalyticsProvider>().AsSingle();
            Container.Bind<FacebookAnalyticsProvider>().AsSingle();
            Container.Bind<AppsFlyerAnalyticsProvider>().AsSingle();
            Container.Bind<AppsFlyerSettings>().FromInstance(appsFlyerSettings).AsSingle();
            Container.Bind<EditorAnalyticsProvider>().AsSingle();

            // Binding every interface makes each interface the controller implements resolve to
            // the same single instance.
            Container.BindAllInterfaces<AnalyticsController>().To<AnalyticsController>().AsSingle();

            BindAnalyticsSettings();
        }

        private void BindAnalyticsSettings()
        {
            // In the editor or a debug build, settings from a SettingsHack object in the scene win
            // over the inspector field. The early return keeps AnalyticsSettings from being bound
            // a second time.
            if(Application.isEditor || Debug.isDebugBuild)
            {
                SettingsHack debugSettings = GameObject.FindObjectOfType<SettingsHack>();
                if(debugSettings != null && debugSettings.analyticsSettings != null)
                {
                    Container.Bind<AnalyticsSettings>().FromInstance(debugSettings.analyticsSettings).AsSingle();
                    return;
                }
            }

            Container.Bind<AnalyticsSettings>().FromInstance(analyticsSettings).AsSingle();
        }
    }
}
