using zaltanix.inapp;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Game.Installers;
using UnityEngine;
using Zenject;

namespace Host {
    public static partial class SplashScene {
        // what the menus of every scene resolve from the root container: the assets by name (the atlas asset
        // "SpriteAtlas" is empty, so sprites come from Resources as blank placeholders), the UI colours, the
        // in-app purchases and the sales (the splash's TaskInitWarehouses fills them)
        static partial void UiRoot(GameObject kernelRoot, SceneContext rootContext) {
            DIAssetProviderInstaller assets = kernelRoot.AddComponent<DIAssetProviderInstaller>();
            assets.atlasSettings = ScriptableObject.CreateInstance<CustomAtlasSettings>();
            rootContext.Installers.Add(assets);

            DIColorLibraryInstaller colors = kernelRoot.AddComponent<DIColorLibraryInstaller>();
            colors.colorLibrary = Resources.Load<ColorLibrary>("ColorLibrary");
            rootContext.Installers.Add(colors);

            rootContext.Installers.Add(kernelRoot.AddComponent<DIInAppInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DISalesInstaller>());
        }
    }
}
