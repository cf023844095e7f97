/*
 * Drives a booted game past its tutorials and checks market features the way a player reaches
 * them. Taps on named objects go through Start.Tap, game time passes through BootedGame, and
 * results are read from models resolved from the container. Expected values are mostly computed
 * from the live models just before the action and compared after it, so the tests follow the
 * current data; a comment gives the configured number where a fixed one is used. Server behaviour
 * is checked through logged replies and through calls sent directly with Answer. The helpers at
 * the end hold the waits the tests repeat.
 */
using System;
using System.Linq;
using Host;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Boosters.Bus;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.VIP;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Zaltanix.IdleMarket.Calls;
using zaltanix.video;
using Zaltanix.Core.Game.Events;
using UnityEngine;
using Xunit;
using Zenject;
using static Tests.BootedGame;

namespace Tests {
    // money vans, VIP customers, boosters, premium research and video ads from the start, and the rules
    // they rest on (rewards, boost times, research multipliers, the server's answers)
    public class MarketFeaturesTests {

        [Fact]
        public void AMoneyVanParksAndATapClaimsItsMoney() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                // Waits up to 300 s of game time for the first van's view, then up to 30 s until
                // it can be tapped, so the test does not depend on exact spawn timing.
                MoneyVanView van = game.WaitFor(() => Gameplay.MoneyVanSystem.FindView(1), 300);
                game.WaitFor(() => van.IsInteractable, 30);
                // One claim pays production per second times the van's multiplier times the
                // research van multiplier. For example, 50 per second, multiplier 60 and research
                // 1 give 3000. It is computed before the tap, because the tap changes money.
                double expected = market.TotalProductionPerSecond * van.model.Multiplier * Resolve<PremiumResearchRuntimeModel>().moneyVanMultiplier;
                double money = market.money;

                Assert.True(Start.Tap("MoneyVan0"));

