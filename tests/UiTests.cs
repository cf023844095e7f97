/*
 * Boots the game as a player past every tutorial, waits for the HUD, then taps named objects
 * through Start.Tap and reads the screen text through Start.Screen. It checks the market models
 * found in the scene and the user model in the container. Most money checks open a zone's menu,
 * pause the market and set the money exactly to a price, so the remainder can be compared to 6
 * decimals. Store purchases are expected to fail with an error popup and grant nothing. Each test
 * gets its own temporary folder and server data path, both cleared in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using Newtonsoft.Json.Linq;
using zaltanix.corebase.user;
using Zaltanix.IdleMarket;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.UI.Evolution;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests {
    // the player's jobs on the market's screens, tapped through the start as a player would, and the rules
    // they rest on (prices and the price button, the evolution reset, the quest claim)
    public sealed class UiTests : IDisposable {
        /// <summary>
        /// A fresh GUID per instance gives each test its own folder for PlayerPrefs and server
        /// data.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));

        public UiTests() {
            Directory.CreateDirectory(_folder);
            // The server keeps its data in the "server" subfolder, so Dispose's recursive delete
            // removes it with the PlayerPrefs folders.
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(_folder, "server"));
        }

        public void Dispose() {
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            Directory.Delete(_folder, true);
        }

        // a new player who has done the tutorials (their last steps are in PlayerPrefs), booted until the HUD shows
        private BootedGame BootToMarket() {
            string playerPrefs = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(playerPrefs);
            // PlayerPrefs.json is built before the boot, since the game reads it while booting.
            JObject prefs = new JObject();
            JObject tutorials = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "TutorialSettings.json")));
            foreach(JToken tutorial in tutorials["_settings"]["Tutorials"]) {
                // Each tutorial's Steps count is stored under its Id as an "int" entry, so every
                // tutorial stands at its last step.
                prefs[(string)tutorial["Id"]] = new JObject { ["int"] = (int)tutorial["Steps"] };
            }
            File.WriteAllText(Path.Combine(playerPrefs, "PlayerPrefs.json"), prefs.ToString());

            BootedGame game = new BootedGame(playerPrefs);
            // Polls every 0.5 for up to 60 rounds; the null check comes first because no UISystem
            // may exist yet to ask for the main menu's focus.
            for(int i = 0; i < 60 && !(Ui != null && Ui.GetMainMenu().HasFocus); i++) {
                game.Wait(0.5f);
            }
            Assert.True(Ui != null && Ui.GetMainMenu().HasFocus, "the HUD never showed");
            return game;
        }

        /// <summary>
        /// Looked up in the scene on every access, so it returns null until a UISystem exists.
        /// </summary>
        private static UISystem Ui {
            get { return Object.FindObjectOfType<UISystem>(); }
        }

        private static MarketSystem Market {
            get { return Object.FindObjectOfType<MarketSystem>(); }
        }

        private static void Tap(BootedGame game, string name) {
            // Start.Tap returns whether an object took the tap; tests call it raw where a refused
            // tap is the expected result. The wait after it gives the UI time to react.
            Assert.True(Start.Tap(name), "nothing took the tap on " + name);
            game.Wait(0.5f);
        }

        // opens the menu of a zone of the market, then pauses the market, so that no customer pays while the
        // test counts the money (the HUD's pause button stays under the menu)
        private static void OpenPaused(BootedGame game, string zone) {
            Tap(game, zone);
            Tap(game, "PauseButton");
        }

        // what the money pays for shows on the price buttons within a second
        private static void SetMoney(BootedGame game, double money) {
            // Writes the money straight into the model without any purchase; the wait lets the
            // price buttons update before the test reads or taps them.
            Market.GetModel().money = money;
            game.Wait(1.5f);
        }

        private static void AssertOnScreen(string line) {
            // The screen is matched as a substring, so a line such as SellingPointMenu/Body/Level
            // "2" passes wherever it appears; the failure message shows the whole screen.
            string screen = Start.Screen();
            Assert.True(screen.Contains(line), "the screen lacks " + line + ":\n" + screen);
        }

        private static void AssertErrorPopup(BootedGame game) {
            // Waits for the store's answer before looking for the ERROR_TITLE popup, then closes
            // it and requires that no popup remains.
            game.Wait(1f);
            AssertOnScreen("Popups/LabelPopup/Title \"ERROR_TITLE\"");
            Tap(game, "LabelPopupClose");
            Assert.False(Ui.HasPopupVisible);
        }

        /// <summary>
        /// Pausing stops the gameplay, and over a wait of 10 the money does not move; a second tap
        /// on the same button starts the market again.
        /// </summary>
        [Fact]
        public void ThePauseButtonStopsTheMarketAndStartsItAgain() {
            using(BootedGame game = BootToMarket()) {
                GameplaySystem gameplay = BootedGame.Gameplay;
                Tap(game, "PauseButton");
                Assert.False(gameplay.IsRunning);
                double money = Market.GetMoney();
                game.Wait(10);
                Assert.Equal(money, Market.GetMoney());

                Tap(game, "PauseButton");
                Assert.True(gameplay.IsRunning);
            }
        }

        // a shop opens once the one before it is built: MEAT not before BAKERY
        [Fact]
        public void TappingAShopBuildsItAndUpgradesItForItsPriceOnceTheShopBeforeItIsBuilt() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel bakery = Market.GetGeneratorModel("BAKERY");
                GeneratorModel meat = Market.GetGeneratorModel("MEAT");
                Assert.False(bakery.IsBuilt);
                // The build price is level 0's price and the first upgrade is level 1's, so money
                // equal to their sum leaves 0 after two taps.
                double buildCost = bakery.GetLevelUpPriceForLevel(0);
                double upgradeCost = bakery.GetLevelUpPriceForLevel(1);

                Tap(game, "MEAT");
                SetMoney(game, meat.BuildCost);
                // With BAKERY not built, MEAT's level-up button refuses the tap even though the
                // money equals MEAT's build cost.
                Assert.False(Start.Tap("ShopLevelUpButton"));
                Assert.False(meat.IsBuilt);
                Tap(game, "SellingPointMenuClose");

                OpenPaused(game, "BAKERY");
                Assert.Equal("SellingPointMenu", Ui.CurrentMenu.name);
                SetMoney(game, buildCost + upgradeCost);
                Tap(game, "ShopLevelUpButton");
                Assert.Equal(1, bakery.level);
                Tap(game, "ShopLevelUpButton");
                Assert.Equal(2, bakery.level);
                Assert.Equal(0, Market.GetMoney(), 6);
                AssertOnScreen("SellingPointMenu/Body/Level \"2\"");
                Tap(game, "SellingPointMenuClose");

                // Unpauses the market; MEAT, open now that BAKERY is built, then builds for
                // exactly its build cost.
                Tap(game, "PauseButton");
                Tap(game, "MEAT");
                SetMoney(game, meat.BuildCost);
                Tap(game, "ShopLevelUpButton");
                Assert.True(meat.IsBuilt);
            }
        }

        [Fact]
        public void HiringAnEmployeeAddsOneToTheShop() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel fruit = Market.GetGeneratorModel("FRUIT");
                int employees = fruit.TotalEmployees;

                OpenPaused(game, "FRUIT");
                // One more than the next employee's cost leaves exactly 1 after hiring.
                SetMoney(game, fruit.GetCostNextEmployee() + 1);
                Tap(game, "ShopHireButton");
                Assert.Equal(employees + 1, fruit.TotalEmployees);
                Assert.Equal(1, Market.GetMoney(), 6);
                AssertOnScreen("SellingPointMenu/Body/Employees/EmployeeCount \"" + (employees + 1) + "\"");
            }
        }

        [Fact]
        public void TheParkingExpandsAndItsMarketingLevelsUp() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel parking = Market.GetParkingModel();
                int slots = parking.TotalEmployees;
                int marketing = parking.level;

                OpenPaused(game, "PARKING");
                Assert.Equal("ParkingMenu", Ui.CurrentMenu.name);
                // Both prices are read before either purchase: the next slot's cost plus 1 plus
                // the marketing level-up price, so paying both leaves exactly 1.
                SetMoney(game, parking.GetCostNextEmployee() + 1 + parking.GetLevelUpPrice());
                Tap(game, "ParkingExpandButton");
                Assert.Equal(slots + 1, parking.TotalEmployees);
                Tap(game, "ParkingMarketingButton");
                Assert.Equal(marketing + 1, parking.level);
                Assert.Equal(1, Market.GetMoney(), 6);
            }
        }

        [Fact]
        public void ACheckoutLevelsUp() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel checkout = Market.GetGeneratorModel("CHECKOUT1");
                int level = checkout.level;

                OpenPaused(game, "CHECKOUT1");
                Assert.Equal("CheckoutMenu", Ui.CurrentMenu.name);
                // Money equal to the checkout's level-up price is enough for one level, which the
                // menu then shows.
                SetMoney(game, checkout.GetLevelUpPrice());
                Tap(game, "CheckoutLevelUpButton");
                Assert.Equal(level + 1, checkout.level);
                AssertOnScreen("CheckoutMenu/Body/Level \"" + (level + 1) + "\"");
            }
        }

        [Fact]
        public void AShopResearchInTheOfficeRaisesItsLevel() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel fruit = Market.GetGeneratorModel("FRUIT");

                OpenPaused(game, "OFFICE");
                Assert.Equal("OfficeManagerMenu", Ui.CurrentMenu.name);
                // Money equal to FRUIT's next research cost pays for research level 1 and leaves
                // 0.
                SetMoney(game, fruit.NextLevelResearchCost);
                Tap(game, "Research_FRUIT");
                Assert.Equal(1, fruit.researchLevel);
                Assert.Equal(0, Market.GetMoney(), 6);
                AssertOnScreen("ResearchFRUIT/LevelArea/Level \"1\"");
            }
        }

        [Fact]
        public void EvolvingStartsTheMarketAgainAtTheNextLevel() {
            using(BootedGame game = BootToMarket()) {
                // With this much money one tap raises FRUIT from 1 to 2; the money is then set to
                // one more than the first evolution's cost.
                Market.GetModel().money = 1e12;
                Tap(game, "FRUIT");
                Tap(game, "ShopLevelUpButton");
                Assert.Equal(2, Market.GetGeneratorModel("FRUIT").level);
                Market.GetModel().money = Market.GetEvolutionCost(1) + 1;

                Tap(game, "EvolutionButton");
                Assert.Equal("EvolutionMenu", Ui.CurrentMenu.name);
                Tap(game, "EvolveButton");
                // the evolution animation plays, then the market starts again under the HUD
                for(int i = 0; i < 60 && !(Market.GetGeneratorModel("FRUIT").level == 1 && Ui.GetMainMenu().HasFocus); i++) {
                    game.Wait(0.5f);
                }

                Assert.Equal(1, Market.GetModel().evolution);
                Assert.Equal(1, Market.GetGeneratorModel("FRUIT").level);
                Assert.Equal(0, Market.GetGeneratorModel("BAKERY").level);
                // After evolving, FRUIT is back at 1, BAKERY at 0, and the money is below the
                // evolution's cost, so the earlier money was not kept.
                Assert.True(Market.GetMoney() < Market.GetEvolutionCost(1));
                Assert.True(Ui.GetMainMenu().HasFocus);
                Assert.Null(Ui.CurrentMenu);

                // each evolution multiplies the production by its own level's multiplier
                int from = game.log.Count;
                Market.BuyEvolution();
                game.WaitFor(() => game.log.Skip(from).Contains("Evolution finished"), 60);
                // After two evolutions the multiplier is the product of levels 1 and 2's
                // multipliers.
                Assert.Equal(Market.GetEvolutionMultiplier(1) * Market.GetEvolutionMultiplier(2), Market.GetModel().evolutionMultiplier);
            }
        }

        [Fact]
        public void TwoQuickTapsOnAnEvolutionArrowTurnOnePage() {
            // The second tap comes before the first page turn ends and must not turn another page,
            // so the index goes from 1 to 0 and no further.
            using(BootedGame game = BootToMarket()) {
                Market.GetModel().money = Market.GetEvolutionCost(1) + 1;
                Tap(game, "EvolutionButton");
                EvolutionMenu menu = (EvolutionMenu)Ui.CurrentMenu;
                Assert.Equal(1, menu.CurrentIndex);

                Assert.True(Start.Tap("EvolutionLeftArrow"));
                Start.Tap("EvolutionLeftArrow");
                game.Wait(1);
                Assert.Equal(0, menu.CurrentIndex);
            }
        }

        /// <summary>
        /// Buying the general manager goes through the store, which answers unpaid: an error popup
        /// shows and the market gets no manager.
        /// </summary>
        [Fact]
        public void TheGeneralManagerGoesToTheStoreWhichAnswersUnpaid() {
            using(BootedGame game = BootToMarket()) {
                Tap(game, "GeneralManagerButton");
                Tap(game, "GeneralManagerBuyButton");
                AssertErrorPopup(game);
                Assert.False(Market.HasGeneralManager);
            }
        }

        [Fact]
        public void AShopTileGoesToTheStoreWhichAnswersUnpaid() {
            using(BootedGame game = BootToMarket()) {
                UserModel user = game.container.ResolveId<UserModel>("localplayer");
                // The gem count is read before the purchase, so any grant from the failed store
                // answer would show as a difference.
                int gems = user.resources["gems"].Value;
                Tap(game, "ShopButton");
                Tap(game, "Buy_GEMS_1");
                AssertErrorPopup(game);
                Assert.Equal(gems, user.resources["gems"].Value);
            }
        }

        [Fact]
        public void ASaleGoesToTheStoreWhichAnswersUnpaid() {
            using(BootedGame game = BootToMarket()) {
                Tap(game, "SaleButton");
                Assert.Equal("SaleMenu", Ui.CurrentMenu.name);
                Tap(game, "SaleBuyButton");
                AssertErrorPopup(game);
                // The unpaid sale stays among the player's sales.
                Assert.Contains("SALE_1", game.container.ResolveId<MarketGameDynamicModel>("localplayer").Sales);
            }
        }

        // each claim pays its own quest's reward once: BAKERY's gold; FRUIT_LEVEL_10's gems as the server counts
        // them and no money, though tapped twice at once (the server refuses the second, which pays nothing); the
        // waiting popup's background holds the HUD meanwhile; a claim that fails keeps its quest
        [Fact]
        public void ClaimingAFinishedQuestPaysItsOwnRewardOnceAndARefusedClaimNothing() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel bakery = Market.GetGeneratorModel("BAKERY");
                // Money equal to BAKERY's next price builds it, which finishes the first quest and
                // shows the "!" badge on the quests button.
                Market.GetModel().money = bakery.GetLevelUpPrice();
                Tap(game, "BAKERY");
                Tap(game, "ShopLevelUpButton");
                Tap(game, "SellingPointMenuClose");
                game.Wait(1);
                AssertOnScreen("MainMenu/QuestsButton/NewQuestBadge \"!\"");
                // paused, the market earns nothing while the claim runs
                Tap(game, "PauseButton");
                double money = Market.GetMoney();

                Tap(game, "QuestsButton");
                AssertOnScreen("QuestsMenu/Body/QuestTitle \"QUEST_BUILD_BAKERY\"");
                // a quest of the group that the static data lacks is passed over for the next one
                game.container.ResolveId<MarketGameDynamicModel>("localplayer").GetQuestGroup(Zaltanix.IdleMarket.Quests.QuestConstants.GAME_QUEST_GROUP).quests.Insert(0, "QUEST_UNKNOWN");
                Tap(game, "QuestClaimButton");
                game.Wait(3);

                Assert.Contains(game.log, line => line.StartsWith("Call ") && line.Contains("Quests/Claim"));
                Assert.Null(Ui.CurrentMenu);
                // The 200 is the BAKERY quest's gold; with the market paused nothing else adds to
                // the money.
                Assert.Equal(money + 200, Market.GetMoney(), 6);

                UserModel user = game.container.ResolveId<UserModel>("localplayer");
                int gems = user.resources["gems"].Value;
                GeneratorModel fruit = Market.GetGeneratorModel("FRUIT");
                // The loop calls LevelUpGenerator directly, without taps, until FRUIT reaches
                // level 10, paying from this budget.
                Market.GetModel().money = fruit.GetLevelUpPriceForLevel(10) * 10;
                while(fruit.level < 10) {
                    Market.LevelUpGenerator("FRUIT");
                }
                // The money is read after the level-ups, so only the claims could change it.
                money = Market.GetMoney();
                Tap(game, "QuestsButton");
                AssertOnScreen("QuestsMenu/Body/QuestTitle \"QUEST_FRUIT_LEVEL_10\"");
                // Both taps are taken before any reply; 0.1 later the pause button refuses the tap
                // because the waiting popup's background covers the HUD.
                Assert.True(Start.Tap("QuestClaimButton") && Start.Tap("QuestClaimButton"));
                game.Wait(0.1f);
                Assert.False(Start.Tap("PauseButton"));
                game.Wait(3);

                // The money is unchanged and the gems rise by 5 once; the second claim, refused by
                // the server, leaves the logged error.
                Assert.Equal(money, Market.GetMoney(), 6);
                Assert.Equal(gems + 5, user.resources["gems"].Value);
                Assert.Contains("Error claiming quest reward", game.log);

                // a claim that cannot reach the server keeps the finished quest, done, for a later claim
                Market.AddToStatistic("ATTENDEDCUSTOMERS_FRUIT", 50);
                Assert.Equal(1, Market.GetModel().currentQuest.progress);
                GameServer.Server.Stop();
                Tap(game, "QuestsButton");
                Tap(game, "QuestClaimButton");
                game.Wait(3);
                Assert.Equal("QUEST_CUSTOMERS_FRUIT", Market.GetModel().currentQuest.currentQuestId);
                Assert.Equal(1, Market.GetModel().currentQuest.progress);
            }
        }

        // the price button follows the money, and a tap that reaches a purchase anyway leaves the money as it was
        [Fact]
        public void APriceButtonOpensAtItsPriceAndTheMarketRefusesWhatTheMoneyCannotPay() {
            using(BootedGame game = BootToMarket()) {
                GeneratorModel bakery = Market.GetGeneratorModel("BAKERY");
                double price = bakery.GetLevelUpPrice();
                OpenPaused(game, "BAKERY");
                SetMoney(game, price - 1);
                MarketButton levelUp = GameObject.Find("ShopLevelUpButton").GetComponent<MarketButton>();
                ButtonPriceReactive priceButton = levelUp.GetComponentInChildren<ButtonPriceReactive>();

                Assert.False(levelUp.interactable);
                Assert.False(Start.Tap("ShopLevelUpButton"));
                // Invoking onClick directly skips the button's interactable check, so the purchase
                // reaches the market, which must refuse it: money stays at price - 1 and the level
                // at 0.
                levelUp.onClick.Invoke();
                Assert.Equal(price - 1, Market.GetMoney());
                Assert.Equal(0, bakery.level);

                SetMoney(game, price);
                Assert.True(levelUp.interactable);

                // ShowAsMaxReached turns off both the price button and the level-up button, even
                // though the money covers the price.
                priceButton.ShowAsMaxReached();
                Assert.False(levelUp.interactable);
                Assert.False(priceButton.interactable);
            }
        }
    }
}
