using System;
using System.Collections.Generic;
using zaltanix.idlechoco;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.video;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Tasks;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using Zenject;

namespace Host {
    // builds the game scene "Market - Game" (KernelSettings id 1, loaded additively from the splash): its
    // SceneController with the enter tasks, its SceneContext (parent: the kernel's root container) with the
    // game's installers, the game systems wired as the inspector would, the pool "gameplay", the world camera,
    // and the UI and features parts (GameSceneUI, GameSceneFeatures). Also the scenes the game loads by name:
    // the decorations of an evolution (the static data's evolutions[].scene) and the evolution animation.
    public static class GameScene {
        public const string Name = "Market - Game";
        public const string DecorationsScene = "Market - Decoration";
        public const string EvolutionAnimationScene = "Market - Evolution Animation";
        // the evolutions of the market (the bundle's "evolutions", MarketGameStaticModel.EvolutionCounts): the
        // evolution menu's levels, and the cutscene's looks, one each
        internal const int Evolutions = 3;

        // adds this scene's builder, and those of the scenes the game loads by name; registers the game's prefabs
        public static void Register(Dictionary<string, Action> builders) {
            builders[Name] = Build;
            builders[DecorationsScene] = BuildDecorations;
            builders[EvolutionAnimationScene] = BuildEvolutionAnimation;
            GamePrefabs.Register();
        }

        public static void Build() {
            SceneContext context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ParentContractNames.Add(SplashScene.KernelContract);

            GameObject controllerObject = new GameObject("GameSceneController");
            SceneController controller = controllerObject.AddComponent<SceneController>();
            GameObject enterTasks = SceneObjects.AddChild(controllerObject, "EnterTasks");
            controller.enterTasks = enterTasks.AddComponent<TaskManager>();
            SceneObjects.AddTask<TaskInitAudio>(enterTasks);
            SceneObjects.AddTask<TaskStartGame>(enterTasks);
            SceneObjects.AddTask<TaskShowMainMenu>(enterTasks);
            SceneObjects.AddTask<TaskShowWelcomeBackMenu>(enterTasks);
            SceneObjects.AddTask<TaskCheckStatistics>(enterTasks);
            SceneObjects.AddTask<TaskRestartOnSessionLost>(enterTasks);
            SceneObjects.AddTask<TaskEnableInactivityCheck>(enterTasks);
            SceneObjects.AddTask<TaskPreloadVideoAd>(enterTasks);
            GameObject exitTasks = SceneObjects.AddChild(controllerObject, "ExitTasks");
            controller.exitTasks = exitTasks.AddComponent<TaskManager>();
            SceneObjects.AddTask<TaskDisableSelectSystem>(exitTasks);

            CameraMovementController worldCamera = BuildWorldCamera();

            GameObject gameplay = new GameObject("Gameplay");
            GameplaySystem gameplaySystem = SceneObjects.AddChild(gameplay, "GameplaySystem").AddComponent<GameplaySystem>();
            MarketSystem marketSystem = BuildMarket(gameplay);
            CarSystem carSystem = SceneObjects.AddChild(gameplay, "CarSystem").AddComponent<CarSystem>();
            CheckoutSystem checkoutSystem = SceneObjects.AddChild(gameplay, "CheckoutSystem").AddComponent<CheckoutSystem>();
            MoneyVanSystem moneyVanSystem = BuildMoneyVans(gameplay);
            GameObjectPool pool = SceneObjects.AddChild(gameplay, "GameplayPool").AddComponent<GameObjectPool>();
            Inspector.Set(pool, "_entries", GamePrefabs.PoolEntries());
            SceneObjects.AddChild(gameplay, "AstarPath").AddComponent<AstarPath>();

            GameObject audioObject = SceneObjects.AddChild(gameplay, "AudioSystem");
            AudioSystem audioSystem = audioObject.AddComponent<AudioSystem>();
            Inspector.Set(audioSystem, "_musicSource", SceneObjects.AddChild(audioObject, "Music").AddComponent<AudioSource>());
            Inspector.Set(audioSystem, "_musicClips", new[] { Resources.Load<AudioClip>("Audio/music_market") });

            UISystem uiSystem = GameSceneUI.Build(gameplaySystem, worldCamera);

            // GameplaySystem is the first object bound FromInstance (DIGameplayInstaller's first line): its injection
            // must start before anything else resolves TutorialSystem
            DIGameplayInstaller gameplayInstaller = gameplay.AddComponent<DIGameplayInstaller>();
            Inspector.Set(gameplayInstaller, "_gameplaySystem", gameplaySystem);
            Inspector.Set(gameplayInstaller, "_gameplayPool", pool);
            Inspector.Set(gameplayInstaller, "_uiSystem", uiSystem);
            Inspector.Set(gameplayInstaller, "_checkoutSystem", checkoutSystem);
            Inspector.Set(gameplayInstaller, "_carSystem", carSystem);
            Inspector.Set(gameplayInstaller, "_marketSystem", marketSystem);
            Inspector.Set(gameplayInstaller, "_moneyVanSystem", moneyVanSystem);
            context.Installers.Add(gameplayInstaller);

            DIAudioSystemInstaller audioInstaller = gameplay.AddComponent<DIAudioSystemInstaller>();
            audioInstaller.audioSystem = audioSystem;
            context.Installers.Add(audioInstaller);

            GameSceneFeatures.Build(context, worldCamera);
        }

