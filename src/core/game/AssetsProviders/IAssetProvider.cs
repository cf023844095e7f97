using System;

namespace Zaltanix.Core.Game.AssetsProviders {
	// finds an asset (sprite, prefab, …) by name in bundles, atlases or the Resources folder
	public interface IAssetProvider : IDisposable {
		T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object;
		bool UnloadResource(string name);
	}
}
