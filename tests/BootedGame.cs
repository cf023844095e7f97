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
    // (it quits). Its PlayerPrefs folder is a fresh one that Dispose deletes, or one the test gives and keeps.
    public sealed class BootedGame : IDisposable {
        public readonly string persistentDataPath;
        public readonly List<string> log = new List<string>();
        private readonly bool _ownsFolder;

        public BootedGame() : this(Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"))) {
            _ownsFolder = true;
        }

        public BootedGame(string persistentDataPath) {
            this.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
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
            if(_ownsFolder) {
                try {
                    Directory.Delete(persistentDataPath, true);
                } catch(IOException) {
                }
            }
        }

        private void OnLogMessage(string condition, string stackTrace, LogType type) {
            log.Add(condition);
        }
    }
}
