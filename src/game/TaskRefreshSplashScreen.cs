/*
 * Startup task that moves the splash screen past its enter step and, while the object exists,
 * reacts to login errors. A version mismatch stops the remaining startup tasks and shows the
 * update popup. Any other error is shown on the splash screen.
 */
using System;
using Zaltanix.IdleMarket.UI.Popups;
using zaltanix.core.game.chat;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.corebase;
using Zaltanix.ZaltanixLog;
using Zaltanix.Core.Game.Arenas;
using Zaltanix.Core.Game.Loader;
using Zaltanix.Frameworks.RestApi;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using DoozyUI;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class TaskRefreshSplashScreen : Task
    {
        public zaltanix.game.ui.SplashScreen splashScreen;
        [SerializeField]
        private NewVersionPopup _newVersionPopup;
        
        [Inject] IGameStaticModel _gameData;
        [Inject] IMessageBusGlobalSubscriber _messageBus;
        [Inject] GameSettings _gameSettings;
        [Inject] Kernel _kernel;

        
        [Inject]
        void OnInject()
        {
            _messageBus.Subscribe<LoginErrorEvent>(OnLoginError);
            _newVersionPopup.Initialize();
            _newVersionPopup.Hide(0f);
        }

        void OnDestroy()
        {
            _messageBus.UnSubscribe<LoginErrorEvent>(OnLoginError);
        }

        protected override void DoStart()
        {
            splashScreen.OnEnterButtonClick();

            Complete();
        }

        public void OnLoginError(IMessageBusEvent busEvent)
        {
            // The cast holds because this handler is subscribed only to LoginErrorEvent.
            LoginErrorEvent loginError = (LoginErrorEvent) busEvent;
            
            if (loginError.errorCode == ErrorCodes.ClientVersionRequireUpdate)
            {
                ForceUpdate();
            }
            else
            {
                // With error code 42 and result "timeout", the message reads "ERROR 42", a line
                // break, then "(timeout)".
                var msg = "ERROR " + loginError.errorCode + "\n(" + loginError.result + ")";
                if (loginError.errorCode == ErrorCodes.ConnectionError)
                {
                    msg = Language.Get("UI_CONNECTION_ERROR", "UI");
                }

                splashScreen.ShowError(msg);
            }
        }

        protected virtual void ForceUpdate()
        {
            // Stops the remaining startup tasks before showing the popup with the current app
            // version.
            _kernel.StopTasks();
            _newVersionPopup.Show(1f);
            _newVersionPopup.Version = _gameSettings.APP_VERSION.ToString();
        }
    }
}