        // the orthographic world camera over the market and the parking, its movement bounded by two corners
        private static CameraMovementController BuildWorldCamera() {
            GameObject cameraObject = new GameObject("WorldCamera");
            cameraObject.tag = "MainCamera";
            cameraObject.transform.position = new Vector3(0f, 30f, -30f);
            cameraObject.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 18f;
            CameraMovementController movement = cameraObject.AddComponent<CameraMovementController>();
            movement.BottomLeftPoint = GamePrefabs.Node(null, "CameraBottomLeft", -25f, 0f, -30f).transform;
            movement.TopRightPoint = GamePrefabs.Node(null, "CameraTopRight", 25f, 0f, 20f).transform;
            return movement;
        }

        // MarketSystem with its view (the market's place, the parking's place, the checkouts' container), the timer and
        // the money feedback
        private static MarketSystem BuildMarket(GameObject gameplay) {
            GameObject marketObject = SceneObjects.AddChild(gameplay, "MarketSystem");
            MarketSystem marketSystem = marketObject.AddComponent<MarketSystem>();

            GameObject viewObject = SceneObjects.AddChild(marketObject, "MarketView");
            MarketView view = viewObject.AddComponent<MarketView>();
            view.CheckoutsContainer = SceneObjects.AddChild(viewObject, "Checkouts").AddComponent<MovableStatic>();
            Inspector.Set(view, "marketPosition", GamePrefabs.Node(viewObject, "MarketPosition").transform);
            Inspector.Set(view, "parkingPosition", GamePrefabs.Node(viewObject, "ParkingPosition", 0f, 0f, -10f).transform);
            Inspector.Set(marketSystem, "_view", view);

            GameObject timerObject = SceneObjects.AddChild(marketObject, "MarketTimer");
            Timer timer = timerObject.AddComponent<Timer>();
            Inspector.Set(timer, "_label", timerObject.AddComponent<TextMeshProUGUI>());
            Inspector.Set(marketSystem, "_timer", timer);

            MarketVisualFeedbackSystem feedback = SceneObjects.AddChild(marketObject, "MoneyFeedback").AddComponent<MarketVisualFeedbackSystem>();
            Inspector.Set(feedback, "_moneyFeedbackPrefab", GamePrefabs.MoneyFeedbackPrefab());
            marketSystem.VisualFeedback = feedback;
            return marketSystem;
        }

