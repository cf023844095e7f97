/*
 * Adds the feature components to the kernel root. Each installer is added to the kernel root, gets
 * its settings loaded from Resources or a component on a new child object, and is appended to the
 * root SceneContext's installers. The two task methods only add tasks: one to the object passed in
 * for returning from the background, and two to the kernel root.
 */
using Zaltanix.Analytics.Settings;
using Zaltanix.Core.Analytics;
using Zaltanix.Frameworks.Assertion.Installer;
using Zaltanix.IdleMarket.Tasks;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Zensabex;
using zaltanix.game.Achievements;
using zaltanix.input;
using zaltanix.video;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Host {
    // the part of the kernel root with analytics, video ads, assertions, achievements, the input
    // module and cross-promotion, and the boot tasks that start analytics and video ads
    public static partial class SplashScene {
        static partial void FeaturesRoot(GameObject kernelRoot, SceneContext rootContext) {
            // The input module goes on the same child object as the EventSystem, which is where
            // Unity's EventSystem picks up its input modules.
            GameObject eventSystem = SceneObjects.AddChild(kernelRoot, "EventSystem");
            eventSystem.AddComponent<EventSystem>();
            DIInputInstaller inputInstaller = kernelRoot.AddComponent<DIInputInstaller>();
            inputInstaller.inputModule = eventSystem.AddComponent<FilteredInputModule>();
            rootContext.Installers.Add(inputInstaller);

            DIAnalyticsControllerInstaller analyticsInstaller = kernelRoot.AddComponent<DIAnalyticsControllerInstaller>();
            analyticsInstaller.analyticsSettings = Resources.Load<AnalyticsSettings>("AnalyticsSettings");
            analyticsInstaller.appsFlyerSettings = Resources.Load<AppsFlyerSettings>("AppsFlyerSettings");
            rootContext.Installers.Add(analyticsInstaller);
            // These two components are added to the kernel root but are not listed among the
            // installers.
            kernelRoot.AddComponent<InitializeAnalytics>();
            kernelRoot.AddComponent<InitializeFacebook>();

            rootContext.Installers.Add(kernelRoot.AddComponent<DIAssertionSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DiAchievementSystemInstallerExampe>());

            DIVideoAdInstaller videoInstaller = kernelRoot.AddComponent<DIVideoAdInstaller>();
            // The video provider and the cross-promotion system each get their own child object,
            // while their installers stay on the kernel root.
            videoInstaller.videoAdProvider = SceneObjects.AddChild(kernelRoot, "VideoAds").AddComponent<IronSourceVideoProvider>();
            videoInstaller.ironSourceSettings = Resources.Load<IronSourceSettings>("IronSourceSettings");
            rootContext.Installers.Add(videoInstaller);

            DIZensabexInstaller zensabexInstaller = kernelRoot.AddComponent<DIZensabexInstaller>();
            zensabexInstaller.zensabexSystem = SceneObjects.AddChild(kernelRoot, "Zensabex").AddComponent<ZensabexSystem>();
            rootContext.Installers.Add(zensabexInstaller);
        }

        // when the game comes back from the background within the limits, its session is refreshed
        static partial void FeaturesReturnTasks(GameObject returnTasks) {
            SceneObjects.AddTask<TaskRefreshSession>(returnTasks);
        }

        static partial void FeaturesBootTasks(GameObject kernelRoot) {
            // Both boot tasks go onto the kernel root itself, analytics first, then video ads.
            SceneObjects.AddTask<TaskInitAnalytics>(kernelRoot);
            SceneObjects.AddTask<TaskInitVideoAds>(kernelRoot);
        }
    }
}
