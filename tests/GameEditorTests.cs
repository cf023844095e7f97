/*
 * each test boots a fresh game whose player and server data live in a temporary folder of its own,
 * then drives the editor's menus by tapping labelled buttons and checks the labels drawn in the
 * last frame, the game's log and the models in the container. The constructor points the server's
 * data path at that folder before booting, and Dispose undoes both steps in reverse order. Tap
 * fails with every label of the last frame in its message, so a missing button shows what was
 * drawn instead.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using zaltanix.corebase.user;
using UnityEngine;
using Xunit;

namespace Tests {
    // the game editor, the debug overlay of the kernel root, through the start: its menu bar and menus are drawn with
    // the immediate-mode GUI, and `tap LABEL` presses their buttons
    public sealed class GameEditorTests : IDisposable {
        /// <summary>
        /// xunit builds a new instance for each test, so each test gets its own folder; the "N"
        /// format writes the guid as 32 hex digits with no separators
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));
        private readonly BootedGame _game;

        public GameEditorTests() {
            Directory.CreateDirectory(_folder);
            // set before the boot, so the game server it starts keeps its data under this test's
            // folder
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(_folder, "server"));
            _game = new BootedGame(Path.Combine(_folder, "player"));
            // the boot must have reached the splash screen task before any test starts tapping
            _game.Wait(3);
            Assert.Contains("EnterTasks: TaskRefreshSplashScreen", _game.log);
        }

        public void Dispose() {
            // the game goes first, so nothing of it still runs on the folder when it is deleted
            // recursively
            _game.Dispose();
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            Directory.Delete(_folder, true);
        }

        private static void Tap(string label) {
            Assert.True(Start.Tap(label), "no GUI button \"" + label + "\" among: " + string.Join(" | ", GUI.LastFrameLabels));
        }

        [Fact]
        public void TheTestMenuShowsTheSceneControllerAndOpensTheSecondTestMenuAndComesBack() {
            // at the start only the first test menu's button is drawn; the second appears once the
            // first menu is open
            Assert.Contains("TestUI", GUI.LastFrameLabels);
            Assert.DoesNotContain("TestUI2", GUI.LastFrameLabels);

            Tap("TestUI");
            Assert.Contains("Current SceneController", GUI.LastFrameLabels);
            Assert.Contains(_game.kernel.currentScene.sceneControllerName, GUI.LastFrameLabels);
            Tap("TestUI2");
            Assert.Contains("Test Settings 2", GUI.LastFrameLabels);
            Tap("Back");
            Assert.Contains("Test Settings", GUI.LastFrameLabels);
            // tapping the open menu's button again closes it
            Tap("TestUI");
            Assert.DoesNotContain("Test Settings", GUI.LastFrameLabels);
        }

        [Fact]
        public void TheCoreServerMenuEchoesThroughTheGameServer() {
            Tap("CoreServer");
            Assert.Contains("Not sent", GUI.LastFrameLabels);
            Tap("Echo");
            Assert.Contains("Sent, not replied", GUI.LastFrameLabels);
            // the reply comes back later, so the game runs on half a second before the log and the
            // label are checked
            _game.Wait(0.5f);
            Assert.Contains(_game.log, line => line.StartsWith("Call ") && line.Contains("/Test/Echo") && line.Contains("Echo test string"));
            Assert.Contains("echo success", GUI.LastFrameLabels);

            // with the server stopped, the same echo gets no reply and the menu shows the failure
            GameServer.Server.Stop();
            Tap("Echo");
            _game.Wait(0.5f);
            Assert.Contains("echo fail", GUI.LastFrameLabels);
        }

        [Fact]
        public void TheInAppMenuBuysThroughTheStoreWhichLeavesItUnpaid() {
            Tap("InApp");
            Tap("▷ InApps");
            Tap("GEMS_1(GEMS_1)");
            _game.Wait(0.5f);

            Assert.Contains("#InApp# Buying GEMS_1 from STANDARD", _game.log);
            Assert.Contains("inapp result: ERROR", _game.log);
            Assert.Contains("InApp error", GUI.LastFrameLabels);
            // the failed purchase grants nothing, so the gems stay at 10
            Assert.Equal(10, _game.container.Resolve<UserController>().GetResourceAmount("gems"));
        }

        [Fact]
        public void ThePlayerMenuRegistersANewUserThenLogsTheFormerOneInAgain() {
            string firstUser = _game.container.ResolveId<UserModel>("localplayer").id_user;
            Tap("Player");
            Assert.Contains("ID: " + firstUser, GUI.LastFrameLabels);

            // only the log lines written after this count are searched, so calls made while
            // booting can't satisfy the check
            int from = _game.log.Count;
            Tap("Register");
            _game.Wait(5);
            Assert.Contains(_game.LogFrom(from), line => line.StartsWith("Call ") && line.Contains("/User/Register"));
            string secondUser = _game.container.ResolveId<UserModel>("localplayer").id_user;
            Assert.NotEqual(firstUser, secondUser);
            Assert.Contains("ID: " + secondUser, GUI.LastFrameLabels);

            // the user id field still holds the id the menu showed when it opened
            from = _game.log.Count;
            Tap("Relogin");
            _game.Wait(5);
            Assert.Contains(_game.LogFrom(from), line => line.StartsWith("Call ") && line.Contains("/User/Login"));
            Assert.Equal(firstUser, _game.container.ResolveId<UserModel>("localplayer").id_user);
        }
    }
}
