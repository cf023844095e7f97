using zaltanix.authentication;
using zaltanix.game;
using zaltanix.game.remotepush;
using Zaltanix.Assets.Game.Scripts.Installers;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Frameworks.Statistics;
using Zaltanix.Game.Installers;
using UnityEngine;
using Zenject;

namespace Host {
    // the part of the kernel root with the server features' systems (quests, chests, inbox,
    // friends, seasons, statistics, funnel, gacha spins, social sign-in), the warehouses the splash's
    // TaskInitWarehouses fills (items, inventories, players, arenas) and the remote push token request
    public static partial class SplashScene {
        static partial void FrameworkRoot(GameObject kernelRoot, SceneContext rootContext) {
            rootContext.Installers.Add(kernelRoot.AddComponent<DIQuestsSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIChestInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIBuildingsEventsDispatcher>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIInboxSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIFriendSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DISeasonsInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIStatisticsSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIGachaInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIAuthenticationSystemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIItemInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIPlayerInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DIArenaInstaller>());
            rootContext.ScriptableObjectInstallers.Add(Resources.Load<FunnelSystemInstaller>("FunnelSettingsInstaller"));

            SceneObjects.AddChild(kernelRoot, "RemotePush").AddComponent<PushTokenRRequestService>();
        }
    }
}
