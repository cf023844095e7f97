using System.Collections.Generic;
using HutongGames.PlayMaker;
using TMPro;
using Zaltanix.IdleMarket.LocalNotification;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.Utils.Android;
using Zaltanix.Zensabex;
using zaltanix.ui;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;

namespace Host {
    // the game scene's tutorial: the TutorialsController with its canvas, dialog, pointers and black cover, the
    // tutorial settings installer, and one PlayMakerFSM per tutorial. An FSM graph is scene content that the first
    // commit does not hold; each FSM here holds the first commit's tutorial actions for that tutorial: it completes
    // its steps on the events the game sends for the tutorial's goal (TutorialSystem's event names, the goals that
    // TutorialSystem.ShouldBeCompleted checks), locks the camera on the element the tutorial is about, and the
    // tutorials of the first-game chain (Basic … MoneyVans, ETutorial's order) start the next one as they end; the
    // end of BuildBackery asks for a review.
    // Also the game's local notification generator and the cross-promotion (Zensabex) widgets, which the
    // "MoreGamesButton" shows as a menu button would.
    public static class GameSceneFeatures {
        // the tutorial dialog's background button: ShowDialog locks the input to this name
        public const string DialogBackgroundButton = "TutorialBackgroundButton";

        public static TutorialsController Build(SceneContext context, CameraMovementController worldCamera) {
            context.ScriptableObjectInstallers.Add(Resources.Load<TutorialInstaller>("TutorialSettings"));

            GameObject root = new GameObject("Tutorials");
            TutorialsController controller = root.AddComponent<TutorialsController>();
            Inspector.Set(controller, "_worldCamera", worldCamera);

            GameObject canvasObject = UiChild(root, "TutorialCanvas");
            Canvas canvas = canvasObject.AddComponent<Canvas>();
            canvasObject.AddComponent<CanvasScaler>();
            Inspector.Set(controller, "_tutorialCanvas", canvas);

            Image blackCover = UiChild(canvasObject, "TutorialBlackCover").AddComponent<Image>();
            Inspector.Set(controller, "_blackCover", blackCover);

            Inspector.Set(controller, "_floatingDialog", BuildDialog(canvasObject));

            GameObject pointerObject = UiChild(canvasObject, "TutorialPointer");
            TutorialPointer pointer = pointerObject.AddComponent<TutorialPointer>();
            Inspector.Set(pointer, "_pointer", UiChild(pointerObject, "Pointer").AddComponent<Animator>());
            Inspector.Set(pointer, "_canvas", canvas);
            Inspector.Set(pointer, "_icon", UiChild(pointerObject, "Icon").AddComponent<Image>());
            Inspector.Set(controller, "_pointer", pointer);

            GameObject worldPointerObject = SceneObjects.AddChild(root, "TutorialWorldPointer");
            TutorialWorldPointer worldPointer = worldPointerObject.AddComponent<TutorialWorldPointer>();
            Inspector.Set(worldPointer, "_animator", worldPointerObject.AddComponent<Animator>());
            Inspector.Set(controller, "_worldPointer", worldPointer);

            Inspector.Set(controller, "_settings", BuildTutorials(root));

            new GameObject("LocalNotifications").AddComponent<MarketLocalNotificationGenerator>();
            BuildZensabex();
            return controller;
        }

        // the widgets controller with one widget; the button's click, as wired in the inspector, disables the last
        // cross-promotion, initializes the widgets and enables it anew (so each tap shows it); a widget's click goes
        // to ZensabexWidget.OnWidgetClick
        private static void BuildZensabex() {
            GameObject canvasObject = new GameObject("ZensabexCanvas", typeof(RectTransform));
            canvasObject.AddComponent<Canvas>();
            ZensabexWidgetsController widgetsController = canvasObject.AddComponent<ZensabexWidgetsController>();
            widgetsController.widgets = new List<ZensabexWidget>();

            GameObject widgetObject = UiChild(canvasObject, "ZensabexWidget");
            ZensabexWidget widget = widgetObject.AddComponent<ZensabexWidget>();
            GameObject rawObject = UiChild(widgetObject, "Image");
            GameObject videoObject = UiChild(widgetObject, "Video");
            Inspector.Set(widget, "_rawObject", rawObject);
            Inspector.Set(widget, "_image", rawObject.AddComponent<RawImage>());
            Inspector.Set(widget, "_videoObject", videoObject);
            Inspector.Set(widget, "_videoPlayer", videoObject.AddComponent<VideoPlayer>());
            Inspector.Set(widget, "_videoName", UiChild(videoObject, "GameName").AddComponent<TextMeshProUGUI>());
            widgetObject.AddComponent<Button>().onClick.AddListener(widget.OnWidgetClick);
            widgetsController.widgets.Add(widget);
            widgetObject.SetActive(false);

            Button moreGames = UiChild(canvasObject, "MoreGamesButton").AddComponent<Button>();
            moreGames.onClick.AddListener(widgetsController.DisableZensabex);
            moreGames.onClick.AddListener(widgetsController.Initialize);
            moreGames.onClick.AddListener(widgetsController.EnableZensabex);
        }

