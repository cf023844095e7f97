using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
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
        public const string GameEntered = "Kernel: scene Market - Game entered";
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

        // the value once it is neither null nor false, looked at every half second of game time
        public T WaitFor<T>(Func<T> value, float seconds) {
            for(float waited = 0; waited < seconds; waited += 0.5f) {
                T current = value();
                if(current != null && !current.Equals(false)) {
                    return current;
                }
                Wait(0.5f);
            }
            Assert.Fail("waited " + seconds + " s in vain");
            return default(T);
        }

        // the game scene's market, once the start has entered it that many times (a restart enters it again)
        public MarketModel EnterGame(int times = 1) {
            WaitFor(() => log.Count(line => line == GameEntered) >= times, 120);
            return Gameplay.GetMarketModel();
        }

        // the market with the tutorials done (vans and VIP cars wait for them)
        public MarketModel EnterGameAfterTutorials() {
            MarketModel market = EnterGame();
            foreach(ETutorial tutorial in Enum.GetValues(typeof(ETutorial))) {
                Gameplay.TutorialSystem.Complete(tutorial);
            }
            Gameplay.TutorialSystem.FinishTutorial(Gameplay.TutorialSystem.Controller.CurrentTutorial);
            Gameplay.TutorialSystem.UnlockInput();
            return market;
        }

        public static GameplaySystem Gameplay {
            get { return UnityEngine.Object.FindObjectOfType<GameplaySystem>(); }
        }

        // a binding of the game scene's container
        public static T Resolve<T>(string id = null) {
            DiContainer container = UnityEngine.Object.FindObjectsOfType<SceneContext>().First(context => context.gameObject.scene.name == "Market - Game").Container;
            return id == null ? container.Resolve<T>() : container.ResolveId<T>(id);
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
