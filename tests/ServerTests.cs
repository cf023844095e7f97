/*
 * Boots the game against a local game server whose data lives in a per-test temporary folder, then
 * drives the client through registration and login, server error codes, an unreachable server, a
 * lost session and the cached static data check. Each test builds a BootedGame from a PlayerPrefs
 * folder and reads results from the game's log and its container. The game is disposed before the
 * class's Dispose removes the folder. The data path variable is set in the constructor, so it is
 * in place before any boot. Reusing one PlayerPrefs folder across two boots is how the first test
 * plays a returning player.
 */
using System;
using System.IO;
using zaltanix;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.quests;
using zaltanix.coreserver.calls.progress;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.downloader;
using Zaltanix.IdleMarket.Model;
using Zaltanix.Kernel;
using Zaltanix.Server.Engine.Events;
using UnityEngine;
using Xunit;

namespace Tests {
    // the game server's client through the start: login, the engine's error paths and the static data's check
    public sealed class ServerTests : IDisposable {
        /// <summary>
        /// A fresh GUID per instance keeps each test's files apart; xUnit creates a new instance of
        /// the class for every test, so every test gets its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));

        public ServerTests() {
            // users of the game server stand-in, apart from other runs'
            Directory.CreateDirectory(_folder);
            // The server's data goes to the "server" subfolder, beside the PlayerPrefs folders
            // that NewPlayerPrefsFolder makes, so Dispose's one recursive delete removes both.
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(_folder, "server"));
        }

        public void Dispose() {
            // The variable is cleared before the folder goes, so a later test never reads a path
            // to a deleted folder.
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            Directory.Delete(_folder, true);
        }

