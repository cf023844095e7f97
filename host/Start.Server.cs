// The start's part for the game server stand-in: each boot starts it on 127.0.0.1 (port of Resources/CoreServerSettings.json) with the static data bundle next to the program, quit stops it; time in the background passes for it too.
using System;
using System.IO;

namespace Host {
    public static partial class Start {
        static partial void StartGameServer() {
            GameServer.Server.Start(Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        static partial void StopGameServer() {
            GameServer.Server.Stop();
        }

        // the app in the background for that long: the server's time passes too
        static partial void AdvanceServerClock(float seconds) {
            GameServer.Server.AdvanceClock(seconds);
        }
    }
}
