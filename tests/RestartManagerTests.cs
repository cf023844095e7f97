using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.kernel;
using Zaltanix.Kernel;
using UnityEngine;
using Xunit;

namespace Tests {
    public class RestartManagerTests {
        [Fact]
        public void BackFromTheBackgroundPastTheLimitItRestartsSoonerItRunsTheReturnTasksOnce() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(1);
                RestartManager restartManager = Object.FindObjectOfType<RestartManager>();
                List<string> record = new List<string>();
                RecordedTask.Add(restartManager.returnTasks.gameObject, "Return", record);
                float maxMinimized = game.kernel.settings.maxMinimizedDuration;

                // disabled until the game runs (TaskEnableInactivityCheck)
                GoToBackground(game, maxMinimized + 1);
                Assert.Empty(record);
                Assert.DoesNotContain("RestartManager: restarting the game", game.log);

                restartManager.isInactivityCheckDisabled = false;
                GoToBackground(game, maxMinimized - 1);
                Assert.Equal(new[] { "Return", "Return done" }, record);
                Assert.DoesNotContain("RestartManager: restarting the game", game.log);

                int before = game.log.Count;
                GoToBackground(game, maxMinimized + 1);
                Assert.Contains("RestartManager: restarting the game", game.LogFrom(before));
                Assert.Contains("Kernel: TaskEnterInitialScene", game.LogFrom(before));
                Assert.Equal(2, record.Count);
                Assert.True(restartManager.isInactivityCheckDisabled);
            }
        }

        [Fact]
        public void ASyncErrorRestartsTheGameAlsoAfterARestartClearedTheBus() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(1);
                IMessageBusGlobalSubscriber bus = game.container.Resolve<IMessageBusGlobalSubscriber>();

                bus.Notify<SyncErrorEvent>();
                game.Wait(1);
                int afterFirst = game.log.Count;
                Assert.Contains("RestartManager: restarting the game", game.log);

                bus.Notify<SyncErrorEvent>();
                game.Wait(1);
                Assert.Contains("RestartManager: restarting the game", game.LogFrom(afterFirst));
                Assert.Contains("Kernel: TaskEnterInitialScene", game.LogFrom(afterFirst));
            }
        }

        private static void GoToBackground(BootedGame game, float seconds) {
            Engine.SetApplicationPaused(true);
            Engine.AdvanceRealTime(seconds);
            Engine.SetApplicationPaused(false);
            game.Wait(0.1f);
        }
    }
}
