/*
 * Loads assets from asset bundles. Each asset's bundle name comes from a PlayerPrefs entry keyed
 * by the lowercased asset name, and each opened bundle is kept with a count of loads taken from
 * it. A bundle is downloaded on demand and reused while open, and a miss goes to the next
 * provider. Unloading lowers the count and unloads the bundle at zero. ON_EXIT_SCENE loads are
 * queued and unloaded when an ExitSceneEvent arrives on the bus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Kernel.Event;
using Zaltanix.Messaging;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.U2D;
using Zenject;

namespace Zaltanix.Core.Game.AssetsProviders
{
	class FromBundleProvider : AssetProvider
	{
		IMessageBus bus;
		IGameStaticModel gameModel;

		/// <summary>
		/// Maps a bundle name to the open bundle and the number of outstanding loads from it.
		/// </summary>
		Dictionary<string, BundleData> openedBundles = new Dictionary<string, BundleData>();
		List<string> toCleanOnExitSceneBundles = new List<string>();

		class BundleData
		{
			public AssetBundle bundle;
			public int assetsCount;
		}


		public FromBundleProvider(AssetProvider next, IMessageBus bus, IGameStaticModel gameModel) : base(next)
		{
			this.bus = bus;
			this.bus.Subscribe<ExitSceneEvent>(OnExitScene);
			this.gameModel = gameModel;

		}

		private void OnExitScene(IMessageBusEvent obj)
		{
			foreach(string bundleName in toCleanOnExitSceneBundles)
			{
				UnloadResource(bundleName);
			}
			toCleanOnExitSceneBundles.Clear();
		}

		/// <summary>
		/// The lowercased name is used for the bundle lookup and the cleanup queue, while the next
		/// provider receives the name as passed.
		/// </summary>
		public override T ProvideResourceByName<T>(string resourceName, bool closeBundle, CleanType cleanType) {
			string resourceNaName = resourceName.ToLower();
			T loadedResource = TryResolveResource<T>(resourceNaName, closeBundle);
			if(loadedResource == null && nextProvider != null){
				return nextProvider.ProvideResourceByName<T>(resourceName, closeBundle, cleanType);
			}
			// Each ON_EXIT_SCENE request adds one entry, so two loads queue two unloads, which
			// match the two count increments.
			if(cleanType == CleanType.ON_EXIT_SCENE)
			{
				toCleanOnExitSceneBundles.Add(resourceNaName);
			}
			return loadedResource;
		}

		private T TryResolveResource<T>(string resourceName, bool closeBundle) where T : UnityEngine.Object
		{
			T loadedAsset;
			string assetBundlePlayerPref = PlayerPrefs.GetString(resourceName,"");
			if (openedBundles.ContainsKey(assetBundlePlayerPref))
			{
				BundleData readyBundleData = openedBundles[assetBundlePlayerPref];
				readyBundleData.assetsCount += 1;
				loadedAsset = readyBundleData.bundle.LoadAsset<T>(resourceName);
			} else {
				BundleData bundle = OpenBundle(resourceName);
				if (bundle == null)
				{
					return default(T);
				}
				loadedAsset = bundle.bundle.LoadAsset<T>(resourceName);
				if(loadedAsset != null)
				{
					// With closeBundle set, the bundle is released at once without unloading the
					// assets already loaded from it. It is not recorded, so a later load downloads
					// it again.
					if (closeBundle)
					{
						bundle.bundle.Unload(false);
					}
					else
					{
						bundle.assetsCount++;
						openedBundles.Add(assetBundlePlayerPref, bundle);
					}
				}
				else
				{
					bundle.bundle.Unload(false);
				}
			}
			return loadedAsset;
		}

		private BundleData OpenBundle(string resourceName)
		{
			BundleData bundle = null;
			AssetBundle loadedBundle = null;
			string bundleName = PlayerPrefs.GetString(resourceName, "");
			if (openedBundles.ContainsKey(bundleName))
			{
				return openedBundles[bundleName];
			}
			if (!bundleName.Equals(""))
			{
				BundleModel bundleModel = gameModel.GetBundleModel(bundleName);
				UnityWebRequest bundleRequest = UnityWebRequestAssetBundle.GetAssetBundle(bundleModel.URL, bundleModel.HASH, bundleModel.CRC);
				AsyncOperation bundleRequestOperation = bundleRequest.Send();
				// Spins until the request is done, so this call blocks until the bundle is
				// available.
				do { } while (!bundleRequestOperation.isDone);
				loadedBundle = DownloadHandlerAssetBundle.GetContent(bundleRequest);
				bundleRequest.Dispose();
				bundle = new BundleData()
				{
					bundle = loadedBundle,
					assetsCount = 0
				};
			}
			return bundle;
		}

		public override bool UnloadResource(string name) {
			name = name.ToLower();
			if (name.Contains("(clone)"))
			{
				name = name.Substring(0, name.IndexOf("(clone)"));
			}
			// Accepts either a bundle name or an asset name mapped through PlayerPrefs, after
			// stripping the "(clone)" suffix of instantiated objects. For example, two loads from
			// one bundle raise its count to 2, and the second unload drops it to 0 and unloads the
			// bundle together with its assets.
			string bundleName = openedBundles.ContainsKey(name) ? name : PlayerPrefs.GetString(name, "");
			if (!openedBundles.ContainsKey(bundleName))
			{
				if (nextProvider == null)
				{
					return false;
				}
				return nextProvider.UnloadResource(name);
			}
			BundleData bundleData = openedBundles[bundleName];
			bundleData.assetsCount--;
			if (bundleData.assetsCount <= 0)
			{
				bundleData.bundle.Unload(true);
				openedBundles.Remove(bundleName);
			}
			return true;
		}

		public override void Dispose()
		{
			foreach(BundleData bundleData in openedBundles.Values) {
				bundleData.bundle.Unload(true);
			}
			bus.UnSubscribe<ExitSceneEvent>(OnExitScene);
			openedBundles.Clear();
			openedBundles = null;
		}
	}
}