        private string NewPlayerPrefsFolder() {
            // A new folder per call means a new player; passing the same folder to two boots keeps
            // the same saved user.
            string folder = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // boots and runs the splash enter tasks up to the splash screen's refresh
        private static BootedGame BootToSplashRefresh(string playerPrefsFolder) {
            BootedGame game = new BootedGame(playerPrefsFolder);
            // Wait(3) has to cover the whole splash chain, including the register or login call;
            // the assertion below fails the test if the refresh task has not started by then.
            game.Wait(3);
            Assert.Contains("EnterTasks: TaskRefreshSplashScreen", game.log);
            return game;
        }

        /// <summary>
        /// The first boot of an empty PlayerPrefs folder sends /User/Register and no /User/Login.
        /// The second boot of the same folder logs in instead and gets the same user id back, so
        /// the first boot left in PlayerPrefs what the second needed.
        /// </summary>
        [Fact]
        public void TheFirstStartRegistersAndTheNextLogsInAsTheSameUser() {
            string playerPrefs = NewPlayerPrefsFolder();
            string userId;
            using(BootedGame game = BootToSplashRefresh(playerPrefs)) {
                Assert.Contains(game.log, line => line.StartsWith("Call ") && line.Contains("/User/Register"));
                Assert.DoesNotContain(game.log, line => line.StartsWith("Call ") && line.Contains("/User/Login"));
                userId = game.container.ResolveId<UserModel>("localplayer").id_user;
                Assert.NotEqual("", userId);
                Assert.NotEqual("", game.container.Resolve<CoreServerSettings>().session);
                // The client's server time must be within 5 either way of the server's Now, so the
                // client took the server's time during the boot.
                Assert.InRange(game.container.Resolve<ServerTimeController>().GetServerTimestamp(), GameServer.Server.Now - 5, GameServer.Server.Now + 5);
                MarketGameStaticModel staticData = game.container.Resolve<MarketGameStaticModel>();
                Assert.Equal(userId, staticData.LocalUserId);
                Assert.NotNull(staticData.GetGeneratorStaticModel("PARKING"));
                // The test expects a freshly registered user to hold 10 gems.
                Assert.Equal(10, game.container.Resolve<UserController>().GetResourceAmount("gems"));
            }
            using(BootedGame game = BootToSplashRefresh(playerPrefs)) {
                Assert.Contains(game.log, line => line.StartsWith("Call ") && line.Contains("/User/Login"));
                Assert.DoesNotContain(game.log, line => line.StartsWith("Call ") && line.Contains("/User/Register"));
                Assert.Equal(userId, game.container.ResolveId<UserModel>("localplayer").id_user);
            }
        }

        /// <summary>
        /// An unknown quest makes the server answer with an error code. The code must reach the
        /// call's own fail callback, which receives the call object itself, and a
        /// CallServerErrorEvent on the global bus, whose ErrorId carries the code's name as text.
        /// </summary>
        [Fact]
        public void AServerErrorCodeReachesTheFailCallbackAndTheServerErrorEvent() {
            using(BootedGame game = BootToSplashRefresh(NewPlayerPrefsFolder())) {
                CallServerErrorEvent serverError = null;
                // The cast is needed because the handler receives the event under a less specific
                // type than CallServerErrorEvent.
                game.container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallServerErrorEvent>(evt => serverError = (CallServerErrorEvent)evt);
                CallQuestsClaim call = game.container.Resolve<CallFactory>().Create<CallQuestsClaim>();
                call.QuestGroup = "MARKET_QUESTS";
                call.QuestId = "NO_SUCH_QUEST";
                CallBase failed = null;
                // The success callback fails the test outright, so only the fail path may run; the
                // Wait below gives the reply time to arrive.
                call.Call(reply => Assert.Fail("the claim of an unknown quest succeeded"), reply => failed = reply);
                game.Wait(0.5f);

                Assert.Same(call, failed);
                Assert.Equal(ErrorCodes.QuestsNotFound, call.errorCode);
                Assert.Same(call, serverError.Call);
                Assert.Equal(ErrorCodes.QuestsNotFound, serverError.ErrorCode);
                Assert.Equal("QuestsNotFound", serverError.ErrorId);
            }
        }

        /// <summary>
        /// With the server stopped, a call gets no answer at all. The client must turn that into
        /// ErrorCodes.ConnectionError on the call and on the bus event, and run the fail callback.
        /// </summary>
        [Fact]
        public void ACallTheServerCannotBeReachedForFailsWithAConnectionError() {
            using(BootedGame game = BootToSplashRefresh(NewPlayerPrefsFolder())) {
                // The server is stopped only after BootToSplashRefresh, so the client holds a
                // session and the failure comes from the connection alone.
                GameServer.Server.Stop();
                CallServerErrorEvent serverError = null;
                game.container.Resolve<IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<CallServerErrorEvent>(evt => serverError = (CallServerErrorEvent)evt);
                CallProgressSet call = game.container.Resolve<CallFactory>().Create<CallProgressSet>();
                call.chapter = "BASIC";
                call.currentLevel = 1;
                bool failed = false;
                call.Call(reply => Assert.Fail("a call reached a stopped server"), reply => failed = true);
                game.Wait(0.5f);

                Assert.True(failed);
                Assert.Equal(ErrorCodes.ConnectionError, call.errorCode);
                Assert.Equal(ErrorCodes.ConnectionError, serverError.ErrorCode);
            }
        }

        /// <summary>
        /// The "lost" session makes the server answer the next call with the session error.
        /// TaskRestartOnSessionLost then restarts the game, which logs in again, reruns the splash
        /// tasks and gets a new session. The unchanged evolution count and the absence of "is
        /// already in warehouse" lines show that reloading the static data into the same model
        /// neither doubles nor loses it.
        /// </summary>
        [Fact]
        public void ALostSessionRestartsTheGameWhichLogsInAgain() {
            using(BootedGame game = new BootedGame(NewPlayerPrefsFolder())) {
                // Waits 5 rather than using BootToSplashRefresh, so the boot gets past the splash
                // tasks, and the restart task must already exist by then.
                game.Wait(5);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<Zaltanix.IdleMarket.Tasks.TaskRestartOnSessionLost>());
                CoreServerSettings settings = game.container.Resolve<CoreServerSettings>();
                settings.session = "lost";
                int evolutions = game.container.Resolve<MarketGameStaticModel>().EvolutionCounts;
                // Remembers the log's length so that LogFrom(from) reads only lines written after
                // the session was spoiled; the first boot's login and refresh cannot satisfy the
                // assertions.
                int from = game.log.Count;

                // Sent without callbacks, this call only serves to draw the session error.
                game.container.Resolve<CallFactory>().Create<CallProgressSet>().Call();
                game.Wait(3);

                Assert.Contains(game.LogFrom(from), line => line.StartsWith("Call ") && line.Contains("/User/Login"));
                Assert.Contains("EnterTasks: TaskRefreshSplashScreen", game.LogFrom(from));
                Assert.NotEqual("lost", settings.session);
                // the login poured the static data onto the same model again, and the warehouses were filled anew
                Assert.Equal(evolutions, game.container.Resolve<MarketGameStaticModel>().EvolutionCounts);
                Assert.DoesNotContain(game.LogFrom(from), line => line.Contains("is already in warehouse"));
            }
        }