        private static TutorialDialog BuildDialog(GameObject canvasObject) {
            GameObject dialogObject = UiChild(canvasObject, "TutorialDialog");
            TutorialDialog dialog = dialogObject.AddComponent<TutorialDialog>();
            Inspector.Set(dialog, "_charactersPerSecond", 40);
            Inspector.Set(dialog, "_backgroundContainer", UiChild(dialogObject, "Background").AddComponent<CanvasGroup>());
            Inspector.Set(dialog, "_characterContainer", UiChild(dialogObject, "Character").AddComponent<CanvasGroup>());
            GameObject message = UiChild(dialogObject, "Message");
            Inspector.Set(dialog, "_messageContainer", message.AddComponent<CanvasGroup>());
            GameObject line = UiChild(message, "Line");
            Inspector.Set(dialog, "_lineContainer", line.AddComponent<CanvasGroup>());
            GameObject label = UiChild(line, "Label");
            Inspector.Set(dialog, "_label", label.AddComponent<TextMeshProUGUI>());
            Inspector.Set(dialog, "_messageLabel", label.AddComponent<TextLocalize>());
            Inspector.Set(dialog, "_backgroundButton", UiChild(dialogObject, DialogBackgroundButton).AddComponent<Button>());
            Inspector.Set(dialog, "_face", UiChild(dialogObject, "Face").AddComponent<Image>());
            foreach(string face in new[] { "normal", "happy", "worried", "expectating" }) {
                Inspector.Set(dialog, "_" + face + "FaceSprite", Resources.Load<Sprite>("Tutorial/face_" + face));
            }
            dialog.OnLineDismissed = new UnityEvent();
            dialog.OnClose = new UnityEvent();
            dialog.OnLineFinishedDisplaying = new UnityEvent();
            return dialog;
        }

        private static TutorialsController.Setting[] BuildTutorials(GameObject root) {
            List<TutorialsController.Setting> settings = new List<TutorialsController.Setting>();

            // the first customer: a car is spawned, its customer is followed until it pays; input is locked meanwhile
            PlayMakerFSM basic = AddFsm(root, ETutorial.Basic, settings);
            FsmGameObject car = basic.FsmVariables.Add(new FsmGameObject("Car"));
            basic.FsmVariables.Add(new FsmGameObject("People"));
            basic.Fsm.States = new[] {
                State("Spawn car", "People/SPAWNED_FROM_CAR", "Follow customer",
                      new LockInput(), new SpawnCar { SpawnedCar = car }, new LockCameraOnElement { SceneObject = car },
                      Step(ETutorial.Basic, 1)),
                State("Follow customer", "People/PAY_IN_CHECKOUT", "End", Step(ETutorial.Basic, 2)),
                State("End", null, null, Step(ETutorial.Basic, 3), new UnlockInput(), new UnlockCameraFromSceneElement(),
                      new StartTutorial { Tutorial = ETutorial.UpgradeShop }),
            };

            AddGoalTutorial(root, settings, ETutorial.UpgradeShop, "FRUIT_SHOP", null, new[] { "Product/FRUIT/UPGRADED" }, ETutorial.UpgradeParking);
            AddGoalTutorial(root, settings, ETutorial.UpgradeParking, "PARKING_SHOP", null, new[] { "Parking/UPGRADED", "Parking/MARKETING_UPGRADED" }, ETutorial.UpgradeCheckout);
            AddGoalTutorial(root, settings, ETutorial.UpgradeCheckout, "CHECKOUT", null, new[] { "Employee/HIRED" }, ETutorial.MoneyVans, true);
            AddGoalTutorial(root, settings, ETutorial.MoneyVans, "MONEY_VAN", variable => new SpawnMoneyVanParked { VanReferenceOutput = variable }, new[] { "Money Van/CLAIMED" }, ETutorial.None);
            AddGoalTutorial(root, settings, ETutorial.BuildBackery, null, null, new[] { "Shop/BUILD" }, ETutorial.None, false, new AskForGooglePlayReview());
            AddGoalTutorial(root, settings, ETutorial.Evolution, null, null, new[] { "Ui/Open/EvolutionMenu" }, ETutorial.None);

            return settings.ToArray();
        }

