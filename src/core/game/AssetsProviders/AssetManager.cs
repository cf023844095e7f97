/*
 * Builds and owns a chain of asset providers and serves every request through its head, the bundle
 * provider. A lookup falls from bundles, to Unity SpriteAtlas assets, to the Resources-folder
 * Atlas when one exists, and last to Resources.Load; each provider passes the request on when it
 * finds nothing. Unload requests travel down the same chain. Dispose releases the Resources and
 * bundle providers.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Core.Game.Kernel.Event;

namespace Zaltanix.Core.Game.AssetsProviders {
	public class AssetManager : IAssetProvider, IDisposable, IProvideFromAtlas {
		IMessageBus bus;
		IGameStaticModel staticModel;
		AssetProvider nextProvider;
		FromResourcesFolderProvider resourcesProvider;

		FromBundleProvider bundleProvider;

		FromAtlasProvider atlasProvider;
		FromUnityNewAtlasSystemProvider newSystemAtlasProvider;
		[Inject]
		public AssetManager(IMessageBus bus, IGameStaticModel staticModel, CustomAtlasSettings atlasSettings) {
			this.bus = bus;
			resourcesProvider = new FromResourcesFolderProvider(null);
			// Whether a Resources atlas named SpriteAtlas exists decides the shape of the chain.
			// With it, the order is bundle, new-system atlases, Atlas, Resources; without it, the
			// order is bundle, new-system atlases, Resources.
			Atlas loadedAtlasFromResources = resourcesProvider.ProvideResourceByName<Atlas>("SpriteAtlas", false, CleanType.MANUAL);
			bundleProvider = new FromBundleProvider(null, bus, staticModel);
			if (loadedAtlasFromResources != null) {
				loadedAtlasFromResources.Setup();
				atlasProvider = new FromAtlasProvider(resourcesProvider, loadedAtlasFromResources);
				// CreateAtlases runs before bundleProvider gets its next link. An atlas missing
				// from the bundles therefore yields null and is skipped, instead of falling
				// through the chain.
				List<SpriteAtlas> createdAtlases = CreateAtlases(atlasSettings);
				newSystemAtlasProvider = new FromUnityNewAtlasSystemProvider(null, createdAtlases);
				newSystemAtlasProvider.NextProvider = atlasProvider;
				bundleProvider.NextProvider = newSystemAtlasProvider;
			} else {
				List<SpriteAtlas> createdAtlases = CreateAtlases(atlasSettings);
				newSystemAtlasProvider = new FromUnityNewAtlasSystemProvider(resourcesProvider, createdAtlases);
				bundleProvider.NextProvider = newSystemAtlasProvider;
				Debug.LogError("#AssetManager# Atlas is not created!");
			}

			nextProvider = bundleProvider;
			this.staticModel = staticModel;
		}

		/// <summary>
		/// Each listed atlas is loaded from bundles with its bundle kept open and MANUAL cleanup,
		/// so exit-scene cleanup never unloads it. A null settings object, Atlases or name list
		/// gives an empty list.
		/// </summary>
		public List<SpriteAtlas> CreateAtlases(CustomAtlasSettings settings) {
			List<SpriteAtlas> atlases = new List<SpriteAtlas>();

			if (settings == null) {
				return atlases;
			}
			if (settings.Atlases == null) {
				return atlases;
			}
			if (settings.Atlases.BundleAtlasesNames == null) {
				return atlases;
			}
			foreach (string atlasName in settings.Atlases.BundleAtlasesNames) {
				SpriteAtlas loadedAtlas = bundleProvider.ProvideResourceByName<SpriteAtlas>(atlasName, false, CleanType.MANUAL);
				if (loadedAtlas != null) {
					atlases.Add(loadedAtlas);
				}
			}
			return atlases;
		}

		/// <summary>
		/// Goes straight to the Resources atlas and skips bundles. A name the atlas lacks falls
		/// through to Resources.Load.
		/// </summary>
		public Sprite ProvideSpriteFromAtlasByName(string name) {
			if (atlasProvider == null) {
				Debug.LogError("#AssetManager# Atlas is not created!");
				return null;
			}
			return atlasProvider.ProvideResourceByName<Sprite>(name, false, CleanType.MANUAL);
		}

		public T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object {
			return nextProvider.ProvideResourceByName<T>(name, closeBundle, cleanType);
		}


		public bool UnloadResource(string name) {
			return nextProvider.UnloadResource(name);
		}

		public void Dispose() {
			resourcesProvider.Dispose();
			bundleProvider.Dispose();
			nextProvider = null;
			resourcesProvider = null;
			bundleProvider = null;
		}
	}
}
