using Zenject;

namespace Zaltanix.Core.Game.AssetsProviders {
	// binds AssetManager as the IAssetProvider of the game, with its atlas settings
	public class DIAssetProviderInstaller : MonoInstaller {
		public CustomAtlasSettings atlasSettings;

		public override void InstallBindings() {
			Container.Bind<CustomAtlasSettings>().FromInstance(atlasSettings);
			Container.BindAllInterfacesAndSelf<AssetManager>().To<AssetManager>().AsSingle();
		}
	}
}
