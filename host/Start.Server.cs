// The start's part for the game server stand-in: each boot starts it on 127.0.0.1 (port of Resources/CoreServerSettings.json) with the static data bundle next to the program, quit stops it; its clock runs on the time of the world the start simulates.
using System;
using System.IO;
using UnityEngine;

namespace Host {
    public static partial class Start {
        // the server's time moves on with the engine's real time (frames and time in the background), which Boot's
        // Engine.Reset has just set to 0; the server's thread reads that float whole
        static partial void StartGameServer() {
            GameServer.Server.Start(Path.Combine(AppContext.BaseDirectory, "Resources"), () => Time.realtimeSinceStartup);
        }

        static partial void StopGameServer() {
            GameServer.Server.Stop();
        }
    }
}
