/*
 * Keeps one repository per asset bundle name; each repository downloads its bundle with
 * UnityWebRequest and then serves assets from it. A repository is created and registered first,
 * its download is started through the Promise from InitializeRepositoryTask, and lookups return
 * assets only after a successful download. Before that, or after a failed download, lookups return
 * null, default or empty results. Registry calls for unregistered names return null, default, 0,
 * false or an empty list.
 */
using System;
using UnityEngine;
using System.Collections;
using Zaltanix.Kernel.Tasking;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Zaltanix.Core.Game.Bundles
{
    public class BundleRepositories
    {
        /// <summary>
        /// Keyed by RepositoryConfig.bundleName; entries are added only by
        /// CreateNewBundleRepositoryWithConfig and removed only by UnloadRepository.
        /// </summary>
        Dictionary<string, BundleRepository> bundles = new Dictionary<string, BundleRepository>();

        public BundleRepository CreateNewBundleRepositoryWithConfig(RepositoryConfig config)
        {
            // A duplicate name returns null and leaves the registered repository in place, so
            // callers must check the result.
            if (!bundles.ContainsKey(config.bundleName))
            {
                BundleRepository br = new BundleRepository(config);
                bundles.Add(config.bundleName, br);
                return br;
            }
            return null;
        }

        public bool IsRepositoryInitializated(string name)
        {
            return !string.IsNullOrEmpty(name) && bundles.ContainsKey(name) && bundles[name].Initialized;
        }

        public bool UnloadRepository(string name)
        {
            BundleRepository br;
            // Frees the loaded bundle data before dropping the entry; the return value reports
            // whether the name was registered.
            if (bundles.TryGetValue(name, out br) && br != null)
                br.FreeResources();
            return bundles.Remove(name);
        }

        public GameObject GetResourceFromBundle(string bundleName, string resourceName)
        {
            return bundles.ContainsKey(bundleName) && bundles[bundleName] != null ? bundles[bundleName].GetResourceByName(resourceName) : null;
        }

        public T GetResourceFromBundle<T>(string bundleName, string resourceName) where T : UnityEngine.Object
        {
            return bundles.ContainsKey(bundleName) && bundles[bundleName] != null ? bundles[bundleName].GetResourceByType<T>(resourceName) : default(T);
        }

        public T[] GetResourcesFromBundle<T>(string bundleName) where T : UnityEngine.Object
        {
            return bundles.ContainsKey(bundleName) && bundles[bundleName] != null ? bundles[bundleName].GetResourcesByType<T>() : null;
        }

        public List<GameObject> GetResourcesFromBundleWithComponent<T>(string bundleName) where T : UnityEngine.Object
        {
            // Only an initialized repository is scanned, and each loaded GameObject is kept if it
            // has a component of type T.
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null && bundles[bundleName].Initialized)
            {
                GameObject[] objs = bundles[bundleName].GetResourcesByType<GameObject>();
                List<GameObject> goWComponent = new List<GameObject>();
                for (int i = 0; i < objs.Length; ++i)
                {
                    if (objs[i].GetComponent<T>() != null)
                        goWComponent.Add(objs[i]);
                }
                return goWComponent;
            }
            return new List<GameObject>();
        }

        public void FreeBundleResourcesByName(string bundleName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                bundles[bundleName].FreeResources();
            }
        }

        public void FreeBundlesResources()
        {
            foreach (var bundle in bundles.Values)
            {
                bundle.FreeResources();
            }
        }

        public float GetBundleProgress(string bundleName)
        {
            return bundles.ContainsKey(bundleName) && bundles[bundleName] != null ? bundles[bundleName].Progress : 0;
        }
    }

    /// <summary>
    /// Settings for one download: monoB runs the coroutine, url, hash and crc go to
    /// UnityWebRequestAssetBundle.GetAssetBundle, and taskOnError receives download failures.
    /// </summary>
    public class RepositoryConfig
    {
        public MonoBehaviour monoB;
        public string bundleName;
        public string url;
        public Hash128 hash;
        public uint version;
        public uint crc;
        public Action<object> taskOnError;
    }

    public class BundleRepository
    {
        private RepositoryConfig config;

        public string Name { get { return config.bundleName == null ? "" : config.bundleName; } }

        public uint Version { get { return config.version; } }

        public bool Initialized { get { return !error; } }

        /// <summary>
        /// Starts true, so Initialized stays false until a download succeeds.
        /// </summary>
        private bool error = true;

        UnityWebRequest www;

        AssetBundle assetBundle;

        public BundleRepository(RepositoryConfig config)
        {
            this.config = config;
        }

        public Promise InitializeRepositoryTask()
        {
            // Wraps DownloadBundle as a coroutine task on config.monoB, together with
            // config.taskOnError.
            return MicroTaskFactory.CreateCoroutineMicroTask(config.monoB, DownloadBundle, config.taskOnError);
        }

        public IEnumerator DownloadBundle(Action<object> taskOnError)
        {
            // The hash-based request uses Unity's cache, so the coroutine waits one frame at a
            // time until Caching.ready is true.
            while (!Caching.ready)
                yield return null;

            www = UnityWebRequestAssetBundle.GetAssetBundle(config.url, config.hash, config.crc);

            yield return www.Send();

            // On failure the error flag stays set and the callback gets an exception naming the
            // URL; on success the bundle is taken from the download handler.
            if (www.error != null)
            {
                error = true;
                taskOnError(new Exception("WWW download had an error:" + www.error + " (url:" + config.url + ")"));
            }
            else
            {
                error = false;
                assetBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
            }

            // Clearing www makes Progress fall back to the Initialized state once the request is
            // done.
            www.Dispose();
            www = null;
        }

        public string[] GetAssetNames()
        {
            return assetBundle.GetAllAssetNames();
        }

        public GameObject GetResourceByName(string name)
        {
            // The Contains check avoids loading absent names, and the as cast yields null when the
            // asset is not a GameObject.
            return assetBundle != null && assetBundle.Contains(name) ? assetBundle.LoadAsset(name) as GameObject : null;
        }

        public T GetResourceByType<T>(string name) where T : UnityEngine.Object
        {
            return assetBundle != null && assetBundle.Contains(name) ? assetBundle.LoadAsset<T>(name) : default(T);
        }

        public T[] GetResourcesByType<T>() where T : UnityEngine.Object
        {
            return assetBundle != null ? assetBundle.LoadAllAssets<T>() : null;
        }

        public void FreeResources()
        {
            if (assetBundle != null)
            {
                // Unload(false) releases the bundle data but leaves assets already loaded from it
                // alive.
                assetBundle.Unload(false);
            }
        }

        public float Progress
        {
            get
            {
                // Reports live download progress while the request exists; afterwards it is 1 on
                // success and 0 on failure or before any download.
                return www != null ? www.downloadProgress : (Initialized ? 1 : 0);
            }
        }
    }
}
