/*
 * Base class of the provider chain: each provider holds the next one and forwards what it cannot
 * serve.
 */
using UnityEngine;
using System;
namespace Zaltanix.Core.Game.AssetsProviders {
	abstract class AssetProvider: IAssetProvider {
		protected AssetProvider nextProvider;

		public AssetProvider(AssetProvider nextProvider = null) {
			this.nextProvider = nextProvider;
		}
		/// <summary>
		/// This property is write-only, so links can be set after construction.
		/// </summary>
		public AssetProvider NextProvider { set => nextProvider = value; }

		abstract public void Dispose();
		abstract public T ProvideResourceByName<T>(string name, bool closeBundle,CleanType cleanType) where T: UnityEngine.Object;

		abstract public bool UnloadResource(string name);
	}
}
