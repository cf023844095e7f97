/*
 * each test boots its own game in a using block, so it is disposed at the end, and enters the
 * market. It then either lets the game run for a span of game time and checks what came of it, or
 * pauses the gameplay and calls the systems directly, so nothing moves while values are compared.
 * Resolve and Gameplay come from BootedGame through the static import and reach the game's
 * container and gameplay system. The expected figures are rebuilt from each zone's static model,
 * so they follow whatever the static data holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Newtonsoft.Json;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Parking;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.PremiumResearch.Applicators;
using Zaltanix.IdleMarket.Saves;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using UnityEngine;
using Xunit;
using Zenject;
using static Tests.BootedGame;

namespace Tests {
    // the market runs from the start (cars, customers, shops, checkouts, money, saves, offline earnings) and
    // the rules it rests on (prices and production, the checkout queue, the save, the offline earnings)
    public class GameplayTests {
        /// <summary>
        /// the log line the offline earnings test waits for before it looks at the welcome back
        /// menu
        /// </summary>
        private const string WelcomeBackShown = "#UI# Welcome back menu should and can be shown. Showing and waiting it to close.";

        [Fact]
        public void CarsParkAndCustomersBuyAtTheShopAndPayAtTheCheckout() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                double startMoney = market.money;
                GeneratorModel fruit = market.zones["FRUIT"];

                // two minutes of game time for cars to park and customers to shop and pay
                game.Wait(120);

                Assert.True(market.customersServed > 0, "no customer paid");
                // served customers may not outnumber those attended at the fruit shop
                Assert.True(market.statistics["ATTENDEDCUSTOMERS_FRUIT"] >= market.customersServed, "a customer paid without buying");
                // each paying customer adds exactly the fruit shop's current production: with 5
                // served and a production of 2, the money rises by 10
                Assert.Equal(startMoney + market.customersServed * fruit.GetCurrentProduction(), market.money, 6);
                // the money statistic equals what was earned since entering the market
                Assert.Equal(market.money - startMoney, market.statistics["REACH_MONEY"], 6);
                Assert.True(game.log.Any(line => line.Contains("/Save/SaveData")), "the market was not saved on the server");
            }
        }

        [Fact]
        public void TheNextStartLoadsTheSavedMarket() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                game.Wait(90);
                Assert.True(market.money > 0);
                // quitting writes the local save to PlayerPrefs, which is read back here and
                // compared with the market in memory
                Start.Quit();
                SaveModel saved = JsonConvert.DeserializeObject<SaveModel>(PlayerPrefs.GetString(SaveSystem.LOCAL_SAVE_KEY));
                Assert.Equal(market.money, saved.money);

                // booting again on the same persistent data path starts on the same player data
                Start.Boot(game.persistentDataPath);
                MarketModel loaded = game.EnterGame(2);

                Assert.NotSame(market, loaded);
                // the loaded market may hold more than the save but never less
                Assert.True(loaded.money >= saved.money, "the money of the save was lost");
                Assert.True(loaded.timestamp > 0);
                // the server's time goes on from where the last start left it, not back to the wall clock
                Assert.True(Resolve<ServerTimeController>().GetServerTimestamp() >= saved.timestamp, "the server's time went back");
            }
        }

        [Fact]
        public void AfterTimeAwayTheMarketEarnsWhatItWouldHaveProduced() {
            using(BootedGame game = new BootedGame()) {
                // the welcome back waits for the tutorials, which a player ends by taps (the last one unlocks the input)
                game.EnterGameAfterTutorials();
                game.Wait(80);

                // away for an hour: the game restarts and, on entering the market again, offers what it earned in
                // that hour (the server's time runs with the game's, however fast the start runs it; no money van
                // comes meanwhile)
                Start.Background(3600);
                // waits up to 120 one-second steps for the menu; if it never shows, the assertion
                // below fails
                for(int i = 0; i < 120 && !game.log.Contains(WelcomeBackShown); i++) {
                    game.Wait(1);
                }
                Assert.Contains(WelcomeBackShown, game.log);
                // the elapsed time label must read one hour, which ties the earnings to the time
                // away
                Assert.Contains("WelcomeBackMenu/Body/TimeElapsedLabel \"1h\"", Start.Screen());
                MarketModel market = Gameplay.GetMarketModel();
                double pending = market.moneyPending;
                Assert.True(pending > 0, "nothing was earned while away");
                // kept to show that the doubled earnings land on top of the money held before the
                // tap
                double moneyBefore = market.money;

                // the video doubles them on the server, then they are collected
                Assert.True(Start.Tap("WelcomeBackVideoButton"), "no welcome back menu");
                game.EnterGame(2);
                Assert.Contains(game.log, line => line.StartsWith("Call ") && line.Contains("Video/MultiplyEarnings"));
                // the video doubles the pending sum: with 50 pending and 100 before, the money
                // must reach at least 200
                Assert.True(market.money >= moneyBefore + 2 * pending, "the doubled earnings were not added");
            }
        }

        [Fact]
        public void GeneratorsPriceAndProduceByLevelProductResearchAndPremiumResearch() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                GameplaySystem gameplay = Gameplay;
                // paused so production and money stay fixed while the formulas are compared
                gameplay.Pause();
                GeneratorModel fruit = market.zones["FRUIT"];
                GeneratorStaticModel data = fruit.StaticModel;

                // the price for level 3 compounds the base cost three times: a base of 10 with a
                // growth of 1.1 gives 13.31
                Assert.Equal(data.baseCost * Math.Pow(data.costGrowth, 3), fruit.GetLevelUpPriceForLevel(3), 6);
                Assert.Equal(data.baseProduction, fruit.GetCurrentProduction(), 6);
                // one client per production time, scaled to a minute: a time of 4 seconds gives 15
                // clients per minute
                Assert.Equal(60d / data.timeToProduce, fruit.ClientsPerMinute, 3);

                // a product reached multiplies the money a customer leaves; research adds its bonus
                int productLevel = data.products[1].level;
                // setting the level straight to the second product's level switches the product
                // index to 1
                fruit.level = productLevel;
                Assert.Equal(1, fruit.ProductIndex);
                // production grows once for each level above the first and is then multiplied by
                // the product's multiplier
                double atProductLevel = data.baseProduction * Math.Pow(data.productionGrowth, productLevel - 1) * data.products[1].multiplier;
                Assert.Equal(atProductLevel, fruit.GetCurrentProduction(), 6);
                fruit.researchLevel = 2;
                // research multiplies by one plus its level times the bonus per level: a bonus of
                // 0.1 at level 2 gives 1.2 times
                Assert.Equal(atProductLevel * (1 + 2 * data.research.bonusPerLevel), fruit.GetCurrentProduction(), 6);

                // premium research: cheaper shop, faster employees; the video power-up doubles shop earnings
                double price = fruit.GetLevelUpPrice();
                double time = fruit.TimeToProduce;
                // the cost research at level 2 with 0.1 per level takes 20 percent off the price;
                // the speed research at level 1 with 0.5 halves the production time
                ApplyPremiumResearch(new ApplicatorShopCost(), PremiumResearchStaticModel.eResearchType.SHOP_COST_MULT, "FRUIT", 2, 0.1f);
                ApplyPremiumResearch(new ApplicatorShopSpeed(), PremiumResearchStaticModel.eResearchType.SHOP_SPEED_MULT, "FRUIT", 1, 0.5f);
                Assert.Equal(price * 0.8, fruit.GetLevelUpPrice(), 4);
                Assert.Equal(time * 0.5, fruit.TimeToProduce, 4);
                double production = fruit.GetCurrentProduction();
                // a video power-up ending 600 seconds after the server's time is active now, so
                // the current production is multiplied while the no-video figure stays the same
                market.finishVideoPowerUpTimestamp = Resolve<ServerTimeController>().GetServerTimestamp() + 600;
                Assert.Equal(production * GeneratorModel.VIDEO_POWER_UP_MULTIPLIER, fruit.GetCurrentProduction(), 6);
                Assert.Equal(production, fruit.GetCurrentProductionWithNoVideo(), 6);

                // a level up takes its price when the money is there, and only then
                MarketSystem marketSystem = gameplay.MarketSystem;
                GeneratorModel checkout = market.zones["CHECKOUT2"];
                // one short of the build cost the level up fails and leaves the checkout unbuilt;
                // one over, it builds level 1 and leaves exactly 1
                market.money = checkout.BuildCost - 1;
                Assert.False(marketSystem.LevelUpGenerator("CHECKOUT2"));
                Assert.Equal(0, checkout.level);
                market.money = checkout.BuildCost + 1;
                Assert.True(marketSystem.LevelUpGenerator("CHECKOUT2"));
                Assert.Equal(1, checkout.level);
                Assert.Equal(1, market.money, 6);
                Assert.Equal(checkout.StaticModel.baseProduction, checkout.GetCurrentProduction(), 6);

                // hiring: the next employee costs more; the parking's employees are its expansions
                GeneratorModel parking = market.zones["PARKING"];
                // the money is set one above the hire, so the remaining 1 shows that the hire took
                // exactly its cost
                double firstHire = parking.GetCostNextEmployee();
                market.money = firstHire + 1;
                int slots = market.parkingController.TotalSlotsCount;
                marketSystem.BuyEmployeeToGenerator("PARKING");
                Assert.Equal(2, parking.TotalEmployees);
                Assert.Equal(1, market.money, 6);
                Assert.True(parking.GetCostNextEmployee() > firstHire);
                Assert.True(market.parkingController.TotalSlotsCount > slots, "the parking did not grow");
            }
        }

        [Fact]
        public void AsTheParkingGrowsEachCarKeepsAPlaceOfItsOwnAndLeavesThroughIt() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                MarketSystem marketSystem = Gameplay.MarketSystem;
                ParkingController parking = market.parkingController;
                int logStart = game.log.Count;
                // a large sum, so the purchases below are not held back by money
                market.money = 1e15;
                for(int i = 0; i < 40; i++) {
                    marketSystem.LevelUpGenerator("PARKING");
                }

                // each expansion builds the parking anew (the underground from the ninth on) while cars park, wait
                // in the queue or leave
                for(int expansion = 0; expansion < 12; expansion++) {
                    marketSystem.BuyEmployeeToGenerator("PARKING");
                    for(int second = 0; second < 40; second += 5) {
                        game.Wait(5);
                        CarMovementView[] cars = UnityEngine.Object.FindObjectsOfType<CarMovementView>();
                        int surface = cars.Count(car => car.TravelPhase == CarMovementView.Phase.Parked);
                        // at no check may more cars be parked than the surface has places
                        Assert.True(surface <= parking.SurfaceTotalSlotsCount, surface + " cars parked in " + parking.SurfaceTotalSlotsCount + " places");
                        Assert.True(cars.Count(car => car.IsUnderGround) <= parking.UndergroundTotalSlotsCount, "the underground parking holds more cars than places");
                        // only the first ten queue slots are looked at, skipping null and unused
                        // ones, and every car in the waiting phase must sit in one of them
                        List<CarMovementView> queued = Enumerable.Range(0, 10).Select(parking.GetQueueSlot).Where(slot => slot != null && slot.IsUsed).Select(slot => slot.Car).ToList();
                        Assert.All(cars.Where(car => car.TravelPhase == CarMovementView.Phase.WaitingOnParkingQueue), car => Assert.Contains(car, queued));
                    }
                }
                // no exception may have been logged since the expansions began
                Assert.DoesNotContain(game.LogFrom(logStart), line => line.Contains("Exception"));
            }
        }

        [Fact]
        public void AnEvolutionFreesTheUndergroundPlacesOfTheCarsItSendsAway() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGameAfterTutorials();
                MarketSystem marketSystem = Gameplay.MarketSystem;
                ParkingController parking = market.parkingController;
                market.money = 1e15;
                for(int i = 0; i < 40; i++) {
                    marketSystem.LevelUpGenerator("PARKING");
                }
                // nine expansions reach the underground, and the wait lasts until at least one of
                // its places is taken
                for(int i = 0; i < 9; i++) {
                    marketSystem.BuyEmployeeToGenerator("PARKING");
                }
                game.WaitFor(() => parking.UndergroundAvailableSlotsCount < parking.UndergroundTotalSlotsCount, 300);

                // the evolution starts the market again with a small parking; grown again, its underground is all free
                int from = game.log.Count;
                marketSystem.BuyEvolution();
                // only the log lines after the purchase are searched, so an earlier "Evolution
                // finished" can't end the wait
                game.WaitFor(() => game.log.Skip(from).Contains("Evolution finished"), 60);
                // the money goes on the market model the gameplay returns after the evolution
                Gameplay.GetMarketModel().money = 1e15;
                for(int i = 0; i < 9; i++) {
                    marketSystem.BuyEmployeeToGenerator("PARKING");
                }
                // every underground place is free again, so none is still held by a car from
                // before the evolution
                Assert.Equal(parking.UndergroundTotalSlotsCount, parking.UndergroundAvailableSlotsCount);
            }
        }

        [Fact]
        public void QueuedPeopleGoToTheOpenCheckoutWithTheShortestQueueWhileOneHasRoom() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                GameplaySystem gameplay = Gameplay;
                gameplay.Pause();
                CheckoutSystem checkouts = UnityEngine.Object.FindObjectOfType<CheckoutSystem>();
                PeopleSystem people = Resolve<PeopleSystem>();
                GeneratorModel first = market.zones["CHECKOUT1"];
                GeneratorModel second = market.zones["CHECKOUT2"];
                // the first checkout's queue and the market's waiting queue start empty, so the
                // only ids placed are those created here
                first.queueCheckout.Clear();
                market.queueCheckout.Clear();

                // a closed checkout takes nobody
                List<int> waiting = new List<int>();
                // two more clients than the first checkout holds: with a max queue of 4, the first
                // four ids go to it and the last two wait
                for(int i = 0; i < first.MaxQueue + 2; i++) {
                    int id = people.CreateNormalClient().GetId();
                    waiting.Add(id);
                    gameplay.MarketSystem.AddToCheckoutQueue(id);
                }
                checkouts.PlacePeopleOnCheckouts();
                Assert.Equal(waiting.Take(first.MaxQueue), first.queueCheckout.Select(p => p.GetId()));
                Assert.Empty(second.queueCheckout);
                // the second checkout is still at level 0 and closed, so the two left over stay in
                // the market queue in their order
                Assert.Equal(waiting.Skip(first.MaxQueue), market.queueCheckout);

                // once open, the shorter queue gets the next ones, first come first served
                second.level = 1;
                checkouts.PlacePeopleOnCheckouts();
                Assert.Equal(waiting.Skip(first.MaxQueue), second.queueCheckout.Select(p => p.GetId()));
                Assert.Empty(market.queueCheckout);
                // the checkouts' clients per minute is the sum of the open checkouts' productions
                Assert.Equal(first.GetCurrentProduction() + second.GetCurrentProduction(), checkouts.GetCheckoutsClientPerMin(), 6);
            }
        }

        [Fact]
        public void TheSaveKeepsTheMarketAndTheStaticDataDecidesTheZones() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                Gameplay.Pause();
                SaveSystem saveSystem = UnityEngine.Object.FindObjectOfType<SaveSystem>();
                market.money = 1234.5;
                market.customersServed = 7;
                market.statistics["BUILD_BAKERY"] = 1;
                market.zones["BAKERY"].level = 3;
                market.zones["BAKERY"].researchLevel = 2;
                market.zones["FRUIT"].employeesBought = 2;
                // syncing after raising the bought employees adds the shop's extra employee
                // entries, so index 2 exists and the total is 3
                market.zones["FRUIT"].SyncEmployees();
                market.zones["FRUIT"].shopEmployees[2].timeToEndProduction = 1.5f;

                // a round trip through JSON, as a save that is written and read again would have
                // it
                SaveModel save = JsonConvert.DeserializeObject<SaveModel>(JsonConvert.SerializeObject(saveSystem.CreateSaveModel(market)));
                // a zone missing from the save and one the static data doesn't have: the loaded
                // zones follow the static data, so MEAT comes back at its initial level and
                // OLD_ZONE is dropped
                save.zones.Remove("MEAT");
                save.zones["OLD_ZONE"] = new GeneratorSaveModel { id = "OLD_ZONE", level = 4 };
                MarketModel loaded = saveSystem.CreateMarketModel(save);

                Assert.Equal(1234.5, loaded.money);
                Assert.Equal(7, loaded.customersServed);
                Assert.Equal(1, loaded.statistics["BUILD_BAKERY"]);
                Assert.Equal(market.zones.Keys, loaded.zones.Keys);
                Assert.Equal(3, loaded.zones["BAKERY"].level);
                Assert.Equal(2, loaded.zones["BAKERY"].researchLevel);
                Assert.Equal(3, loaded.zones["FRUIT"].TotalEmployees);
                Assert.Equal(1.5f, loaded.zones["FRUIT"].shopEmployees[2].timeToEndProduction);
                Assert.Equal(loaded.zones["MEAT"].StaticModel.initialLevel, loaded.zones["MEAT"].level);
                Assert.False(loaded.zones.ContainsKey("OLD_ZONE"));

                // a fresh market: the static data's first levels, never saved
                SaveModel initial = SaveModel.CreateInitialModel(Resolve<MarketGameStaticModel>());
                // a fresh save is marked as never saved, and its count of built shops equals the
                // shops that start above level 0
                Assert.Equal(SaveModel.NEVER_SAVED, initial.timestamp);
                Assert.Equal(initial.zones.Values.Count(zone => zone.level > 0 && market.zones[zone.id].isShop), initial.shopsBuilded);
            }
        }

        [Fact]
        public void OfflineEarningsFollowTheManagersWindowAndTheSlowestOfParkingAndCheckouts() {
            using(BootedGame game = new BootedGame()) {
                MarketModel market = game.EnterGame();
                GameplaySystem gameplay = Gameplay;
                gameplay.Pause();
                MarketSystem marketSystem = gameplay.MarketSystem;
                GeneratorModel fruit = market.zones["FRUIT"];
                // no pending money and no video power-up, so the simulated figures are the plain
                // production
                market.moneyPending = 0;
                market.finishVideoPowerUpTimestamp = 0;

                // a span of zero seconds earns nothing
                Assert.Equal(0, marketSystem.SimulateMarketProduction(1000, 1000));

                // the free manager works two hours: the customers the slower of parking and checkouts let through
                double perMinute = Math.Min(market.parkingModel.GetCurrentProduction(), market.zones["CHECKOUT1"].GetCurrentProduction());
                double hour = marketSystem.SimulateMarketProduction(1000, 1000 + 3600);
                // the customers of an hour, rounded down, times what each one leaves at the fruit
                // shop: 10 per minute gives 600 customers, and the result may fall short by up to
                // 20 of them
                double hourCeiling = Math.Floor(perMinute / 60 * 3600) * fruit.GetCurrentProduction();
                Assert.InRange(hour, hourCeiling - 20 * fruit.GetCurrentProduction(), hourCeiling);

                double twoHours = marketSystem.SimulateMarketProduction(1000, 1000 + MarketSystem.FREE_MANAGER_TIME);
                double tenHours = marketSystem.SimulateMarketProduction(1000, 1000 + 36000);
                // two hours earn clearly more than one, while ten hours earn at most about two
                // hours' worth, since the free manager's window is two hours
                Assert.True(twoHours > hour * 1.5);
                Assert.InRange(tenHours, 0, twoHours + 20 * fruit.GetCurrentProduction());

                // a time that ends within the employee's next client finishes the current one, and the next goes on
                EmployeeModel employee = fruit.shopEmployees[0];
                // the employee is halfway through a client; simulating one full production time
                // ends that client and starts the next, so the remaining time stays within one
                // production time: with 4 seconds, 2 finish the current client and the rest go to
                // the next
                employee.timeToEndProduction = (float)fruit.TimeToProduce / 2;
                marketSystem.SimulateMarketProduction(1000, 1000 + (int)fruit.TimeToProduce);
                Assert.InRange(employee.timeToEndProduction, 0, (float)fruit.TimeToProduce);
            }
        }

        // a premium research of that level applied as PremiumResearchController applies it
        private static void ApplyPremiumResearch(ApplicatorBase applicator, PremiumResearchStaticModel.eResearchType type, string shop, int level, float bonusPerLevel) {
            // the applicator gets its dependencies from the game's container before it is applied
            Resolve<DiContainer>().Inject(applicator);
            // the dynamic model names the research by its type and carries its level; the static
            // model ties it to the shop and sets the bonus per level
            applicator.Apply(new PremiumResearchDynamicModel { templateId = type.ToString(), level = level },
                new PremiumResearchStaticModel { id = type.ToString(), type = type, shop = shop, bonus_per_level = bonusPerLevel });
        }
    }
}
