/*
 * A coroutine downloads the static model's android bundles in priority order and skips any whose
 * stored hash is current. After each download it stores the bundle's hash in PlayerPrefs under the
 * bundle name. For every asset, it also stores the bundle name under the asset's file name without
 * its extension, then unloads the bundle. DoStart itself completes the task at once.
 */
using zaltanix.kernel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Messaging;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
    public class TaskLoadBundles : Task
    {
        public zaltanix.game.ui.SplashScreen splashScreen;

        [Inject] private IGameStaticModel gameModel;
        [Inject] private IMessageBus bus;
        string platform = "android";

        protected override void DoStart()
        {
            Complete();
        }

        IEnumerator DownloadBundles()
        {
            // Waits a frame at a time until Unity's asset bundle cache is ready before any request
            // is made.
            while (!Caching.ready)
                yield return null;

            List<BundleModel> models = new List<BundleModel>();
            foreach (string bundleName in gameModel.Bundles)
            {
                // Only bundles whose name ends in android, in any letter case, are kept:
                // ui_android is kept and ui_ios is not.
                if(bundleName.ToLower().EndsWith(platform))
                {
                    BundleModel bundleModel = gameModel.GetBundleModel(bundleName);
                    models.Add(bundleModel);
                }
            }

            // Sorts by ascending priority: with priorities 3 and 1, the priority 1 bundle is
            // downloaded first.
            models.Sort((BundleModel x, BundleModel y) => {return x.priority - y.priority; });

            foreach (BundleModel bundleModel in models)
            {
                // A bundle is downloaded only when the hash stored under its name differs; a
                // missing entry reads as an empty string.
                if(!PlayerPrefs.GetString(bundleModel.name, "").Equals(bundleModel.hash))
                {
                    UnityWebRequest request;

                    // A URL containing local, in any letter case, is ignored, and the bundle is
                    // loaded from the project's Bundles/Build/Android folder by name.
                    if (bundleModel.URL.ToLower().Contains("local"))
                    {
                        var uri = "file:///" + Application.dataPath + "/Bundles/Build/Android/" + bundleModel.name;
                        request = UnityWebRequestAssetBundle.GetAssetBundle(uri, bundleModel.HASH, bundleModel.CRC);
                    }
                    else
                    {
                        request = UnityWebRequestAssetBundle.GetAssetBundle(bundleModel.URL, bundleModel.HASH, bundleModel.CRC);
                    }

                    yield return request.Send();

                    // A failed bundle shows its error on the splash screen and is skipped; its
                    // hash is not stored, so it is tried again on the next run.
                    if (request.isNetworkError || request.isHttpError)
                    {
                        splashScreen.downloadingText.text = "Error " + request.error;
                        request.Dispose();
                        continue;
                    }

                    PlayerPrefs.SetString(bundleModel.name, bundleModel.hash);

                    AssetBundle assetBundle = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
                    var names = assetBundle.GetAllAssetNames();
                    foreach (var name in names)
                    {
                        var split = name.Split('/');
                        var fileName = split[split.Length - 1];
                        // Maps each asset's file name without its extension to this bundle:
                        // assets/ui/icon.png stores the bundle name under icon.
                        PlayerPrefs.SetString(fileName.Substring(0, fileName.LastIndexOf('.')), bundleModel.name);
                    }

                    // Unload(false) frees the bundle but keeps any assets already loaded from it.
                    assetBundle.Unload(false);
                    request.Dispose();
                }
            }

            Complete();
        }

        IEnumerator UpdateProgress(string bundleName, UnityWebRequest request)
		{
            // Until the request is done, updates the splash text each frame with the bundle name
            // and the bytes downloaded so far.
            while (!request.isDone)
            {
                splashScreen.downloadingText.text = "Downloading: " + bundleName + " : "+ request.downloadedBytes;
                yield return null;
			}
		}

    }
}
