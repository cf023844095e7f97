/*
 * Adds a CoreServer tab to the in-game editor menus with one Echo button that sends a test call to
 * the server. A lazily created singleton holds the state; Enable finds the scene's Zenject
 * container and resolves the web call engine, and Disable clears those references so the next
 * Enable resolves them again. DrawEditor draws a scroll view sized from the GameEditor settings,
 * and the Echo row shows a status text that the call's success or failure callback overwrites.
 */
using System;
using Zaltanix.Game;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.engine;
using zaltanix.gameeditor;
using UnityEngine;
using Zenject;

namespace zaltanix.game.ui
{
    public class CoreServerGameEditorMenu : IGameEditorMenu
    {
        static private CoreServerGameEditorMenu _instance;

        Vector2 _coreServerScrollViewPos = new Vector2(0.0f, 0.0f);
        private DiContainer _container;
        private IWebCallEngine _webEngine;
        private CallEcho _callEcho;
        private String _echoText;

        static public CoreServerGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CoreServerGameEditorMenu();
                }
                return _instance;
            }
            private set { _instance = value; }
        }

        public string name
        {
            get
            {
                return "CoreServer";
            }
        }

        public bool showInMenuBar
        {
            get { return true; }
        }

        public void Enable()
        {
            _coreServerScrollViewPos = Vector2.zero;
            _echoText = "Not sent";

            // Resolution happens only while _container is null, meaning on the first Enable or the
            // first one after Disable.
            if (_container == null)
            {
                _container = GameObject.FindObjectOfType<SceneContext>().Container;
                _webEngine = _container.Resolve<IWebCallEngine>();
            }
        }

        public void Disable()
        {
            _container = null;
            _webEngine = null;
            _callEcho = null;
        }

        public void DrawEditor()
        {
            CoreServerInfo();
        }

        public void DrawGizmos()
        {
        }

        private void CoreServerInfo()
        {
            GameEditorSettings settings = GameEditor.instance.settings;

            // BeginScrollView returns the updated position, which is stored back so the scroll
            // offset persists between repaints.
            _coreServerScrollViewPos = GUILayout.BeginScrollView(
                _coreServerScrollViewPos,
                GUILayout.Width(settings.menuWidth),
                GUILayout.Height(settings.menuHeight));

            EchoCallInfo();

            GUILayout.EndScrollView();
        }
        
        private void EchoCallInfo()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Echo"))
            {
                _echoText = "Sent, not replied";
                // A CallEcho is resolved from the container on each press, so Enable must have
                // run; the status then reads Sent, not replied until a callback replaces it with
                // echo success or echo fail.
                _callEcho = _container.Resolve<CallEcho>();
                _callEcho.voice = "Echo test string";
                _callEcho.Call(callObject =>
                {
                    _echoText = "echo success"; }, callObject =>
                {
                    _echoText = "echo fail";
                });
            }
            GUILayout.Label(_echoText);
            GUILayout.EndHorizontal();
        }
    }
}
