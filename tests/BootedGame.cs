using System;
using System.Collections.Generic;
using System.IO;
using Host;
using zaltanix.kernel;
using UnityEngine;
using Xunit;
using Zenject;

// the engine is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    // a game booted through the start in a fresh engine, with the log it writes; dispose it at the end of the test
    // (it quits). Its PlayerPrefs folder is a fresh one that Dispose deletes, or one the test gives and keeps. The
    // game server keeps its users in the folder the test sets (GameServer.Server.DataPathVariable), else in the
    // fresh folder: a test never reads or writes the start's own users.
    public sealed class BootedGame : IDisposable {
        public readonly string persistentDataPath;
        public readonly List<string> log = new List<string>();
        private readonly bool _ownsFolder;
        private readonly bool _setsServerFolder;

        public BootedGame() : this(NewFolder(), true) {
        }

        public BootedGame(string persistentDataPath) : this(persistentDataPath, false) {
        }

        private BootedGame(string persistentDataPath, bool ownsFolder) {
            this.persistentDataPath = persistentDataPath;
            _ownsFolder = ownsFolder;
            Directory.CreateDirectory(persistentDataPath);
            if(ownsFolder && Environment.GetEnvironmentVariable(GameServer.Server.DataPathVariable) == null) {
                _setsServerFolder = true;
                Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(persistentDataPath, "server"));
            }
            Application.logMessageReceived += OnLogMessage;
            Start.Boot(persistentDataPath);
        }

        public Kernel kernel {
            get { return UnityEngine.Object.FindObjectOfType<Kernel>(); }
        }

        // the kernel's root container, which every scene's container has for parent
        public DiContainer container {
            get { return kernel.GetComponent<SceneContext>().Container; }
        }

        public void Wait(float seconds) {
            Start.Wait(seconds);
        }

        // the log lines from index `from` on
        public List<string> LogFrom(int from) {
            return log.GetRange(from, log.Count - from);
        }

        public void Dispose() {
            Start.Quit();
            Application.logMessageReceived -= OnLogMessage;
            if(_setsServerFolder) {
                Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            }
            if(_ownsFolder) {
                try {
                    Directory.Delete(persistentDataPath, true);
                } catch(IOException) {
                }
            }
        }

        private static string NewFolder() {
            return Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type) {
            log.Add(condition);
        }
    }
}