        // two steps: the first when the tutorial starts (the camera locked on its element, after an optional action
        // that makes it), the second on the event of its goal (with checkGoal, an event sent for more than the goal,
        // once the goal holds); then an optional last action, and the next tutorial of the chain starts, or it ends
        private static void AddGoalTutorial(GameObject root, List<TutorialsController.Setting> settings, ETutorial tutorial,
                                            string element, System.Func<FsmGameObject, FsmStateAction> makeElement,
                                            string[] goalEvents, ETutorial next, bool checkGoal = false,
                                            FsmStateAction last = null) {
            PlayMakerFSM fsm = AddFsm(root, tutorial, settings);
            List<FsmStateAction> start = new List<FsmStateAction>();
            if(element != null) {
                FsmGameObject variable = fsm.FsmVariables.Add(new FsmGameObject(element));
                if(makeElement != null) {
                    start.Add(makeElement(variable));
                }
                start.Add(new LockCameraOnElement { SceneObject = variable });
            }
            start.Add(Step(tutorial, 1));

            List<FsmTransition> transitions = new List<FsmTransition>();
            foreach(string goalEvent in goalEvents) {
                transitions.Add(new FsmTransition(goalEvent, checkGoal ? "Check" : "End"));
            }

            List<FsmStateAction> end = new List<FsmStateAction> { Step(tutorial, 2), new UnlockCameraFromSceneElement() };
            if(last != null) {
                end.Add(last);
            }
            if(next == ETutorial.None) {
                end.Add(new FinishTutorial { Tutorial = tutorial });
            } else {
                end.Add(new UnlockInput());
                end.Add(new StartTutorial { Tutorial = next });
            }

            List<FsmState> states = new List<FsmState> {
                new FsmState("Goal") { Actions = start.ToArray(), Transitions = transitions.ToArray() },
                new FsmState("End") { Actions = end.ToArray() },
            };
            if(checkGoal) {
                transitions.Add(new FsmTransition(CheckGoal.ReachedEvent, "End"));
                states.Add(new FsmState("Check") { Actions = new FsmStateAction[] { new CheckGoal { Tutorial = tutorial } }, Transitions = transitions.ToArray() });
            }
            fsm.Fsm.States = states.ToArray();
        }

        private static PlayMakerFSM AddFsm(GameObject root, ETutorial tutorial, List<TutorialsController.Setting> settings) {
            GameObject fsmObject = SceneObjects.AddChild(root, "Tutorial " + tutorial);
            fsmObject.SetActive(false);
            PlayMakerFSM fsm = fsmObject.AddComponent<PlayMakerFSM>();
            fsm.FsmName = tutorial.ToString();
            settings.Add(new TutorialsController.Setting { Tutorial = tutorial, Controller = fsm });
            return fsm;
        }

        private static FsmState State(string name, string eventName, string toState, params FsmStateAction[] actions) {
            FsmState state = new FsmState(name) { Actions = actions };
            if(eventName != null) {
                state.Transitions = new[] { new FsmTransition(eventName, toState) };
            }
            return state;
        }

        // a UI object: on a canvas, objects are laid out by their RectTransform
        private static GameObject UiChild(GameObject parent, string name) {
            GameObject child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        private static CompleteTutorialStep Step(ETutorial tutorial, int step) {
            return new CompleteTutorialStep { Tutorial = tutorial, Step = new FsmInt { Value = step } };
        }

        // the goal that TutorialSystem.ShouldBeCompleted checks: reached, the state goes on with ReachedEvent
        private class CheckGoal : TutorialAction {
            public const string ReachedEvent = "GOAL_REACHED";
            public ETutorial Tutorial;

            public override void OnEnter() {
                Finish();
                if(TutorialSystem.ShouldBeCompleted(Tutorial)) {
                    Fsm.Event(ReachedEvent);
                }
            }
        }
    }
}
