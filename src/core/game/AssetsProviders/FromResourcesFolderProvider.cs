/*
 * Loads assets with Resources.Load and hands a missing name to the next provider, if one is set.
 * Unloading is only delegated and returns false at the end of the chain.
 */
using UnityEngine;
namespace Zaltanix.Core.Game.AssetsProviders {
	class FromResourcesFolderProvider : AssetProvider {
		public FromResourcesFolderProvider(AssetProvider next) : base(next) {
		}

		public override void Dispose() {
		}

		public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type) {
			T loaded = Resources.Load<T>(name);
			if (loaded == null && nextProvider != null) {
				return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
			}
			return loaded;
		}

		public override bool UnloadResource(string name) {
			if (nextProvider == null) {
				return false;
			}
			return nextProvider.UnloadResource(name);
		}
	}
}
