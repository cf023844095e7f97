using System;
using System.IO;
using zaltanix.corebase.user;
using Zaltanix.Frameworks.CombatLog.Systems;
using Xunit;

namespace Tests {
    // the combat log of the kernel root refreshes through its call to the game server
    public sealed class OthersCombatLogTests : IDisposable {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));

        public OthersCombatLogTests() {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(_folder, "server"));
        }

        public void Dispose() {
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void TheCombatLogRefreshesForTheLoggedInUserAndFailsForAnUnknownOne() {
            using(BootedGame game = new BootedGame(Path.Combine(_folder, "player"))) {
                game.Wait(3);
                ICombatLogSystem combatLog = game.container.Resolve<ICombatLogSystem>();
                UserModel player = game.container.ResolveId<UserModel>("localplayer");
                Assert.False(string.IsNullOrEmpty(player.id_user));

                bool? refreshed = null;
                combatLog.RefreshData(ok => refreshed = ok);
                game.Wait(0.5f);
                Assert.True(refreshed);
                Assert.Contains(game.log, line => line.StartsWith("Call ") && line.Contains("/CombatLog/RefreshData") && line.Contains(player.id_user));
                Assert.Empty(combatLog.FindEntries());

                player.id_user = "nobody";
                refreshed = null;
                combatLog.RefreshData(ok => refreshed = ok);
                game.Wait(0.5f);
                Assert.False(refreshed);
            }
        }
    }
}