        /// <summary>
        /// Once the server has answered a call invalid, the client stops sending until the relogin.
        /// A call made from the first call's fail callback is never sent, so exactly one logged
        /// call carries the "lost" session and neither of the second call's callbacks runs. A call
        /// made after the relogin then succeeds.
        /// </summary>
        [Fact]
        public void ACallMadeAfterItsSessionWasAnsweredInvalidIsNotSentAndAfterTheReloginCallsGoAgain() {
            using(BootedGame game = new BootedGame(NewPlayerPrefsFolder())) {
                game.Wait(5);
                CallFactory calls = game.container.Resolve<CallFactory>();
                game.container.Resolve<CoreServerSettings>().session = "lost";
                bool ended = false;
                // its fail callback comes after the 100 (which restarts the game) and before the relogin
                calls.Create<CallProgressSet>().Call(null, reply => calls.Create<CallProgressSet>().Call(again => ended = true, again => ended = true));
                game.Wait(3);

                // The single match is the first call; a second call sent before the relogin would
                // also carry "lost" and make two matches.
                Assert.Single(game.log, line => line.StartsWith("Call ") && line.Contains("\"session\":\"lost\""));
                Assert.False(ended);
                // This call carries a chapter and a level, as the one in the connection test does,
                // and must succeed once the relogin is done.
                CallProgressSet call = calls.Create<CallProgressSet>();
                call.chapter = "BASIC";
                call.currentLevel = 1;
                bool done = false;
                call.Call(reply => done = true);
                game.Wait(0.5f);
                Assert.True(done);
            }
        }

        /// <summary>
        /// The cached checksum under "gdc" is the real bundle's MD5, while the cached text under
        /// "gdf" is a different bundle, so the cache fails its check. The boot must log the wrong
        /// CRC, keep the "forged" resource out, load the real resources and overwrite "gdf" with
        /// the real bundle.
        /// </summary>
        [Fact]
        public void ACachedBundleWhoseMd5DoesNotMatchIsRefused() {
            string playerPrefs = NewPlayerPrefsFolder();
            string bundle = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Bundles", "gamedata.json"));
            // The PlayerPrefs writes below must land in the folder the boot reads, so the
            // persistent data path is set to it and Engine is reset before any of them.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", playerPrefs);
            Engine.Reset();
            PlayerPrefs.SetString("gdbn", "gamedata");
            // The checksum is computed from the real bundle's text and not from the text stored
            // under "gdf", which is the mismatch the boot has to detect.
            PlayerPrefs.SetString("gdc", GameServer.Server.Md5(bundle));
            PlayerPrefs.SetString("gdf", "{\"gameData\":{\"resources\":{\"forged\":{\"id\":\"forged\",\"premium\":true}}}}");
            PlayerPrefs.Save();

            using(BootedGame game = BootToSplashRefresh(playerPrefs)) {
                Assert.Contains(game.log, line => line.StartsWith("GameData cache file wrong CRC"));
                MarketGameStaticModel staticData = game.container.Resolve<MarketGameStaticModel>();
                Assert.DoesNotContain("forged", staticData.Resources);
                Assert.Contains("gems", staticData.Resources);
                Assert.Equal(bundle, PlayerPrefs.GetString("gdf"));
            }
        }

        /// <summary>
        /// A path the server does not have makes the download fail with HTTP status 404 passed to
        /// the fail callback; the success callback, which would set text, never runs.
        /// </summary>
        [Fact]
        public void ADownloadAnsweredNotFoundFailsWithItsCodeAndGivesNoText() {
            using(BootedGame game = BootToSplashRefresh(NewPlayerPrefsFolder())) {
                string text = null;
                int failCode = 0;
                game.container.Resolve<IGenericDownloader>().DownloadText(game.container.Resolve<CoreServerSettings>().S3URL + "missing", 1, 0, ok => text = ok, code => failCode = code);
                game.Wait(0.5f);

                Assert.Null(text);
                Assert.Equal(404, failCode);
            }
        }
    }
}
