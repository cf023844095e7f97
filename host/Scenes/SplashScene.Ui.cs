using zaltanix.inapp;
using Zaltanix.Game.Installers;
using UnityEngine;
using Zenject;

namespace Host {
    public static partial class SplashScene {
        // the in-app purchases and the sales live in the root container: the splash's TaskInitWarehouses fills
        // the sales, and the game scene's menus buy through them
        static partial void UiRoot(GameObject kernelRoot, SceneContext rootContext) {
            rootContext.Installers.Add(kernelRoot.AddComponent<DIInAppInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DISalesInstaller>());
        }
    }
}
