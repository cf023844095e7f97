using System.Collections.Generic;
using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Pool;
using Zaltanix.IdleMarket.Selection;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.UnitWalk;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    // the prefabs of the game scene, as the inspector would have set them up: the pool "gameplay" (cars, people,
    // the bus and one prefab per zone controller, keyed as the code asks for them) and the Resources prefabs the
    // market loads by level (SuperMarket/market/market_lvl_N with its MarketVisualModel, SuperMarket/parking/
    // parking_lvl_N with its lanes, slots and queue). Art is blank: meshes, clips and sounds are placeholders.
    //
    // The layout, in world units: the market's entrance is at (0,0,-1), its waiting zone in front of the shops, the
    // shops in two rows behind it, the checkouts between waiting zone and entrance; the parking lies south of the
    // entrance (its object at (0,0,-10)), the road along it from west to east.
    public static class GamePrefabs {
        public const string PoolFolder = "Gameplay/Pool/";
        public const int MarketLevels = 7;
        public const int ParkingLevels = 9;

        // market-local places of the zones (PARKING stands at MarketView.parkingPosition)
        public static readonly Dictionary<string, Vector3> ZonePoints = new Dictionary<string, Vector3> {
            { "CHECKOUT1", new Vector3(-2f, 0f, 2f) },
            { "CHECKOUT2", new Vector3(2f, 0f, 2f) },
            { "FRUIT", new Vector3(-9f, 0f, 8f) },
            { "BAKERY", new Vector3(-4.5f, 0f, 8f) },
            { "MEAT", new Vector3(0f, 0f, 8f) },
            { "FISH", new Vector3(4.5f, 0f, 8f) },
            { "CLOTHING", new Vector3(9f, 0f, 8f) },
            { "FRAGANCE", new Vector3(-4.5f, 0f, 12f) },
            { "ELECTRONICS", new Vector3(4.5f, 0f, 12f) },
        };

        private static readonly string[] PoolKeys = {
            "CarView", "CarVIPView", "PeopleView", "PeopleVIPView", "BusBoosterView",
            "ShopController", "CheckoutController", "ParkingController"
        };

        public static void Register() {
            Engine.RegisterPrefab(PoolFolder + "CarView", () => BuildCar(false));
            Engine.RegisterPrefab(PoolFolder + "CarVIPView", () => BuildCar(true));
            Engine.RegisterPrefab(PoolFolder + "PeopleView", () => BuildPeople(false));
            Engine.RegisterPrefab(PoolFolder + "PeopleVIPView", () => BuildPeople(true));
            Engine.RegisterPrefab(PoolFolder + "BusBoosterView", BuildBus);
            Engine.RegisterPrefab(PoolFolder + "ShopController", BuildShop);
            Engine.RegisterPrefab(PoolFolder + "CheckoutController", BuildCheckout);
            Engine.RegisterPrefab(PoolFolder + "ParkingController", BuildParkingController);
            Engine.RegisterPrefab(PoolFolder + "MoneyFeedback", BuildMoneyFeedback);
            for(int level = 1; level <= MarketLevels; level++) {
                Engine.RegisterPrefab(ResourcesUtils.GenerateMarketPrefabPath(string.Empty, level), BuildMarketLevel);
            }
            for(int level = 1; level <= ParkingLevels; level++) {
                int parkingLevel = level;
                Engine.RegisterPrefab(ResourcesUtils.GenerateParkingPrefabPath(string.Empty, level), () => BuildParkingLevel(parkingLevel));
            }
        }

        // the pool's entries: each key with its prefab
        public static List<GameObjectPool.Entry> PoolEntries() {
            List<GameObjectPool.Entry> entries = new List<GameObjectPool.Entry>();
            foreach(string key in PoolKeys) {
                entries.Add(new GameObjectPool.Entry { key = key, prefab = Resources.Load<GameObject>(PoolFolder + key) });
            }
            return entries;
        }

        public static MoneyFeedback MoneyFeedbackPrefab() {
            return Resources.Load<GameObject>(PoolFolder + "MoneyFeedback").GetComponent<MoneyFeedback>();
        }

        public static CarMovementView.VisualSetup CarVisual() {
            return new CarMovementView.VisualSetup { Body = Resources.Load<Mesh>("Meshes/car_body"), Wheels = Resources.Load<Mesh>("Meshes/car_wheels") };
        }

        // ---- pool ----

        // CarView (root) drives the CarMovementView on "CarBody", which the walk system moves; the animator and its
        // binder (park-in and park-out events, taps) sit on the body's model
        private static GameObject BuildCar(bool vip) {
            GameObject root = new GameObject(vip ? "CarVIP" : "Car");
            GameObject body = Node(root, "CarBody");
            SplineMovable movable = body.AddComponent<SplineMovable>();
            UnitWalkController walk = body.AddComponent<UnitWalkController>();
            walk.speedForPath = 8f;
            CarMovementView movement = body.AddComponent<CarMovementView>();

            GameObject model = Node(body, vip ? "VIPCarModel" : "CarModel");
            Animator animator = model.AddComponent<Animator>();
            animator.runtimeAnimatorController = CarAnimations();
            CarAnimatorBinder binder = model.AddComponent<CarAnimatorBinder>();
            binder.Animator = animator;
            model.AddComponent<BoxCollider>();
            MeshFilter bodyMesh = Node(model, "Body").AddComponent<MeshFilter>();
            MeshFilter wheelsMesh = Node(model, "Wheels").AddComponent<MeshFilter>();

            Inspector.Set(movement, "_movable", movable);
            Inspector.Set(movement, "_animatorBinder", binder);
            Inspector.Set(movement, "_bodyMeshFilter", bodyMesh);
            Inspector.Set(movement, "_wheelsMeshFilter", wheelsMesh);
            Inspector.Set(movement, "_unitWalkController", walk);
            Inspector.Set(movement, "_visuals", new[] { CarVisual() });

            CarView view;
            if(vip) {
                CarVIPView vipView = root.AddComponent<CarVIPView>();
                Inspector.Set(vipView, "_glowParticles", Node(model, "Glow").AddComponent<ParticleSystem>());
                Inspector.Set(vipView, "_bodyMeshFilter", bodyMesh);
                Inspector.Set(vipView, "_wheelsMeshFilter", wheelsMesh);
                view = vipView;
            } else {
                view = root.AddComponent<CarView>();
            }
            Inspector.Set(view, "_car", movement);
            return root;
        }

        // the car's animations as its binder hears them: parking in or out of a slot (triggers ParkIn, ParkOut) or of
        // the VIP place (bool ParkedInVIP) ends after a second with the FinishParkIn or FinishParkOut event
        public static RuntimeAnimatorController CarAnimations() {
            return Animations(("ParkIn", "FinishParkIn"), ("ParkOut", "FinishParkOut"),
                ("ParkedInVIP", "FinishParkIn"), ("ParkedInVIP_false", "FinishParkOut"));
        }

        // a controller whose clips each send one event a second after they start
        public static RuntimeAnimatorController Animations(params (string clip, string finishEvent)[] clips) {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            List<AnimationClip> animationClips = new List<AnimationClip>();
            foreach((string clip, string finishEvent) in clips) {
                AnimationClip animationClip = new AnimationClip { name = clip };
                animationClip.AddEvent(new AnimationEvent { functionName = finishEvent, time = 1f });
                animationClips.Add(animationClip);
            }
            controller.animationClips = animationClips.ToArray();
            return controller;
        }

        // PeopleView (root) with its Man on "Man", which walks (walk controller, seeker) and is shown and hidden
        private static GameObject BuildPeople(bool vip) {
            GameObject root = new GameObject(vip ? "PeopleVIP" : "People");
            GameObject manObject = Node(root, "Man");
            Man man = manObject.AddComponent<Man>();
            UnitWalkController walk = manObject.AddComponent<UnitWalkController>();
            Seeker seeker = manObject.AddComponent<Seeker>();
            Inspector.Set(walk, "_seeker", seeker);

            Animation animation = manObject.AddComponent<Animation>();
            AnimationClip idle = Resources.Load<AnimationClip>("Animations/man_idle");
            AnimationClip walkClip = Resources.Load<AnimationClip>("Animations/man_walk");
            animation.AddClip(idle, idle.name);
            animation.AddClip(walkClip, walkClip.name);
            Inspector.Set(man, "_animation", animation);
            Inspector.Set(man, "_idleClip", idle);
            Inspector.Set(man, "_walkClip", walkClip);
            Inspector.Set(man, "_meshFilter", Node(manObject, "Mesh").AddComponent<MeshFilter>());
            Inspector.Set(man, "_walkController", walk);
            Inspector.Set(man, "_visualMeshes", new[] { Resources.Load<Mesh>("Meshes/man") });

            PeopleView view = vip ? root.AddComponent<PeopleVIPView>() : root.AddComponent<PeopleView>();
            Inspector.Set(view, "_man", man);
            Inspector.Set(view, "_visualMan", manObject.transform);
            Inspector.Set(view, "_payFx", Node(manObject, "PayFx").AddComponent<ParticleSystem>());
            Inspector.Set(view, "_angryFx", Node(manObject, "AngryFx").AddComponent<ParticleSystem>());
            Inspector.Set(view, "_angryOfWaitingFx", Node(manObject, "AngryOfWaitingFx").AddComponent<ParticleSystem>());
            Inspector.Set(view, "_sickFx", Node(manObject, "SickFx").AddComponent<ParticleSystem>());
            Inspector.Set(view, "_respawnFromCabinFx", Node(manObject, "RespawnFx").AddComponent<ParticleSystem>());
            Inspector.Set(view, "_paySounds", new[] { Resources.Load<AudioClip>("Audio/cash_register_1") });
            Inspector.Set(view, "_audio", root.AddComponent<AudioSource>());
            return root;
        }

        private static GameObject BuildBus() {
            GameObject root = new GameObject("Bus");
            BusBoosterView view = root.AddComponent<BusBoosterView>();
            GameObject model = Node(root, "BusModel");
            Inspector.Set(view, "_movable", root.AddComponent<SplineMovable>());
            Inspector.Set(view, "_animator", model.AddComponent<Animator>());
            Inspector.Set(view, "_bodyMeshFilter", model.AddComponent<MeshFilter>());
            return root;
        }

        // a shop: its counter with four employee places, each with the customer's place and a progress bar
        private static GameObject BuildShop() {
            GameObject root = new GameObject("Shop");
            GeneratorController controller = root.AddComponent<GeneratorController>();
            GeneratorView view = root.AddComponent<GeneratorView>();
            root.AddComponent<SelectController>().type = SelectController.eType.ZONE;
            root.AddComponent<BoxCollider>();
            Inspector.Set(controller, "_view", view);
            BuildCounter(root, view, 4);
            return root;
        }

        // a checkout: one cashier; the queue grows from the counter towards the waiting zone
        private static GameObject BuildCheckout() {
            GameObject root = new GameObject("Checkout");
            CheckoutController controller = root.AddComponent<CheckoutController>();
            GeneratorView view = root.AddComponent<GeneratorView>();
            root.AddComponent<SelectController>().type = SelectController.eType.CHECKOUT;
            root.AddComponent<BoxCollider>();
            Node(root, "Register").AddComponent<AudioSource>();
            Inspector.Set(controller, "_view", view);
            Inspector.Set(controller, "displacementQueue", new Vector3(0f, 0f, 0.8f));
            BuildCounter(root, view, 1);
            return root;
        }

        private static void BuildCounter(GameObject root, GeneratorView view, int places) {
            GameObject visual = Node(root, "Counter");
            GameObject[] employees = new GameObject[places];
            Transform[] customerPoints = new Transform[places];
            Image[] progressBars = new Image[places];
            for(int i = 0; i < places; i++) {
                float x = (i - (places - 1) / 2f) * 1f;
                employees[i] = Node(visual, "Employee" + i, x, 0f, 1f);
                employees[i].AddComponent<Animator>();
                customerPoints[i] = Node(visual, "CustomerPoint" + i, x, 0f, 1f + 0.8f).transform;
                GameObject bar = Node(visual, "Progress" + i, x, 2f, 1f);
                progressBars[i] = bar.AddComponent<Image>();
                bar.SetActive(false);
            }
            Inspector.Set(view, "_visualElement", visual);
            Inspector.Set(view, "_employees", employees);
            Inspector.Set(view, "_customerPoints", customerPoints);
            Inspector.Set(view, "_progressBars", progressBars);
        }

        // the parking zone; ParkingView puts the parking of its level (parking_lvl_N) under "Level"
        private static GameObject BuildParkingController() {
            GameObject root = new GameObject("Parking");
            ParkingController controller = root.AddComponent<ParkingController>();
            ParkingView view = root.AddComponent<ParkingView>();
            root.AddComponent<SelectController>().type = SelectController.eType.PARKING;
            root.AddComponent<BoxCollider>();
            Inspector.Set(view, "_visualContainer", Node(root, "Level").transform);
            Inspector.Set(controller, "_view", view);
            return root;
        }

        private static GameObject BuildMoneyFeedback() {
            GameObject root = new GameObject("MoneyFeedback");
            MoneyFeedback feedback = root.AddComponent<MoneyFeedback>();
            Inspector.Set(feedback, "_label", Node(root, "Label").AddComponent<TextMeshPro>());
            Inspector.Set(feedback, "_offset", new Vector3(0f, 2f, 0f));
            return root;
        }

        // ---- Resources: SuperMarket/market/market_lvl_N ----

        // the market's layout: exit, waiting zones, the place of every zone, the office (tappable, with the general
        // manager and the manager's notification) and the VIP walks; the same for every number of shops
        private static GameObject BuildMarketLevel() {
            GameObject root = new GameObject("MarketLayout");
            MarketVisualModel model = root.AddComponent<MarketVisualModel>();
            model.exit = Node(root, "Exit", 0f, 0f, -1f).transform;
            model.waitZone = Node(root, "WaitZone", 0f, 0f, 5f).AddComponent<BoxCollider>();
            model.waitZone.size = new Vector3(10f, 1f, 2.5f);
            model.checkoutWaitZone = Node(root, "CheckoutWaitZone", 0f, 0f, 3.8f).AddComponent<BoxCollider>();
            model.checkoutWaitZone.size = new Vector3(6f, 1f, 0.6f);

            List<MarketVisualModel.ZonePoint> zonePoints = new List<MarketVisualModel.ZonePoint>();
            foreach(KeyValuePair<string, Vector3> zone in ZonePoints) {
                zonePoints.Add(new MarketVisualModel.ZonePoint { zone = zone.Key, point = Node(root, "Point" + zone.Key, zone.Value.x, zone.Value.y, zone.Value.z).transform });
            }
            Inspector.Set(model, "_zonePoints", zonePoints.ToArray());

            GameObject office = Node(root, "OFFICE", 13f, 0f, 4f);
            office.AddComponent<SelectController>().type = SelectController.eType.OFFICE;
            office.AddComponent<BoxCollider>();
            model.generalManager = Node(office, "GeneralManager");
            GameObject notification = Node(office, "ManagerNotification", 0f, 3f, 0f);
            model.managerNotification = notification.AddComponent<WorldNotificationAlert>();
            Inspector.Set(model.managerNotification, "_animator", notification.AddComponent<Animator>());

            model.pointsVIPGems = new[] { Node(root, "VIPGems0", 0f, 0f, 5f).transform, Node(root, "VIPGems1", 13f, 0f, 2f).transform };
            model.pointsVIPShops = new[] { Node(root, "VIPShops0", -9f, 0f, 6.5f).transform, Node(root, "VIPShops1", 0f, 0f, 6.5f).transform, Node(root, "VIPShops2", 9f, 0f, 6.5f).transform };
            return root;
        }

        // ---- Resources: SuperMarket/parking/parking_lvl_N ----

        // a parking of level N (its employees): min(N,4) lanes of 4 slots, 4+N-4 slots a lane past level 4, and
        // from level 9 the underground parking (sized by ParkingView); the road with its entry and exit, a queue of
        // three cars, the bus stop, the VIP place and the walks between parking and market entrance ((0,0,9) here)
        private static GameObject BuildParkingLevel(int level) {
            GameObject root = new GameObject("ParkingLayout");
            ParkingVisualModel model = root.AddComponent<ParkingVisualModel>();
            model.CarSpawnPoint = Node(root, "CarSpawnPoint", -30f, 0f, -8f).transform;
            model.EntryPath = new[] { Node(root, "Entry0", -12f, 0f, -8f).transform, Node(root, "Entry1", -10f, 0f, -5f).transform };
            model.CarDespawnPoint = Node(root, "CarDespawnPoint", 30f, 0f, -8f).transform;
            model.ExitPath = new[] { Node(root, "Exit0", 10f, 0f, -5f).transform, Node(root, "Exit1", 12f, 0f, -8f).transform };

            int lanes = Mathf.Min(level, 4);
            int slots = level <= 4 ? 4 : level;
            for(int k = 0; k < lanes; k++) {
                float z = -3f + 3f * k;
                GameObject laneObject = Node(root, "Lane" + k, 0f, 0f, 0f);
                ParkingLane lane = laneObject.AddComponent<ParkingLane>();
                Inspector.Set(lane, "_inPoint", Node(laneObject, "In", -10f, 0f, z).transform);
                Inspector.Set(lane, "_outPoint", Node(laneObject, "Out", 10f, 0f, z).transform);
                Inspector.Set(lane, "_walkwayToMarket", new[] { Node(laneObject, "Walk0", 0f, 0f, z + 1.5f).transform, Node(laneObject, "Walk1", 0f, 0f, 9f).transform });
                for(int j = 0; j < slots; j++) {
                    float x = -8f + 16f * j / Mathf.Max(1, slots - 1);
                    GameObject slotObject = Node(laneObject, "Slot" + j);
                    ParkingSlot slot = slotObject.AddComponent<ParkingSlot>();
                    Inspector.Set(slot, "_inPoint", Node(slotObject, "In", x, 0f, z).transform);
                    Inspector.Set(slot, "_parkedPoint", Node(slotObject, "Parked", x, 0f, z + 1.5f).transform);
                }
            }

            for(int q = 0; q < 3; q++) {
                Node(root, "QueueSlot" + q, -16f - 3f * q, 0f, -8f).AddComponent<ParkingQueueSlot>();
            }

            model.BusPoint = Node(root, "BusPoint", -6f, 0f, -8f).transform;
            GameObject footEntry = Node(root, "OnFootEntry");
            Node(footEntry, "P0", -6f, 0f, -6.5f);
            Node(footEntry, "P1", 0f, 0f, -6.5f);
            Node(footEntry, "P2", 0f, 0f, 9f);
            model.OnFootEntryPathContainer = footEntry.transform;
            GameObject footExit = Node(root, "OnFootExit");
            Node(footExit, "P0", 0f, 0f, -6.5f);
            Node(footExit, "P1", 30f, 0f, -6.5f);
            model.OnFootExitPathContainers = new[] { footExit.transform };

            model.VipPoint = Node(root, "VipPoint", 13f, 0f, -5f).transform;
            model.VipClientPoint = Node(root, "VipClientPoint", 13f, 0f, -3.5f).transform;

            GameObject usage = Node(root, "ParkingUsage", 0f, 3f, -6f);
            model.UsageDisplayer = usage.AddComponent<ParkingUsageDisplayer>();
            Inspector.Set(model.UsageDisplayer, "_label", usage.AddComponent<TextMeshPro>());

            if(level >= 9) {
                GameObject undergroundObject = Node(root, "Underground");
                ParkingUndergroundLane underground = undergroundObject.AddComponent<ParkingUndergroundLane>();
                // room for every underground place the parking can open (ParkingView keeps the usage of 256): a new
                // layout takes over the places in use before ParkingView sizes it to the level
                underground.Capacity = 256;
                underground.EntryPath = new[] { Node(undergroundObject, "Entry", -8f, -2f, -3f).transform };
                underground.ExitPath = new[] { Node(undergroundObject, "Exit", 8f, -2f, -3f).transform };
                underground.Walkway = new[] { Node(undergroundObject, "Walk0", -8f, 0f, -2f).transform, Node(undergroundObject, "Walk1", 0f, 0f, 9f).transform };
            }
            return root;
        }

        public static GameObject Node(GameObject parent, string name, float x = 0f, float y = 0f, float z = 0f) {
            GameObject node = new GameObject(name);
            if(parent != null) {
                node.transform.SetParent(parent.transform, false);
            }
            node.transform.localPosition = new Vector3(x, y, z);
            return node;
        }
    }
}