                Assert.Equal(money + expected, market.money, 6);
                Assert.Equal(1d, market.statistics["TRUCKS_COLLECTED"]);
                // A second tap on the same van must add nothing: money stays at the value after
                // the first claim.
                Start.Tap("MoneyVan0");
                Assert.Equal(money + expected, market.money, 6);
            }
        }

        [Fact]
        public void WatchingTheVipVideoGivesTheGemsTheServerDrewOrTheMoney() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                CarVIPController car = WaitForParkedVipCar(game);
                UserModel player = Resolve<UserModel>("localplayer");
                // paused, no customer pays meanwhile; the popup, the video and the reward still run
                Assert.True(Start.Tap("PauseButton"));
                // Both possible rewards are read before the tap: whether the car carries gems, the
                // gem amount the server drew, and the money the VIP system pays for the car's
                // multiplier. This lets either branch check an exact value.
                int gems = player.resources["gems"].Value;
                double money = market.money;
                bool gemsReward = car.HasGemsAsReward;
                int serverGems = car.GemsRewardAmount;
                double moneyReward = Resolve<VIPSystem>().CalculateMoneyReward(car.MoneyRewardMultiplier);

                Assert.True(Start.Tap("VIPCarModel"));
                // One second lets the popup open before its watch button is tapped.
                game.Wait(1);
                Assert.True(Start.Tap("WatchVIPVideoButton"));

                // the reward flies to its counter for a second
                if(gemsReward) {
                    // A gem reward needs a positive amount from the server, and the wait ends only
                    // when the balance reaches the old balance plus exactly that amount.
                    Assert.True(serverGems > 0);
                    game.WaitFor(() => player.resources["gems"].Value == gems + serverGems, 5);
                } else {
                    // The test waits until money rises, then compares it with the precomputed
                    // reward to 6 decimals. While paused, no customer payment can add to it.
                    game.WaitFor(() => market.money > money, 5);
                    Assert.Equal(money + moneyReward, market.money, 6);
                }
                // Unpausing lets the car drive off, and two seconds later it must no longer be
                // parked.
                Assert.True(Start.Tap("PauseButton"));
                game.Wait(2);
                Assert.False(car.IsCarParked, "the car stayed parked");
            }
        }

        [Fact]
        public void ClosingTheVipPopupWithoutTheVideoSendsTheCarAwayEmpty() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                CarVIPController car = WaitForParkedVipCar(game);
                int gems = Resolve<UserModel>("localplayer").resources["gems"].Value;

                Assert.True(Start.Tap("VIPCarModel"));
                game.Wait(1);
                // The popup is closed instead of the video being watched.
                Assert.True(Start.Tap("WatchVIPVideoPopupClose"));
                game.Wait(2);

                // None of the people listed inside the car's model may be a VIP person, and the
                // gem balance must be the one read before the tap.
                Assert.DoesNotContain(car.Model.peopleInside, people => Resolve<VIPSystem>().IsVIPPerson(people.GetModel().id));
                Assert.Equal(gems, Resolve<UserModel>("localplayer").resources["gems"].Value);
                Assert.False(car.IsCarParked);
            }
        }

        [Fact]
        public void TheBusBoosterVideoBringsABusOfCustomersAndDismissingDropsTheOffer() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                BusBoosterSystem bus = Resolve<BusBoosterSystem>();

                // the first offer is dismissed from its popup: the button goes, the next offer waits again
                TapWhenShown(game, "BusBoosterButton", 300);
                Assert.True(bus.IsBoosterAvailable);
                // Closing the popup drops the offer without starting the booster and resets the
                // time since the last spawn to zero.
                Assert.True(Start.Tap("BoosterPopupClose"));
                Assert.False(bus.IsBoosterAvailable);
                Assert.False(bus.IsBoosterActive);
                Assert.Equal(0, bus.ElapsedTimeSinceLastSpawn);
                game.Wait(1);

                // the next one is watched: a bus comes with as many customers as the server granted
                TapWhenShown(game, "BusBoosterButton", 300);
                // The log count before the watch marks where to look for the server's reply to the
                // consume call.
                int booked = game.log.Count;
                Assert.True(Start.Tap("WatchBoosterVideoButton"));
                game.WaitFor(() => bus.IsBoosterActive, 5);
                // The reply line carries JSON from its first brace. Its amount field is the number
                // of customers granted, expected between 5 and 10, and bus BUS_0 must carry
                // exactly that many.
                string consumed = game.log.Skip(booked).First(line => line.StartsWith("Reply /Boosters/Consume"));
                int amount = (int)Newtonsoft.Json.Linq.JObject.Parse(consumed.Substring(consumed.IndexOf('{')))["amount"];
                Assert.InRange(amount, 5, 10);
                BusBoosterModel busModel = bus.FindModel("BUS_0");
                Assert.Equal(amount, busModel.PeopleInsideCount);
                // The booster ends on its own within 300 s.
                game.WaitFor(() => !bus.IsBoosterActive, 300);
            }
        }

        [Fact]
        public void TheShopsBoosterVideoMakesTheBuiltShopsWorkInstantlyForItsTime() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                GeneratorModel fruit = market.zones["FRUIT"];

                // The shops offer can take up to 400 s to show.
                TapWhenShown(game, "ShopsBoosterButton", 400);
                Assert.True(Start.Tap("WatchBoosterVideoButton"));
                game.WaitFor(() => fruit.IsBoosted, 5);
                // Only built shops are boosted, and BAKERY is not built at this point.
                Assert.False(market.zones["BAKERY"].IsBoosted, "a shop not built was boosted");

                // SHOPS min_value: 30 s
                game.Wait(28);
                Assert.True(fruit.IsBoosted);
                game.Wait(3);
                Assert.False(fruit.IsBoosted);
            }
        }

        [Fact]
        public void BuyingAPremiumResearchSpendsGemsOnTheServerAndChangesTheMultiplierOfItsApplicator() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                UserModel player = Resolve<UserModel>("localplayer");
                MarketGameDynamicModel dynamicModel = Resolve<MarketGameDynamicModel>("localplayer");
                PremiumResearchRuntimeModel runtime = Resolve<PremiumResearchRuntimeModel>();
                // The starting 10 gems are exactly the price of level 1, so the purchase leaves 0.
                Assert.Equal(10, player.resources["gems"].Value);
                Assert.Equal(1d, runtime.GetSpeedMultiplier("FRUIT"));

                // SHOP_SPEED_MULT on FRUIT: 10 gems for level 1, bonus 0.2 a level
                Assert.True(Start.Tap("EpicResearchButton"));
                game.Wait(1);
                Assert.True(Start.Tap("Upgrade_SHOP_SPEED_MULT"));
                // The purchase goes through the server, so the research appears in the dynamic
                // model only after the reply, within 5 s.
                game.WaitFor(() => dynamicModel.GetPremiumResearch("SHOP_SPEED_MULT") != null, 5);

                Assert.Equal(1, dynamicModel.GetPremiumResearch("SHOP_SPEED_MULT").level);
                Assert.Equal(0, player.resources["gems"].Value);
                // The FRUIT speed multiplier goes from 1 to 1 − 1 × 0.2 = 0.8.
                Assert.Equal(0.8, runtime.GetSpeedMultiplier("FRUIT"), 6);
                // The spend is also reported to analytics, checked through the logged lines that
                // carry the price, the category and the research id.
                Assert.Contains("GameAnalytics.NewResourceEvent Sink gems 10 EPIC_CARDS SHOP_SPEED_MULT", game.log);
                Assert.Contains("AppsFlyer.trackRichEvent af_spent_credits {af_price=10, af_content_type=EPIC_CARDS, af_content_id=SHOP_SPEED_MULT}", game.log);

                // the next level costs 20 gems: its button takes no tap, and the server refuses it too
                game.Wait(1);
                Assert.False(Start.Tap("Upgrade_SHOP_SPEED_MULT"));
                // The call goes straight to the server, past the button. This checks that the
                // server refuses it on its own with InGameInsufficientResources, and that the
                // level and the multiplier stay unchanged.
                CallLevelUpPremium levelUp = Resolve<CallLevelUpPremium>();
                levelUp.templateId = "SHOP_SPEED_MULT";
                Assert.False(Answer(game, levelUp));
                Assert.Equal(GameServer.ErrorCode.InGameInsufficientResources, levelUp.errorCode);
                Assert.Equal(1, dynamicModel.GetPremiumResearch("SHOP_SPEED_MULT").level);
                Assert.Equal(0.8, runtime.GetSpeedMultiplier("FRUIT"), 6);
            }
        }

        [Fact]
        public void EachPremiumResearchTypeGoesToItsApplicatorWhichTurnsLevelTimesBonusIntoItsValue() {
            using(BootedGame game = new BootedGame()) {
                game.EnterGameAfterTutorials();
                MarketGameDynamicModel dynamicModel = Resolve<MarketGameDynamicModel>("localplayer");
                MarketGameStaticModel staticModel = Resolve<MarketGameStaticModel>();
                PremiumResearchRuntimeModel runtime = Resolve<PremiumResearchRuntimeModel>();
                // Counts the global events that announce a money van research purchase; the
                // refresh must raise exactly one.
                int moneyVanEvents = 0;
                Resolve<Zaltanix.Kernel.IMessageBusGlobalSubscriber>().SubscribeToGlobalBus<Zaltanix.IdleMarket.Events.MoneyVanPremiumPurchasedEvent>(e => moneyVanEvents++);
                // Every research in the static data is set to level 2 directly in the dynamic
                // model, with no server call. One extra id that the static data lacks is added
                // after the loop.
                foreach(string id in staticModel.GetResearchesTemplateIds()) {
                    dynamicModel.premiumResearches[id] = new PremiumResearchDynamicModel { templateId = id, level = 2 };
                }
                dynamicModel.premiumResearches["RETIRED"] = new PremiumResearchDynamicModel { templateId = "RETIRED", level = 3 };

                // RefreshAll hands each stored research to its applicator, which sets the runtime
                // values checked below.
                Resolve<PremiumResearchController>().RefreshAll();

                // Each expected effect is 2 times the research's bonus per level, so a bonus of
                // 0.2 gives 0.4. Speed and reward multipliers add it to 1, cost multipliers
                // subtract it from 1, and the chance of two people inside uses it as it is.
                Func<string, float> bonus = id => 2 * staticModel.GetResearch(id).bonus_per_level;
                Assert.Equal(bonus("FAMILY_MULT"), runtime.probailityTwoPeopleInside, 5);
                Assert.Equal(1 + bonus("CLIENTS_SPEED"), runtime.peopleSpeedMultiplier, 5);
                Assert.Equal(1 + bonus("CASHIER_SPEED_MULT"), runtime.cashierSpeedMutliplier, 5);
                Assert.Equal(1 - bonus("SALARY_COST_MULT"), runtime.salaryReduction, 5);
                Assert.Equal(1 - bonus("CASHIER_COST_MULT"), runtime.cashierCostMultiplier, 5);
                Assert.Equal(1 + bonus("EVOLUTION_MULT"), runtime.evolutionMultiplier, 5);
                Assert.Equal(1 + bonus("VIP_REWARD_BONUS_MULT"), runtime.rewardVipMultiplier, 5);
                Assert.Equal(1 + bonus("MONEY_VAN_MULT"), runtime.moneyVanMultiplier, 5);
                Assert.Equal(1, moneyVanEvents);
                // The video power-up bonus is floored to a whole number and added to the
                // configured maximum duration.
                Assert.Equal((int)Math.Floor(bonus("MAX_VIDEO_POWER_UP")), runtime.maxVideoPowerUp);
                Assert.Equal(MarketConfigurationStaticModel.maxVideoPowerUpDuration + runtime.maxVideoPowerUp, Gameplay.GetMaxVideoPowerUpDuration());
                // The general manager and the quality seal are on at level 2.
                Assert.True(runtime.generalManagerAvaiable);
                Assert.True(runtime.qualitySeal);
                // a research the static data no longer has applies nothing
                Assert.Contains("Research static is null for ID RETIRED", game.log);
            }
        }

        [Fact]
        public void AVideoPlaysOneAtATimeAndAnswersWhetherItWasRewarded() {
            using(BootedGame game = new BootedGame()) {
                VideoAdSystem videos = game.container.Resolve<VideoAdSystem>();
                game.WaitFor(() => videos.IsVideoAvailable(), 10);
                int started = 0;
                game.container.Resolve<Zaltanix.Messaging.IMessageBus>().Subscribe<VideoPlaybackStartedEvent>(e => started = ((VideoPlaybackStartedEvent)e).videoCountTotal);
                bool? first = null;
                bool? second = null;

                videos.ShowVideo("FIRST", rewarded => first = rewarded);
                // The second video is asked for while the first plays and is answered false at
                // once. So second is already false while first is still null, and only one
                // playback has started.
                videos.ShowVideo("SECOND", rewarded => second = rewarded);

                Assert.False(second);
                Assert.Null(first);
                Assert.Equal(1, started);
                // The first video finishes within 5 s and is rewarded. After that nothing plays,
                // and the day's count is 1.
                game.WaitFor(() => first.HasValue, 5);
                Assert.True(first);
                Assert.False(videos.IsPlayingVideo);
                Assert.Equal(1, videos.VideoCountToday);
            }
        }

        // helpers

        // whether the server answered the call ok
        private static bool Answer(BootedGame game, CallBase call) {
            // ok is set to true by the success callback and to false by the error one. WaitFor
            // polls for up to 10 s until one of them has run.
            bool? ok = null;
            call.Call(reply => ok = true, reply => ok = false);
            game.WaitFor(() => ok.HasValue, 10);
            return ok.Value;
        }

        // taps the button as soon as it shows (a hidden booster button takes no tap), then lets its popup open
        private static void TapWhenShown(BootedGame game, string button, float seconds) {
            // WaitFor keeps retrying the tap until it succeeds, which happens the first time the
            // button is shown.
            game.WaitFor(() => Start.Tap(button), seconds);
            game.Wait(1);
        }

        private static CarVIPController WaitForParkedVipCar(BootedGame game) {
            VIPSystem vip = Resolve<VIPSystem>();
            // Each poll checks the newest VIP car id and returns null until it names a VIP car,
            // for up to 300 s. After that, the car has up to 60 s to finish parking.
            CarVIPController car = game.WaitFor(() => vip.IsVIPCar(vip.NewestVIPCarId) ? vip.FindCar(vip.NewestVIPCarId) : null, 300);
            game.WaitFor(() => car.View.IsParkingFinished(), 60);
            return car;
        }
    }
}
