/*
 * Checks when the RestartManager restarts the game. It restarts on a return from the background
 * that lasted longer than the kernel's maxMinimizedDuration, but only once its inactivity check is
 * enabled. It also restarts on a SyncErrorEvent, and again after a restart. A shorter absence runs
 * the return tasks instead. After a restart, the root container's listeners must log again.
 * GoToBackground simulates the absence with real time and no frames.
 */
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
                RestartManager restartManager = Object.FindObjectOfType<RestartManager>();
                List<string> record = new List<string>();
                float maxMinimized = game.kernel.settings.maxMinimizedDuration;

                // disabled while the game boots (the splash scene logs in)
                GoToBackground(maxMinimized + 1);
                Assert.DoesNotContain("RestartManager: restarting the game", game.log);
                // the game scene's TaskEnableInactivityCheck enables it
                game.Wait(2);
                Assert.False(restartManager.isInactivityCheckDisabled);

                // after the return tasks of the game (TaskRefreshSession: one server call)
                RecordedTask.Add(restartManager.returnTasks.gameObject, "Return", record);
                // One second under the limit counts as a short absence: the added return task runs
                // and completes once, and no restart follows.
                GoToBackground(maxMinimized - 1);
                game.Wait(1);
                Assert.Equal(new[] { "Return", "Return done" }, record);
                Assert.DoesNotContain("RestartManager: restarting the game", game.log);

                int before = game.log.Count;
                GoToBackground(maxMinimized + 1);
                // disabled again until the game runs again
                Assert.True(restartManager.isInactivityCheckDisabled);
                // A tenth of a second of game time is enough for the restart to be logged and for
                // the new boot to reach TaskEnterInitialScene.
                game.Wait(0.1f);
                Assert.Contains("RestartManager: restarting the game", game.LogFrom(before));
                Assert.Contains("Kernel: TaskEnterInitialScene", game.LogFrom(before));
                // The record still holds only the first return, so the long absence did not run
                // the return tasks.
                Assert.Equal(2, record.Count);
            }
        }

        [Fact]
        public void ASyncErrorRestartsTheGameAlsoAfterARestartClearedTheBus() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(1);
                IMessageBusGlobalSubscriber bus = game.container.Resolve<IMessageBusGlobalSubscriber>();

                // The first error restarts the game. The second is sent after that restart cleared
                // the bus and must restart the game too.
                bus.Notify<SyncErrorEvent>();
                game.Wait(1);
                // Only the log lines after this count are read for the second restart.
                int afterFirst = game.log.Count;
                Assert.Contains("RestartManager: restarting the game", game.log);

                bus.Notify<SyncErrorEvent>();
                game.Wait(1);
                Assert.Contains("RestartManager: restarting the game", game.LogFrom(afterFirst));
                Assert.Contains("Kernel: TaskEnterInitialScene", game.LogFrom(afterFirst));
            }
        }

        [Fact]
        public void AfterARestartTheRootContainersListenersHearTheBusAgain() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(2);
                int from = game.log.Count;
                Object.FindObjectOfType<RestartManager>().Restart();
                // Five seconds let the new boot log in again, and the lines below must come after
                // the restart.
                game.Wait(5);
                Assert.Contains("GameAnalytics.NewDesignEvent Server:Calls:Started:USER_LOGIN", game.LogFrom(from));
                Assert.Contains("GameAnalytics.NewDesignEvent Server:Calls:Success:USER_LOGIN", game.LogFrom(from));
                Assert.Contains("#push# Test if is neccesary claim token at login...", game.LogFrom(from));
                Assert.Contains("PHOTON CHAT: Subscribed to channel English", game.LogFrom(from));

                int beforeBackground = game.log.Count;
                // A one-second absence, under the limit, must still reach the analytics resume
                // listener after the restart.
                GoToBackground(1);
                game.Wait(0.1f);
                Assert.Contains("#Analytics# Resuming analytics after coming from background.", game.LogFrom(beforeBackground));
            }
        }

        // paused that long (real time), then back; no frame runs
        private static void GoToBackground(float seconds) {
            // Pausing, advancing real time and then resuming lets the resume handlers measure the
            // absence from real time alone.
            Engine.SetApplicationPaused(true);
            Engine.AdvanceRealTime(seconds);
            Engine.SetApplicationPaused(false);
        }
    }
}
