/*
 * Task that signs in the local user. It first injects dependencies into the local player model,
 * then asks the GeoIP service to localize. Whether that succeeds or fails, it goes on to register
 * a new user or log in an existing one. Success posts a LoginOkEvent on the global message bus and
 * completes the task. Failure posts a LoginErrorEvent and leaves the task uncompleted.
 */
using Zaltanix.CallStack;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.plugins;
using zaltanix.coreserver.plugins.gcm;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Log;
using UnityEngine;
using Zenject;

using Zaltanix.Kernel;

namespace zaltanix.kernel {
    public class TaskLoginOrRegister : Task {
        [Inject]
        private IGameStaticModel _gameData;
        [Inject]
        private ICallUserController _callUserController;
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        [Inject(Id = "localplayer")]
        private IGameDynamicModel _dynamicModel;
        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private DiContainer _zenject;

        [Inject]
        private CoreServerSettings _serverSettings;

        [Inject]
        private ICallGeoIp _callGeoIp;

        protected override void DoStart() {
            _zenject.Inject(_dynamicModel);
            // The failure callback passes null, so login goes ahead even when geolocation fails.
            // Register and Login both receive _callGeoIp.geoData as it stands at that moment.
            _callGeoIp.Localize(AfterGeoIp, () => AfterGeoIp(null));
        }

        void AfterGeoIp(GeoIpResult result) {
            // Registers only when LocalUserId is empty and ForceUserId is off. For example, an
            // empty id with ForceUserId false registers, while a stored id or ForceUserId true
            // logs in.
            if(_gameData.LocalUserId == "" && !_serverSettings.ForceUserId) {
                DoRegister();
            } else {
                DoLogin();
            }
        }

        protected void DoRegister() {
            _callUserController.Register(() => {
                _messageBus.Notify(new LoginOkEvent());
                Complete();
            }, (result, errorCode) => {
                LoginErrorEvent evt = new LoginErrorEvent(result, errorCode);
                _messageBus.Notify(evt);
            }, _callGeoIp.geoData);
        }

        protected void DoLogin() {
            _callUserController.Login(() => {
                _messageBus.Notify(new LoginOkEvent());
                Complete();
            }, (result,	errorCode) => {
                // When both ForceUserId and ForceRegister are set, a failed login falls back to
                // registration instead of posting the error.
                if(_serverSettings.ForceUserId && _serverSettings.ForceRegister) {
                    DoRegister();
                    return;
                }

                LoginErrorEvent evt = new LoginErrorEvent(result, errorCode);
                _messageBus.Notify(evt);
            }, _callGeoIp.geoData);
        }
    }
}
