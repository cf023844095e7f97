/*
 * When the component starts, fetches the game editor singleton and registers five menu singletons
 * with it in a fixed order: two test menus, then the core server, in-app and player info menus.
 */
using Zaltanix.Core.Game.Authentication;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.core.game.chat;
using zaltanix.corebase.user;
using zaltanix.gameeditor;
using zaltanix.kernel;
using Zaltanix.ZaltanixLog;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class GameEditorRegister : MonoBehaviour
    {

        void Start()
        {
            var gameEditor = gameeditor.GameEditor.instance;
            gameEditor.RegisterMenu(game.ui.TestUIGameEditorMenu.instance);
            gameEditor.RegisterMenu(game.ui.TestUIGameEditorMenu2.instance);
            gameEditor.RegisterMenu(game.ui.CoreServerGameEditorMenu.instance);
            gameEditor.RegisterMenu(game.ui.InAppGameEditorMenu.instance);
            gameEditor.RegisterMenu(game.ui.PlayerInfoGameEditorMenu.instance);
        }

    }
}
