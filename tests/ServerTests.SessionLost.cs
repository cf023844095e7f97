using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.progress;
using Xunit;

namespace Tests {
    // the lost session needs the game scene's enter tasks (TaskRestartOnSessionLost)
    public sealed partial class ServerTests {
        [Fact]
        public void ALostSessionRestartsTheGameWhichLogsInAgain() {
            using(BootedGame game = new BootedGame(NewPlayerPrefsFolder())) {
                game.Wait(5);
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<Zaltanix.IdleMarket.Tasks.TaskRestartOnSessionLost>());
                CoreServerSettings settings = game.container.Resolve<CoreServerSettings>();
                settings.session = "lost";
                int from = game.log.Count;

                game.container.Resolve<CallFactory>().Create<CallProgressSet>().Call();
                game.Wait(3);

                Assert.Contains(game.LogFrom(from), line => line.StartsWith("Call ") && line.Contains("/User/Login"));
                Assert.Contains("EnterTasks: TaskRefreshSplashScreen", game.LogFrom(from));
                Assert.NotEqual("lost", settings.session);
            }
        }
    }
}
