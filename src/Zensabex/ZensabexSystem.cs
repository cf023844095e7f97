namespace Zaltanix.Zensabex
{
    using System.Collections;
    using System.Collections.Generic;
    using Zaltanix.IdleMarket.Model;
    using zaltanix.ui;
    using zaltanix.corebase.user;
    using Zaltanix.IdleMarket.Notification;
    using UnityEngine;
    using Newtonsoft.Json;
    using Zenject;

    public class ZensabexSystem : UnityEngine.MonoBehaviour
    {
        public static LanguageCode defaultLanguage = LanguageCode.EN_US;

        [Inject(Id = "localplayer")]
        public MarketGameDynamicModel gameDynamicModel { get; private set; }

        [Inject]
        public MarketGameStaticModel staticModel { get; private set; }

        [Inject]
        private DiContainer _zenject;

        [Inject(Id = "localplayer")]
        protected UserModel _userModel;

        private bool _isInitialized = false;

        private Dictionary<string, ZensabexData> zensabexData;

        public UnityEngine.Texture2D defaultBanner;
        public UnityEngine.Texture2D defaultImage;

        private void InitTestAB()
        {
        }

        private bool IsTestABDisablingZensabex()
        {
            return false;
        }

        private bool ShouldShowAdd(ZensabexGameDynamicModel model)
        {
            if (!(staticModel.GetConfiguration() as MarketConfigurationStaticModel).isZensaBexEnabled)
                return false;

            if (IsTestABDisablingZensabex())
                return false;

            if (_userModel.installed_apps == null) // this shouldn't really happen but so we prevent errors if server doesn't load
                return false;

            if (!model.show)
            {
                return false;
            }

            for (int i = 0; i < _userModel.installed_apps.Count; i++)
            {
                if (_userModel.installed_apps[i] == model.game_id)
                {
                    return false;
                }
            }

            return true;
        }

        public bool HaveReward()
        {
            return _userModel.prizes_to_claim > 0;
        }

        public void EnableSystem(List<ZensabexWidget> widgets, System.Action<int> finishImageLoadCallback = null)
        {
            if (!(staticModel.GetConfiguration() as MarketConfigurationStaticModel).isZensaBexEnabled)
                return;

            if (gameDynamicModel.zensabex == null)
                return;

            if (_isInitialized)
                return;

            InitTestAB();

            zensabexData = new Dictionary<string, ZensabexData>();

            int currentIndex = 0;
            foreach (var zensabex in gameDynamicModel.zensabex)
            {
                if (currentIndex >= widgets.Count)
                    break;

                var game = zensabex.Value;
                var key = zensabex.Key;

                if (game == null)
                    continue;

                Debug.Log("#ZensaBex# Trying to start widget for add " + key);
                if (ShouldShowAdd(game))
                {
                    Debug.Log("#ZensaBex# Add " + key + " should be shown.");
                    if (zensabexData.ContainsKey(key))
                        zensabexData[key] = new ZensabexData(currentIndex, finishImageLoadCallback, false, widgets[currentIndex], game, key);
                    else
                        zensabexData.Add(key, new ZensabexData(currentIndex, finishImageLoadCallback, false, widgets[currentIndex], game, key));

                    widgets[currentIndex].SetWidget(key);

                    currentIndex++;

                    if (game.HasVideo())
                        SetVideo(key);
                    else
                        StartCoroutine(DownloadImage(key));
                }
                else
                {
                    Debug.Log("#ZensaBex# Add " + key + " should not show.");
                }
            }

            _isInitialized = true;
        }

        public void DisableSystem()
        {
            zensabexData = null;
            _isInitialized = false;
        }

        private void SetVideo(string key)
        {
            Debug.Log("#ZensaBex# Trying to set video for " + key);
            var routineInfo = zensabexData[key];

            if (routineInfo != null && routineInfo.model.HasVideo())
            {
                Debug.Log("#ZensaBex# Video for " + key + " set successfully.");
                routineInfo.zensabexWidget.PlayVideo(routineInfo.model.video, routineInfo.model.game_name);

                routineInfo.routineFinished = true;
                routineInfo.callback?.Invoke(routineInfo.index);
            }
            else
            {
                Debug.LogError("#ZensaBex# Failed to set video for " + key);
            }
        }

        private IEnumerator DownloadImage(string key)
        {
            Debug.Log("#ZensaBex# Downloading image for " + key);
            var routineInfo = zensabexData[key];

            if (routineInfo != null)
            {
                var request = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(routineInfo.model.image);

                yield return request.SendWebRequest();

                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError("#ZensaBex# Failed to download image for " + key + " with error " + request.error);
                }
                else
                {
                    Debug.Log("#ZensaBex# Image for " + key + " downloaded correctly.");
                    routineInfo.iconTexture = ((UnityEngine.Networking.DownloadHandlerTexture)request.downloadHandler).texture;
                    routineInfo.zensabexWidget.ShowStaticImage(routineInfo.iconTexture);
                    routineInfo.routineFinished = true;
                    routineInfo.callback?.Invoke(routineInfo.index);
                }

                request.Dispose();
            }
        }

        public void LaunchMarketForGameID(string campaignID)
        {
            var data = GetZensabexData(campaignID);
            if (data == null)
                return;

            string store = "";
#if UNITY_IOS
            store = data.model.store_ios;
#else
            store = data.model.store_android;
#endif

            if (!string.IsNullOrEmpty(store))
            {
                UnityEngine.Application.OpenURL(store);
                OnWidgetInstall(campaignID);
            }
        }

        public ZensabexData GetZensabexData(string key)
        {
            if (zensabexData == null || !zensabexData.TryGetValue(key, out var codi))
                return null;
            if (codi != null)
                return codi;
            else
                return null;
        }

        public void OnWidgetEnable(string campaignID)
        {
            var call = _zenject.Resolve<CallZensabexRegisterImpression>();
            call.campaignID = campaignID;
            call.Call(callObject => { }, callObject => { });
        }

        public void OnWidgetClick(string campaignID)
        {
            var call = _zenject.Resolve<CallZensabexRegisterClick>();
            call.campaignID = campaignID;
            call.Call(callObject => { }, callObject => { });
        }

        public void OnWidgetInstall(string campaignID)
        {
        }

        public class ZensabexData
        {
            public int index;
            public System.Action<int> callback;
            public bool routineFinished;
            public ZensabexWidget zensabexWidget;
            public UnityEngine.Texture2D iconTexture;
            public string campaignID;
            public ZensabexGameDynamicModel model;

            public ZensabexData(int indexWidget, System.Action<int> call, bool finished, ZensabexWidget zensabexWidget, ZensabexGameDynamicModel codiModel, string campaign)
            {
                index = indexWidget;
                callback = call;
                routineFinished = finished;
                this.zensabexWidget = zensabexWidget;
                model = codiModel;
                campaignID = campaign;
            }

            public string GetTitle()
            {
                return "";
            }

            public string GetDescription()
            {
                return "";
            }
        }
    }
}