        // the money vans: two vans that park on the road (their animator parks in and out with the bool IsParked) and
        // are tapped by name ("MoneyVan0", "MoneyVan1")
        private static MoneyVanSystem BuildMoneyVans(GameObject gameplay) {
            GameObject vansObject = SceneObjects.AddChild(gameplay, "MoneyVanSystem");
            MoneyVanSystem vans = vansObject.AddComponent<MoneyVanSystem>();
            MoneyVanView[] views = new MoneyVanView[2];
            for(int i = 0; i < views.Length; i++) {
                GameObject vanObject = GamePrefabs.Node(vansObject, "Van" + i, -5f + 4f * i, 0f, -16f);
                views[i] = vanObject.AddComponent<MoneyVanView>();
                GameObject model = SceneObjects.AddChild(vanObject, "MoneyVan" + i);
                Animator animator = model.AddComponent<Animator>();
                animator.runtimeAnimatorController = GamePrefabs.Animations(("IsParked", "FinishParkIn"), ("IsParked_false", "FinishParkOut"));
                CarAnimatorBinder binder = model.AddComponent<CarAnimatorBinder>();
                binder.Animator = animator;
                model.AddComponent<BoxCollider>();
                Inspector.Set(views[i], "_animatorBinder", binder);
                Inspector.Set(views[i], "_bodyMeshFilter", model.AddComponent<MeshFilter>());
                Inspector.Set(views[i], "_clickedFx", SceneObjects.AddChild(model, "ClickedFx").AddComponent<ParticleSystem>());
            }
            Inspector.Set(vans, "_vansPool", views);
            return vans;
        }

        // the decorations of an evolution: its visual setup (no prefab prefix: the plain market and parking prefabs;
        // one car look) and the camera's bounds
        public static void BuildDecorations() {
            EvolutionVisualsSetup setup = new GameObject("EvolutionVisualsSetup").AddComponent<EvolutionVisualsSetup>();
            setup.PrefabPrefix = string.Empty;
            setup.CarVisuals = new CarSystem.Visuals { Cars = new[] { GamePrefabs.CarVisual() } };
            GamePrefabs.Node(null, "cameraBound1", -25f, 0f, -30f);
            GamePrefabs.Node(null, "cameraBound2", 25f, 0f, 20f);
        }

        // the evolution cutscene: its timeline director, the sky and city rows it repaints for each evolution, its labels.
        // The timeline outlasts the visual swap it holds (2 s in): the HUD comes back when it stops, after the market's reload
        public static void BuildEvolutionAnimation() {
            GameObject root = new GameObject("EvolutionAnimation");
            root.AddComponent<PlayableDirector>().duration = 3;
            EvolutionAnimationController controller = root.AddComponent<EvolutionAnimationController>();
            Inspector.Set(controller, "_sky", SceneObjects.AddChild(root, "Sky").AddComponent<SpriteRenderer>());
            Inspector.Set(controller, "_cityRows", new[] { SceneObjects.AddChild(root, "CityRow").AddComponent<MeshFilter>() });
            Inspector.Set(controller, "_cityNameLabel", SceneObjects.AddChild(root, "CityNameLabel").AddComponent<TextMeshProUGUI>());
            Inspector.Set(controller, "_multiplierLabel", SceneObjects.AddChild(root, "MultiplierLabel").AddComponent<TextMeshProUGUI>());
            Inspector.Set(controller, "_openingLabel", SceneObjects.AddChild(root, "OpeningLabel").AddComponent<TextMeshPro>());
            EvolutionAnimationController.EvolutionLevelVisuals[] visuals = new EvolutionAnimationController.EvolutionLevelVisuals[Evolutions];
            for(int level = 0; level < visuals.Length; level++) {
                visuals[level] = new EvolutionAnimationController.EvolutionLevelVisuals {
                    Level = level,
                    Sky = Resources.Load<Sprite>("Evolution/sky_" + level),
                    Mesh = Resources.Load<Mesh>("Evolution/city_" + level)
                };
            }
            Inspector.Set(controller, "_visuals", visuals);
        }
    }
}
