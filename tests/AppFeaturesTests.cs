/*
 * Drives a fully booted game through BootedGame and judges each feature by the lines it writes to
 * the Unity log, by the state of controllers found in the scene, and by bindings of the game
 * scene's container. Each test boots its own game in a using block, so Dispose quits it at the
 * end. Tests that check a second start call Start.Quit and then Start.Boot on the same
 * persistentDataPath, which keeps both PlayerPrefs and the server's users. Log checks record the
 * log's count as `from` before an action and then look only at later lines, so lines from an
 * earlier start or step can never satisfy them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Scripts.Events;
using Host;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Server.Engine.Events;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using UnityEngine;
using Xunit;
using Zenject;
using static Tests.BootedGame;

namespace Tests {
    // the tutorial, analytics, the app going to the background, notifications, review, audio, camera and
    // cross-promotion from the start, and the rules of the tutorial and of the analytics of the server calls
    public class AppFeaturesTests {

        /// <summary>
        /// On a new device the game starts in the Basic tutorial with the camera locked and every
        /// tap refused. Once PlayerPrefs holds Basic at 3 and the server has replied to the
        /// matching Progress/Set, the controller has moved on to UpgradeShop and taps are taken
        /// again. A second boot on the same folder must log that Basic is already completed and
        /// start in UpgradeShop.
        /// </summary>
        [Fact]
        public void ANewGamePlaysTheBasicTutorialHoldingInputAndCameraThenSavesItAndGoesOn() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGame();
                // After the reboot below, the controller is looked up again rather than reusing
                // this reference.
                TutorialsController tutorials = UnityEngine.Object.FindObjectOfType<TutorialsController>();
                CameraMovementController camera = UnityEngine.Object.FindObjectOfType<CameraMovementController>();
                Assert.Equal(ETutorial.Basic, tutorials.CurrentTutorial);
                Assert.True(camera.IsLocked);
                // A false result from Start.Tap means the tap did not go through, which here is
                // the sign that the tutorial holds the input.
                Assert.False(Start.Tap("PauseButton"), "the input was not locked");

                // the tutorial's customer pays: the last step is saved on the device and on the server
                game.WaitFor(() => PlayerPrefs.GetInt("Basic") == 3, 180);
                // The wait matches the reply rather than the call, so the server has stored the
                // step before the checks go on. The chapter name and currentLevel 3 must both
                // appear in the same line.
                game.WaitFor(() => game.log.Any(line => line.StartsWith("Reply Progress/Set") && line.Contains("\"Basic\"") && line.Contains("\"currentLevel\":3")), 5);
                Assert.Equal(ETutorial.UpgradeShop, tutorials.CurrentTutorial);
                Assert.True(Start.Tap("PauseButton"), "the input stayed locked");
                Assert.True(Start.Tap("PauseButton"));

                // the next start does not play it again
                Start.Quit();
                // This marks where the second boot's lines begin, so the GameEntered line of the
                // first boot cannot end the wait below.
                int from = game.log.Count;
                Start.Boot(game.persistentDataPath);
                game.WaitFor(() => game.log.Skip(from).Contains(GameEntered), 120);
                Assert.Contains("#Tutorial# Basic is already completed.", game.log.Skip(from));
                Assert.Equal(ETutorial.UpgradeShop, UnityEngine.Object.FindObjectOfType<TutorialsController>().CurrentTutorial);
            }
        }

        /// <summary>
        /// UpgradeParking is refused while UpgradeShop is unfinished, and the log says why. A
        /// tutorial's goal reached by other means completes it: a FRUIT zone at level 2 marks
        /// UpgradeShop done and lets UpgradeParking start. Only one Progress/Set, carrying the
        /// chapter's last level, reaches the server.
        /// </summary>
        [Fact]
        public void TutorialsStartInTheirOrderAReachedGoalCompletesOneAndOnlyItsLastStepGoesToTheServer() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                TutorialSystem tutorials = Gameplay.TutorialSystem;

                Assert.False(tutorials.ShouldStartTutorial(ETutorial.UpgradeParking));
                Assert.Contains("#Tutorial# Tutorial UpgradeShop is not yet completed.", game.log);

                // a fruit shop upgraded before its tutorial counts as the tutorial done
                int from = game.log.Count;
                market.zones["FRUIT"].level = 2;
                Assert.False(tutorials.ShouldStartTutorial(ETutorial.UpgradeShop));
                Assert.True(tutorials.IsCompleted(ETutorial.UpgradeShop));
                Assert.True(tutorials.ShouldStartTutorial(ETutorial.UpgradeParking));
                game.Wait(1);
                List<string> progressCalls = game.log.Skip(from).Where(line => line.Contains("/Progress/Set")).ToList();
                // The 41 characters taken from "chapter" are exactly the length of the expected
                // text: 9 for "chapter" with its quotes, 1 for the colon, 13 for "UpgradeShop"
                // with its quotes, 1 for the comma, 15 for "current_level" with its quotes, 1 for
                // the colon and 1 for the 2. The one-element array also requires that exactly one
                // progress call was made.
                Assert.Equal(new[] { "\"chapter\":\"UpgradeShop\",\"current_level\":2" }, progressCalls.Select(line => line.Substring(line.IndexOf("\"chapter\""), 41)));

                // UpgradeCheckout's state machine: a hire at a shop is not its goal, the second checkout opened is;
                // completing UpgradeParking, which the start's sync left unstarted, sends each of its 2 steps once
                from = game.log.Count;
                tutorials.Complete(ETutorial.UpgradeParking);
                // Only the last two characters of each step event are compared, so the steps 01
                // and 02 must each be logged once and in that order.
                Assert.Equal(new[] { "01", "02" }, game.log.Skip(from).Where(line => line.StartsWith("GameAnalytics.NewDesignEvent Tutorial:UpgradeParking:Steps:")).Select(line => line.Substring(line.Length - 2)));
                tutorials.StartTutorial(ETutorial.UpgradeCheckout);
                game.Wait(1);
                // With this much money, neither the hire nor the level-up below can be refused for
                // its cost.
                market.money = 1e6;
                Gameplay.MarketSystem.BuyEmployeeToGenerator("FRUIT");
                Assert.False(tutorials.IsCompleted(ETutorial.UpgradeCheckout));
                // Levelling up CHECKOUT2 opens the second checkout, which is this tutorial's goal.
                // It must return true and complete UpgradeCheckout, after which MoneyVans becomes
                // the current tutorial.
                Assert.True(Gameplay.MarketSystem.LevelUpGenerator("CHECKOUT2"));
                Assert.True(tutorials.IsCompleted(ETutorial.UpgradeCheckout));
                Assert.Equal(ETutorial.MoneyVans, tutorials.Controller.CurrentTutorial);
            }
        }

        /// <summary>
        /// For a missing local key, the server's progress decides. Basic, stored on the server
        /// before quitting, is completed again after this device loses it, and the log shows its
        /// progress at 3. UpgradeShop, at step 1 only on this device, is logged as uncomplete and
        /// becomes the current tutorial.
        /// </summary>
        [Fact]
        public void TheServersProgressCompletesATutorialAndAnUnfinishedOneReplaysItsLastStep() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGame();
                Gameplay.TutorialSystem.Complete(ETutorial.Basic);
                // Waiting for the server's reply ensures the server has stored Basic before the
                // quit.
                game.WaitFor(() => game.log.Any(line => line.StartsWith("Reply Progress/Set") && line.Contains("\"Basic\"")), 5);
                Start.Quit();

                // this device forgets Basic (the server has it), and has UpgradeShop half done (the server has not)
                PlayerPrefs.DeleteKey("Basic");
                PlayerPrefs.SetInt("UpgradeShop", 1);
                // Save writes the changed keys before the next boot reads them.
                PlayerPrefs.Save();
                int from = game.log.Count;
                Start.Boot(game.persistentDataPath);
                game.WaitFor(() => game.log.Skip(from).Contains(GameEntered), 120);

                TutorialSystem tutorials = Gameplay.TutorialSystem;
                Assert.True(tutorials.IsCompleted(ETutorial.Basic));
                Assert.Contains("#Tutorial# Tutorial Basic progress is at 3", game.log.Skip(from));
                Assert.Equal(ETutorial.UpgradeShop, UnityEngine.Object.FindObjectOfType<TutorialsController>().CurrentTutorial);
                Assert.Contains("#Tutorial# Tutorial UpgradeShop as uncomplete.", game.log.Skip(from));
            }
        }

        /// <summary>
        /// With the first five tutorials completed and the current one finished, reaching the
        /// bakery's build cost starts BuildBackery. Building the bakery completes it and leaves no
        /// tutorial playing. Adding the price of market evolution 1 then starts Evolution.
        /// </summary>
        [Fact]
        public void TheBakeryAndEvolutionTutorialsStartWhenTheMoneyReachesThem() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                TutorialSystem tutorials = Gameplay.TutorialSystem;
                foreach(ETutorial tutorial in new[] { ETutorial.Basic, ETutorial.UpgradeShop, ETutorial.UpgradeParking, ETutorial.UpgradeCheckout, ETutorial.MoneyVans }) {
                    tutorials.Complete(tutorial);
                }
                // Complete only marks each tutorial; FinishTutorial then ends whichever one the
                // controller still has as current.
                tutorials.FinishTutorial(tutorials.Controller.CurrentTutorial);
                TutorialsController controller = tutorials.Controller;

                // This adds exactly the gap, so the money ends equal to the build cost: for
                // example, with 40 held and a cost of 100, it adds 60.
                Gameplay.MarketSystem.AddMoneyAmount(market.zones["BAKERY"].BuildCost - market.money);
                Assert.Equal(ETutorial.BuildBackery, controller.CurrentTutorial);

                game.Wait(1);
                Gameplay.MarketSystem.LevelUpGenerator("BAKERY");
                Assert.True(tutorials.IsCompleted(ETutorial.BuildBackery));
                Assert.False(controller.IsPlayingAnyTutorial);

                Gameplay.MarketSystem.AddMoneyAmount(Resolve<Zaltanix.IdleMarket.Model.MarketGameStaticModel>().GetMarketEvolutionFor(1).price);
                Assert.Equal(ETutorial.Evolution, controller.CurrentTutorial);
            }
        }

        /// <summary>
        /// Checks the analytics lines written at the start: the user's id, the session event with
        /// its resource counts, and a success event for each server call, such as USER_REGISTER.
        /// Building the bakery must then log the progression start, the design event and the
        /// achievement event, and report the achievement to the platform, which logs that it is not
        /// signed in.
        /// </summary>
        [Fact]
        public void AStartAndABuildSendTheAnalyticsTheirCodeBuilds() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                // The user model is bound under the id "localplayer", so Resolve passes the id on
                // to ResolveId.
                string userId = Resolve<zaltanix.corebase.user.UserModel>("localplayer").Id;

                // the start: the user and the first session of the day, and every server call
                Assert.Contains("AppsFlyer.setCustomerUserID " + userId, game.log);
                Assert.Contains("AppsFlyer.trackRichEvent SESSION {gems=10, tickets=0, time=0}", game.log);
                Assert.Contains("GameAnalytics.NewDesignEvent Server:Calls:Success:USER_REGISTER", game.log);

                // a shop built: the market's progression and the achievement
                Gameplay.MarketSystem.AddMoneyAmount(market.zones["BAKERY"].BuildCost);
                Assert.True(Gameplay.MarketSystem.LevelUpGenerator("BAKERY"));
                Assert.Contains("GameAnalytics.NewProgressionEvent Start MARKET_0:BAKERY score=0", game.log);
                Assert.Contains("GameAnalytics.NewDesignEvent Progress:Start:Shop:MARKET_0:BAKERY 0", game.log);
                Assert.Contains("AppsFlyer.trackRichEvent af_achievement_unlocked {af_description=BAKERY}", game.log);
                Assert.Contains("Social.ReportProgress(<GOOGLE_PLAY_ACHIEVEMENT_ID_BAKERY>, 100): not signed in", game.log);
                Assert.True(Resolve<Zaltanix.Frameworks.Achievements.Systems.IAchievementSystem>().IsUnlocked("BAKERY"));
            }
        }

        /// <summary>
        /// Sends call error events straight to the message bus. Code 200 logs nothing. Code 4 logs
        /// a connection error and a design event keyed by the call's path, with each slash turned
        /// into an underscore: /Video/ClaimPrize becomes _Video_ClaimPrize. A server error code
        /// logs an assertion line and a design event that uses the upper-cased call name,
        /// VIDEO_CLAIMPRIZE. Client errors are told apart by their reply body.
        /// </summary>
        [Fact]
        public void TheCallsAnalyticsSkipTheNoneCodesAndReportConnectionServerAndClientFailures() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(1);
                // The bus and the call factory come from the root container, so the game scene
                // does not need to be entered.
                IMessageBusGlobalSubscriber bus = game.container.Resolve<IMessageBusGlobalSubscriber>();
                CallBase call = game.container.Resolve<CallFactory>().Create<Zaltanix.IdleMarket.Calls.CallClaimVideoPrize>();
                int from = game.log.Count;

                bus.Notify(new CallServerErrorEvent(call, 200));
                Assert.Empty(game.log.Skip(from));

                bus.Notify(new CallServerErrorEvent(call, 4));
                Assert.Equal(new[] {
                    "GameAnalytics.NewErrorEvent Debug Failed to send call /Video/ClaimPrize to the server due to connection problems.",
                    "GameAnalytics.NewDesignEvent Server:Calls:Connection Error:_Video_ClaimPrize" }, game.log.Skip(from));

                from = game.log.Count;
                // The reply's errorCode of 803 is what the assertion line compares with the
                // expected 0.
                bus.Notify(new CallServerErrorEvent(call, GameServer.ErrorCode.InAppInvalidReceipt, "{\"result\":2,\"errorCode\":803}"));
                Assert.Equal(new[] {
                    "#Assertion# Server call /Video/ClaimPrize failed with error InAppInvalidReceipt. (expected 0, got 803)",
                    "GameAnalytics.NewDesignEvent Server:Calls:Server Failure:VIDEO_CLAIMPRIZE:InAppInvalidReceipt" }, game.log.Skip(from));

                from = game.log.Count;
                bus.Notify(new CallClientErrorEvent(call, new Exception("no reply"), ""));
                bus.Notify(new CallClientErrorEvent(call, new Exception("a proxy page"), "<html>proxy</html>"));
                bus.Notify(new CallClientErrorEvent(call, new Exception("bad json"), "{oops"));
                // The indexes assume each client error writes two lines, an error line followed by
                // a design line, so index 5 is the design line of the third error.
                List<string> client = game.log.Skip(from).ToList();
                Assert.Equal("GameAnalytics.NewErrorEvent Debug Client failed to process reply for call /Video/ClaimPrize. Empty reply received.", client[0]);
                Assert.Equal("GameAnalytics.NewErrorEvent Debug Client failed to connect with server to send a call due to a proxy.", client[2]);
                Assert.StartsWith("GameAnalytics.NewErrorEvent Critical Client failed to process reply for call /Video/ClaimPrize.\nException:bad json", client[4]);
                Assert.Equal("GameAnalytics.NewDesignEvent Server:Calls:Client Critical Failure:VIDEO_CLAIMPRIZE", client[5]);
            }
        }

        /// <summary>
        /// Thirty seconds in the background raises both events in order, schedules the MANAGER
        /// notification, cancels it on return, and refreshes the session without a restart.
        /// Sixty-one seconds passes the limit, so the game logs the restart and enters the game
        /// scene a second time.
        /// </summary>
        [Fact]
        public void TheAppInTheBackgroundSchedulesItsNotificationsAndBackItRefreshesTheSessionOrPastTheLimitRestarts() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                List<string> events = new List<string>();
                IMessageBus bus = Resolve<IMessageBus>();
                bus.Subscribe<GameGoesToBackgroundEvent>(e => events.Add("background"));
                bus.Subscribe<GameReturnsFromBackgroundEvent>(e => events.Add("back"));
                CoreServerSettings serverSettings = Resolve<CoreServerSettings>();
                // The session is kept before going to the background, so that a changed value
                // proves the refresh took place.
                string session = serverSettings.session;
                int from = game.log.Count;

                Start.Background(30);

                Assert.Equal(new[] { "background", "back" }, events);
                Assert.Contains(game.log.Skip(from), line => line.StartsWith("#LocalNotification# Scheduled MANAGER at "));
                Assert.Contains("#LocalNotification# Cancelled 1 scheduled notifications.", game.log.Skip(from));
                game.WaitFor(() => game.log.Skip(from).Contains("Sessions refreshed correctly."), 10);
                Assert.NotEqual(session, serverSettings.session);
                Assert.DoesNotContain("RestartManager: restarting the game", game.log);

                // away longer than KernelSettings.maxMinimizedDuration (60 s): the game starts again
                Start.Background(61);
                Assert.Contains("RestartManager: restarting the game", game.log);
                // This counts GameEntered lines over the whole log: the first start gives one and
                // the restart gives the second.
                game.WaitFor(() => game.log.Count(line => line == GameEntered) == 2, 120);
            }
        }

        /// <summary>
        /// Ending BuildBackery asks for a review, which is declined, leaving AskCount at 1.
        /// Building MEAT asks again and is accepted, which opens the store URL, sets HasReviewed
        /// and raises AskCount to 2. Building FISH after that only logs that the request is
        /// ignored, and AskCount stays at 2.
        /// </summary>
        [Fact]
        public void TheBakeryTutorialsEndAsksForAReviewAsDoesTheNextShopBuiltAndAcceptingOpensTheStorePage() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                foreach(ETutorial tutorial in new[] { ETutorial.Basic, ETutorial.UpgradeShop, ETutorial.UpgradeParking, ETutorial.UpgradeCheckout, ETutorial.MoneyVans }) {
                    Gameplay.TutorialSystem.Complete(tutorial);
                }
                Gameplay.TutorialSystem.FinishTutorial(Gameplay.TutorialSystem.Controller.CurrentTutorial);
                ReviewSystem review = Resolve<ReviewSystem>();

                // the BuildBackery tutorial's state machine asks as it ends, and leaves the next shop built to ask
                Gameplay.MarketSystem.AddMoneyAmount(market.zones["BAKERY"].BuildCost);
                game.Wait(1);
                Assert.True(Gameplay.MarketSystem.LevelUpGenerator("BAKERY"));
                game.Wait(1);
                Assert.True(Start.Tap("BinaryChoiceCancelButton"));
                Assert.Equal(1, review.AskCount);
                game.Wait(1);
                Gameplay.MarketSystem.AddMoneyAmount(market.zones["MEAT"].BuildCost);
                Assert.True(Gameplay.MarketSystem.LevelUpGenerator("MEAT"));
                game.Wait(1);
                Assert.True(Start.Tap("BinaryChoiceAcceptButton"));

                Assert.Contains("Application.OpenURL: market://details?id=YOUR_PACKAGE_NAME", game.log);
                Assert.True(review.HasReviewed);
                Assert.Equal(2, review.AskCount);

                // reviewed: the next shop built asks no more
                game.Wait(1);
                Gameplay.MarketSystem.AddMoneyAmount(market.zones["FISH"].BuildCost);
                Assert.True(Gameplay.MarketSystem.LevelUpGenerator("FISH"));
                Assert.Contains("#Review# User has already reviewed the game. Ignoring review request.", game.log);
                Assert.Equal(2, review.AskCount);
            }
        }

        /// <summary>
        /// While Basic runs, a swipe leaves the camera where it is. Once the camera is unlocked, a
        /// 20-pixel swipe to the right lowers x and keeps y within 4 decimal places. A 100000-pixel
        /// swipe stops at BottomLeftPoint's x, and a pinch of -100 raises the orthographic size,
        /// which zooms out.
        /// </summary>
        [Fact]
        public void SwipesPanAndPinchesZoomTheCameraInsideItsBoundsUnlessATutorialLocksIt() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGame();
                CameraMovementController movement = UnityEngine.Object.FindObjectOfType<CameraMovementController>();
                Camera camera = movement.GetComponent<Camera>();
                game.Wait(1);

                // the Basic tutorial holds the camera on its car (paused, the car stays)
                Gameplay.Pause();
                Vector3 held = movement.transform.position;
                Start.Swipe(400, 0);
                Assert.Equal(held, movement.transform.position);
                Gameplay.Resume();

                Gameplay.TutorialSystem.Complete(ETutorial.Basic);
                Gameplay.TutorialSystem.FinishTutorial(ETutorial.Basic);
                Gameplay.TutorialSystem.UnlockCamera();
                Assert.False(movement.IsLocked);
                Vector3 start = movement.transform.position;
                Start.Swipe(20, 0);
                game.Wait(1);
                // A swipe to the right must lower the camera's x.
                Assert.True(movement.transform.position.x < start.x, "a swipe to the right did not move the view");
                Assert.Equal(start.y, movement.transform.position.y, 4);

                // a long swipe stops at the bounds
                Start.Swipe(100000, 0);
                game.Wait(1);
                Assert.Equal(movement.BottomLeftPoint.position.x, movement.transform.position.x, 4);

                float size = camera.orthographicSize;
                Start.Pinch(-100);
                Assert.True(camera.orthographicSize > size, "pinching in did not zoom out");
            }
        }

        /// <summary>
        /// Opening the FAQ plays the popup sound and the market music, both at volume 1. With the
        /// Effect category muted in PlayerPrefs and the game rebooted, the effects category reports
        /// muted and the popup sound plays at 0, while the music stays at 1.
        /// </summary>
        [Fact]
        public void MusicAndEffectsPlayOnTheirCategoriesAndAMutedCategoryStaysSilent() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                Assert.True(Start.Tap("FAQButton"));
                Assert.Equal(1f, PlayingVolume("ui_open_popup"));
                Assert.Equal(1f, PlayingVolume("music_market"));

                // effects muted on this device: the next start plays them silent, the music still sounds
                PlayerPrefs.SetInt("AUDIO_MUTE_" + (int)AudioSystem.ECategory.Effect, 1);
                Start.Quit();
                int from = game.log.Count;
                Start.Boot(game.persistentDataPath);
                game.WaitFor(() => game.log.Skip(from).Contains(GameEntered), 120);
                // Input is unlocked after the reboot so that the FAQ tap is not refused.
                Gameplay.TutorialSystem.UnlockInput();
                Assert.True(Resolve<AudioSystem>().IsMute(AudioSystem.ECategory.SFX));
                Assert.True(Start.Tap("FAQButton"));
                Assert.Equal(0f, PlayingVolume("ui_open_popup"));
                Assert.Equal(1f, PlayingVolume("music_market"));
            }
        }

        /// <summary>
        /// Tapping MoreGames shows the widget, and its impression call for CAMPAIGN_1 gets a reply.
        /// Tapping the widget opens the other game's store page and sends a click call that also
        /// gets a reply. A second tap on MoreGames shows the widget again.
        /// </summary>
        [Fact]
        public void TheCrossPromotionWidgetShowsItsCampaignCountsImpressionAndClickAndOpensTheStore() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                int from = game.log.Count;

                Assert.True(Start.Tap("MoreGamesButton"));
                game.WaitFor(() => GameObject.Find("ZensabexWidget") != null, 10);
                // After waiting for the reply, any later line that names the impression path
                // together with the campaign id passes the check.
                game.WaitFor(() => game.log.Skip(from).Any(line => line.StartsWith("Reply /Zensabex/RegisterImpression")), 5);
                Assert.Contains(game.log.Skip(from), line => line.Contains("/Zensabex/RegisterImpression") && line.Contains("\"campaignId\":\"CAMPAIGN_1\""));

                Assert.True(Start.Tap("ZensabexWidget"));
                Assert.Contains("Application.OpenURL: market://details?id=com.example.othergame", game.log);
                game.WaitFor(() => game.log.Skip(from).Any(line => line.StartsWith("Reply /Zensabex/RegisterClick")), 5);

                // a second tap shows it as the first did
                Assert.True(Start.Tap("MoreGamesButton"));
                game.WaitFor(() => GameObject.Find("ZensabexWidget") != null, 10);
            }
        }

        // helpers

        // the volume of the audio source playing that clip
        private static float PlayingVolume(string clip) {
            // Single throws unless exactly one playing source has a clip whose name ends with the
            // given name, so two overlapping plays of the same clip fail the test.
            return UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(source => source.isPlaying && source.clip.name.EndsWith(clip)).volume;
        }
    }
}
