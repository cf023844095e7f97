/*
 * Shared success handling for the register and login calls. It first stores the returned session
 * and server time reference, then makes sure the game data bundle named by the server is loaded. A
 * cached bundle with the same name and crc lets it finish at once. Otherwise it downloads the
 * bundle from S3URL plus the bundle name, and if that fails it falls back to CallGameDataRefresh.
 * Each successful path runs FinishedOk and then base.OnTerminatedOk exactly once. If both the
 * download and the refresh fail, only an error is logged and neither runs.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.core.game.chat;
using zaltanix.core.helpers;
using zaltanix.json;
using zaltanix.ranking;
using Zenject;
using UnityEngine;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.downloader;
using zaltanix.coreserver.calls.inventoryService;
using zaltanix.coreserver.calls.inbox;

namespace zaltanix.coreserver.calls.user
{
    public abstract class CallUserRegisterLoginBase : CallBase
    {
        public struct _gameDataBundle
        {
            public string bundleName;
            public string crc;
        }

        public _gameDataBundle gameDataBundle;
        public string session;
        public int time_reference;

        [Inject] public ServerTimeController _serverTime;

        //static data and controllers
        [Inject] public IGameStaticModel gameData;

        //dynamic data and controller
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;

        //player
        [Inject(Id = "localplayer")] public UserModel player;

        //dynamic controllers
        [Inject] protected UserController userController;

        //server settings
        [Inject] protected CoreServerSettings serverSettings;

        //json interfaces
        [Inject] protected IJsonSystem jsonSystem;

        [Inject] protected ChatController chatController;

        //ranking

        [Inject] public IRankingController rankingData;

        // Genral data
        [Inject] public IGenericDownloader _genericDownloader;
        [Inject] private CallFactory _callFactory;

        protected override void OnTerminatedOk()
        {
            // The session is stored before anything else, so the CallGameDataRefresh fallback,
            // which reads serverSettings.session in its OnInject, is created with the new session.
            serverSettings.session = session;
            _serverTime.ServerReferenceTime = time_reference;

            if (!gameData.UseBundleInCache(this, gameDataBundle.bundleName, gameDataBundle.crc))
            {
                _genericDownloader.DownloadText(
                    serverSettings.S3URL + gameDataBundle.bundleName,
                    3,
                    0,
                    encodedGameData =>
                    {
                        // The downloaded text is saved with its name and crc, so a later login
                        // with the same pair can use the cache.
                        gameData.SetAndSave(this, gameDataBundle.bundleName, gameDataBundle.crc, encodedGameData);

                        FinishedOk();
                        base.OnTerminatedOk();
                    },
                    errorCode =>
                    {
                        _callFactory.Create<gamedata.CallGameDataRefresh>().Call(
                            req =>
                            {
                                FinishedOk();
                                base.OnTerminatedOk();
                            },
                            req =>
                            {
                                Debug.LogError("FATAL ERROR: Unable to download gameData bundle " + serverSettings.S3URL + gameDataBundle.bundleName +
                                    " error code " + errorCode + " and unable to get from server");
                            });                         
                    }                    
                );

                // Completion is left to the asynchronous callbacks above; without this return, the
                // lines below would finish the call a second time.
                return;
            }

            FinishedOk();
            base.OnTerminatedOk();
        }

        /// <summary>
        /// This is the subclass hook. It runs before base.OnTerminatedOk on every successful path.
        /// </summary>
        protected virtual void FinishedOk()
        {
        }
    }
}
