/*
 * Tests the framework's server calls against GameServer.Server, running in the same process. xUnit
 * creates a new instance for each test, so each test gets its own temp folder, and the environment
 * variable points the server's users to that folder's "server" subfolder until Dispose clears it
 * and deletes the folder. Boot creates a device on a new or given PlayerPrefs folder under it and
 * runs the login. OtherDevice changes the server's state directly, as another device would. Each
 * test then calls through the root container and advances game time so that replies arrive and
 * update the models. Passing the same PlayerPrefs folder to a second Boot brings back the same
 * user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using zaltanix;
using zaltanix.chests;
using zaltanix.core.game.chat;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.quests;
using zaltanix.game.remotepush;
using zaltanix.inapp;
using zaltanix.ranking;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Kernel;
using Xunit;
using Zenject;

namespace Tests {
    // the framework's server features through the start: each public call made through the root container the
    // start builds reaches the game server stand-in and changes the models
    public sealed class FrameworkTests : IDisposable {
        /// <summary>
        /// A GUID in the "N" format, 32 hex digits with no dashes, keeps this test's folder apart
        /// from every other one under the shared temp subfolder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zaltanix-tests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The server folder is set before any boot, because BootedGame's one-string constructor
        /// leaves the variable as it finds it.
        /// </summary>
        public FrameworkTests() {
            Directory.CreateDirectory(_folder);
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, Path.Combine(_folder, "server"));
        }

        /// <summary>
        /// Clearing the variable lets a later BootedGame() set its own folder. The recursive delete
        /// removes the server's users and every PlayerPrefs folder this test created.
        /// </summary>
        public void Dispose() {
            Environment.SetEnvironmentVariable(GameServer.Server.DataPathVariable, null);
            Directory.Delete(_folder, true);
        }

        // boots a new device and runs the splash up to the end of the login
        private BootedGame Boot(string playerPrefsFolder = null) {
            // A new GUID folder means a new device, and therefore a new user registered at login.
            if(playerPrefsFolder == null) {
                playerPrefsFolder = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            }
            BootedGame game = new BootedGame(playerPrefsFolder);
            // Three seconds of game time are run; the assert below fails the test if the login has
            // not reached TaskRefreshSplashScreen by then.
            game.Wait(3);
            Assert.Contains("EnterTasks: TaskRefreshSplashScreen", game.log);
            return game;
        }

        // a call of another player's device, answered by the same game server
        private static JObject OtherDevice(BootedGame game, string command, JObject parameters) {
            // The body is compact JSON, and the signature is the MD5 of that body followed by the
            // serverHash the client holds, so the server checks it as it would a call from the
            // client.
            string body = parameters.ToString(Formatting.None);
            string hash = game.container.Resolve<CoreServerSettings>().serverHash;
            JObject reply = GameServer.Server.Answer(command, body, GameServer.Server.Md5(body + hash));
            // Any result other than ResultOK fails the test, so callers only ever receive
            // successful replies.
            Assert.Equal(GameServer.ErrorCode.ResultOK, (int)reply["result"]);
            return reply;
        }

        private static UserModel Player(BootedGame game) {
            return game.container.ResolveId<UserModel>("localplayer");
        }

        private static int Resource(BootedGame game, string id) {
            // A resource the user has never held counts as 0.
            return Player(game).resources.ContainsKey(id) ? Player(game).resources[id].Value : 0;
        }

        /// <summary>
        /// The quest is claimed on the server while the local model still shows it as unclaimed.
        /// Only a CallQuestsRefresh brings the server's state across: its success callback sets the
        /// flag, and after half a second the bakery quest is claimed while the fruit quest is not.
        /// </summary>
        [Fact]
        public void AQuestRefreshBringsTheServersStateOfTheQuests() {
            using(BootedGame game = Boot()) {
                IGameDynamicModel dynamicModel = game.container.ResolveId<IGameDynamicModel>("localplayer");
                Assert.False(dynamicModel.GetQuest("QUEST_BUILD_BAKERY").claimed);

                // claimed on the server (as by another device of the user): the refresh brings it
                OtherDevice(game, "Quests/Claim", new JObject {
                    ["session"] = game.container.Resolve<CoreServerSettings>().session, ["quest_group"] = "MARKET_QUESTS", ["quest_id"] = "QUEST_BUILD_BAKERY"
                });
                bool refreshed = false;
                // Call takes a success callback and a failure callback; the failure callback fails
                // the test with the call's errorCode.
                game.container.Resolve<CallFactory>().Create<CallQuestsRefresh>().Call(call => refreshed = true, call => Assert.Fail("quest refresh failed: " + call.errorCode));
                game.Wait(0.5f);

                Assert.True(refreshed);
                Assert.True(dynamicModel.GetQuest("QUEST_BUILD_BAKERY").claimed);
                Assert.False(dynamicModel.GetQuest("QUEST_FRUIT_LEVEL_10").claimed);
            }
        }

        /// <summary>
        /// A second user registers and invites this player by nick, and the inbox refresh shows the
        /// invitation as its one message. Claiming that message fails with
        /// InBoxMessageHasNoRewards, while AcceptFriend adds the friend and empties the inbox. A
        /// gift from the friend is claimed for 1 gem and leaves the inbox, and DeleteFriends then
        /// empties the friends list.
        /// </summary>
        [Fact]
        public void AFriendInvitedAndAcceptedShowsInTheListTheirGiftIsClaimedFromTheInboxAndOnceRemovedLeavesTheList() {
            using(BootedGame game = Boot()) {
                JObject other = OtherDevice(game, "User/Register", new JObject { ["device"] = "other" });
                string otherSession = (string)other["session"];
                string otherNick = (string)other["player"]["nick"];
                string otherId = (string)other["player"]["id_user"];
                FriendsSystem friends = game.container.Resolve<FriendsSystem>();
                CoreInBoxSystem inbox = game.container.Resolve<CoreInBoxSystem>();

                OtherDevice(game, "Friends/Invite", new JObject { ["session"] = otherSession, ["nick"] = Player(game).nick.Value });
                inbox.Refresh(null, call => Assert.Fail("inbox refresh failed"));
                game.Wait(0.5f);
                Assert.Equal(1, inbox.GetMessageCount());
                string invitation = inbox.GetMessagesIds().Single();

                // The claim and the accept are both sent before a single wait; the claim's error
                // code is recorded rather than failing the test.
                int claimError = 0;
                inbox.Claim(invitation, null, call => claimError = call.errorCode);
                bool accepted = false;
                friends.AcceptFriend(otherNick, invitation, () => accepted = true, code => Assert.Fail("accept failed: " + code));
                game.Wait(0.5f);

                Assert.Equal(ErrorCodes.InBoxMessageHasNoRewards, claimError);
                Assert.True(accepted);
                IGameDynamicModel dynamicModel = game.container.ResolveId<IGameDynamicModel>("localplayer");
                Assert.Equal(otherId, dynamicModel.Friends.Single());
                Assert.Equal(otherNick, dynamicModel.GetFriend(otherId).nick);
                Assert.Empty(inbox.GetMessagesIds());

                // The gem count is taken before the gift, so the +1 below measures only the gift.
                int gems = Resource(game, "gems");
                OtherDevice(game, "Friends/SendGift", new JObject { ["session"] = otherSession, ["nick"] = Player(game).nick.Value });
                // The refresh has no callbacks; if no gift has arrived, Single below fails
                // instead.
                inbox.Refresh(null, null);
                game.Wait(0.5f);
                string gift = inbox.GetMessagesIds().Single();
                inbox.Claim(gift, null, call => Assert.Fail("gift claim failed: " + call.errorCode));
                game.Wait(0.5f);

                Assert.Equal(gems + 1, Resource(game, "gems"));
                Assert.Empty(inbox.GetMessagesIds());
                Assert.Null(inbox.GetMessage(gift));

                bool removed = false;
                friends.DeleteFriends(new[] { otherNick }, () => removed = true, code => Assert.Fail("remove failed: " + code));
                game.Wait(0.5f);
                Assert.True(removed);
                Assert.Empty(dynamicModel.Friends);
            }
        }

        /// <summary>
        /// Inviting a nick that no user has gives the failure callback FriendsInvalidUser.
        /// </summary>
        [Fact]
        public void AFriendRequestToANickNobodyHasFailsWithTheServersCode() {
            using(BootedGame game = Boot()) {
                int failure = 0;
                game.container.Resolve<FriendsSystem>().InviteFriend("NOBODY", () => Assert.Fail("invited nobody"), code => failure = code);
                game.Wait(0.5f);

                Assert.Equal(ErrorCodes.FriendsInvalidUser, failure);
            }
        }

        /// <summary>
        /// StartOpen marks the single free chest as opening. Finishing it early is refused with
        /// ChestsInvalidTime. After 31 s, the finish returns two prizes worth 3 gems, the second
        /// being GOLDEN_CART, and the chest leaves the model.
        /// </summary>
        [Fact]
        public void AFreeChestOpenedOverTimeGivesItsPrizes() {
            using(BootedGame game = Boot()) {
                IGameDynamicModel dynamicModel = game.container.ResolveId<IGameDynamicModel>("localplayer");
                ChestSystem chests = game.container.Resolve<ChestSystem>();
                string chestId = dynamicModel.FreeChests.Single();
                int gems = Resource(game, "gems");

                bool started = false;
                chests.StartOpen(chestId, () => started = true, code => Assert.Fail("start open failed: " + code));
                game.Wait(0.5f);
                Assert.True(started);
                Assert.True(dynamicModel.GetFreeChest(chestId).isOpening);

                // before its time the chest stays shut
                int early = 0;
                chests.FinishOpenFree(chestId, prizes => Assert.Fail("opened early"), code => early = code);
                // The code is checked with no wait after the call, so the refusal is given during
                // the call itself.
                Assert.Equal(ErrorCodes.ChestsInvalidTime, early);

                game.Wait(31);
                GachaPrizesModel[] given = null;
                chests.FinishOpenFree(chestId, prizes => given = prizes, code => Assert.Fail("finish open failed: " + code));
                game.Wait(0.5f);

                Assert.Equal(2, given.Length);
                Assert.Equal(gems + 3, Resource(game, "gems"));
                Assert.Equal("GOLDEN_CART", given[1].json);
                Assert.Null(dynamicModel.GetFreeChest(chestId));
            }
        }

        /// <summary>
        /// With 30 s left and a gem for every 10 s, an instant open costs 3. With only 2 gems it is
        /// refused with ChestsNotEnoughResources. With the gems restored it succeeds, and the 3
        /// gems in the prizes bring the total back to where it started.
        /// </summary>
        [Fact]
        public void AnOpeningChestOpenedInstantlyPaysItsTimeInGemsAndIsRefusedWithoutThem() {
            using(BootedGame game = Boot()) {
                IGameDynamicModel dynamicModel = game.container.ResolveId<IGameDynamicModel>("localplayer");
                ChestSystem chests = game.container.Resolve<ChestSystem>();
                string chestId = dynamicModel.FreeChests.Single();
                chests.StartOpen(chestId, null, code => Assert.Fail("start open failed: " + code));
                int gems = Resource(game, "gems");
                // Only the local model is changed, and the refusal below comes with no wait, so it
                // rests on this local amount.
                Player(game).resources["gems"].Value = 2;
                game.Wait(0.5f);

                // the 30 s left cost 3 gems (a gem per 10 s)
                int refused = 0;
                chests.FinishOpenInstantly(chestId, chestId, prizes => Assert.Fail("opened without the gems"), code => refused = code);
                Assert.Equal(ErrorCodes.ChestsNotEnoughResources, refused);

                Player(game).resources["gems"].Value = gems;
                game.Wait(0.5f);
                GachaPrizesModel[] given = null;
                chests.FinishOpenInstantly(chestId, chestId, prizes => given = prizes, code => Assert.Fail("instant open failed: " + code));
                game.Wait(0.5f);

                // paid 3, given the 3 of the prizes back
                Assert.Equal(2, given.Length);
                Assert.Equal(gems, Resource(game, "gems"));
                Assert.Null(dynamicModel.GetFreeChest(chestId));
            }
        }

        /// <summary>
        /// The game server is stopped and an HttpListener takes its BaseUrl, closing every response
        /// with an empty body. StartOpen must then fail with ResultCallError, and the chest must
        /// stay not opening.
        /// </summary>
        [Fact]
        public void AnEmptyReplyFailsTheCallAndTheChestStaysShut() {
            using(BootedGame game = Boot()) {
                IGameDynamicModel dynamicModel = game.container.ResolveId<IGameDynamicModel>("localplayer");
                string chestId = dynamicModel.FreeChests.Single();
                // in place of the game server, a server that answers every call with an empty body
                string url = GameServer.Server.BaseUrl;
                GameServer.Server.Stop();
                using(HttpListener emptyServer = new HttpListener()) {
                    emptyServer.Prefixes.Add(url);
                    emptyServer.Start();
                    Thread answering = new Thread(() => {
                        try {
                            // The loop ends only when GetContext throws after Stop; the catch
                            // swallows that exception so the thread ends and Join returns.
                            while(true) {
                                emptyServer.GetContext().Response.Close();
                            }
                        } catch(Exception) {
                        }
                    });
                    answering.Start();

                    int failure = 0;
                    game.container.Resolve<ChestSystem>().StartOpen(chestId, () => Assert.Fail("opened on an empty reply"), code => failure = code);
                    game.Wait(0.5f);
                    // Stop comes before Join; otherwise Join would wait forever on a thread
                    // blocked in GetContext.
                    emptyServer.Stop();
                    answering.Join();

                    Assert.Equal(ErrorCodes.ResultCallError, failure);
                    Assert.False(dynamicModel.GetFreeChest(chestId).isOpening);
                }
            }
        }

        /// <summary>
        /// Buying TICKET with game currency succeeds, costs 2 gems and gives 1 ticket. A sale paid
        /// for with money is refused: its failure callback runs, the sale stays in the warehouse,
        /// and the gems do not change.
        /// </summary>
        [Fact]
        public void AnInGamePurchaseIsPaidInGameCurrencyAndASaleBoughtWithMoneyIsRefusedAsUnpaid() {
            using(BootedGame game = Boot()) {
                int gems = Resource(game, "gems");
                // The result starts as IN_PROCESS, so SUCCESS proves the callback ran.
                PURCHASE_RESULT bought = PURCHASE_RESULT.IN_PROCESS;
                game.container.Resolve<IInGameSystem>().Purchase(game.container.Resolve<IGameStaticModel>().GetInGame("TICKET"), "test", result => bought = result);
                game.Wait(0.5f);
                Assert.Equal(PURCHASE_RESULT.SUCCESS, bought);
                Assert.Equal(gems - 2, Resource(game, "gems"));
                Assert.Equal(1, Resource(game, "tickets"));

                ISalesSystem sales = game.container.Resolve<ISalesSystem>();
                sales.Refresh(null, null);
                bool refused = false;
                sales.Purchase("SALE_1", call => Assert.Fail("a sale was paid"), () => refused = true);
                game.Wait(0.5f);
                Assert.True(refused);
                Assert.NotNull(game.container.Resolve<IWarehouse<Zaltanix.Core.Game.Base.Model.Sales.ISale>>().Find("SALE_1"));
                Assert.Equal(gems - 2, Resource(game, "gems"));
            }
        }

        /// <summary>
        /// A spin without a ticket fails with SpinNotEnoughResources. After a ticket is bought on
        /// the server, the spin gives a gem prize and uses up the ticket.
        /// </summary>
        [Fact]
        public void ASpinPaidWithATicketGivesItsPrize() {
            using(BootedGame game = Boot()) {
                CallFactory calls = game.container.Resolve<CallFactory>();
                CallSpinLaunch unpaid = calls.Create<CallSpinLaunch>();
                unpaid.spin = "LUCKY_SPIN";
                int noTicket = 0;
                unpaid.Call(call => Assert.Fail("spun without a ticket"), call => noTicket = call.errorCode);
                game.Wait(0.5f);
                Assert.Equal(ErrorCodes.SpinNotEnoughResources, noTicket);

                // a ticket bought on the server (as by another device of the user)
                OtherDevice(game, "Buy/InGame", new JObject { ["session"] = game.container.Resolve<CoreServerSettings>().session, ["inGame"] = "TICKET" });
                // The local gems still show the amount from before the server-side purchase, so 2
                // is taken off here. For example, 10 local gems give 8, and a prize of 5 must
                // leave 13 after the spin's reply.
                int gems = Resource(game, "gems") - 2;
                CallSpinLaunch spin = calls.Create<CallSpinLaunch>();
                spin.spin = "LUCKY_SPIN";
                spin.Call(null, call => Assert.Fail("spin failed: " + call.errorCode));
                game.Wait(0.5f);

                GachaPrizesModel prize = spin.prizes.Single();
                Assert.Equal(zaltanix.coreserver.gachas.GachaType.RESOURCES, prize.Type);
                Assert.Equal("gems", prize.json);
                Assert.Equal(gems + prize.value, Resource(game, "gems"));
                Assert.Equal(0, Resource(game, "tickets"));
            }
        }

        /// <summary>
        /// The first boot opens the chest instantly on the server, which puts a GOLDEN_CART in
        /// storage slot 0. The second boot on the same folder loads that item. MoveOrSwap from slot
        /// 0 to slot 2 returns ItemsNone at once, and afterwards both the local storage and the
        /// server's record hold the item in slot 2 only.
        /// </summary>
        [Fact]
        public void AnItemMovedInItsInventoryIsMovedOnTheServer() {
            string playerPrefs = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            string userId;
            using(BootedGame game = Boot(playerPrefs)) {
                // The id is kept so that the server's record can still be found after this game is
                // disposed.
                userId = Player(game).id_user;
                // the free chest gives a GOLDEN_CART, which goes to the first slot of the storage
                string chestId = game.container.ResolveId<IGameDynamicModel>("localplayer").FreeChests.Single();
                OtherDevice(game, "ChestsService/OpenInstantly", new JObject { ["session"] = game.container.Resolve<CoreServerSettings>().session, ["id"] = chestId, ["time"] = "0" });
            }
            using(BootedGame game = Boot(playerPrefs)) {
                Inventory storage = game.container.Resolve<IWarehouse<Inventory>>().Find("STORAGE");
                string itemId = storage.GetItemBySlotPosition(0).Id;

                Assert.Equal(ErrorCodes.ItemsNone, game.container.Resolve<ItemSystem>().MoveOrSwap("STORAGE", 0, "STORAGE", 2));
                game.Wait(0.5f);

                Assert.Equal(itemId, storage.GetItemBySlotPosition(2).Id);
                Assert.Null(storage.GetItemBySlotPosition(0));
                GameServer.UserRecord.SlotRecord slot = GameServer.Server.Users.Find(userId).inventories["STORAGE"].slots.Single();
                Assert.Equal(2, slot.position);
                Assert.Equal(itemId, slot.itemId);
            }
        }

        /// <summary>
        /// A second user buys a TICKET, which leaves it with fewer gems. The gems ranking starts
        /// out expired; refreshing it succeeds, while refreshing an unknown resource calls its
        /// failure callback. The refreshed ranking has 2 entries, with the local player first at
        /// position 0 and the higher score.
        /// </summary>
        [Fact]
        public void ARankingRefreshedFromTheServerOrdersTheUsersByTheirResource() {
            using(BootedGame game = Boot()) {
                JObject other = OtherDevice(game, "User/Register", new JObject { ["device"] = "other" });
                OtherDevice(game, "Buy/InGame", new JObject { ["session"] = other["session"], ["inGame"] = "TICKET" });
                IRankingController rankings = game.container.Resolve<IRankingController>();
                Assert.True(rankings.IsRankingExpired("gems"));

                bool refreshed = false;
                rankings.RefreshRanking("gems", () => refreshed = true, () => Assert.Fail("ranking refresh failed"));
                bool unknownFailed = false;
                rankings.RefreshRanking("NO_SUCH_RESOURCE", () => Assert.Fail("an unknown ranking refreshed"), () => unknownFailed = true);
                game.Wait(0.5f);

                Assert.True(refreshed);
                Assert.True(unknownFailed);
                Assert.False(rankings.IsRankingExpired("gems"));
                IRankingModel ranking = rankings.GetRanking("gems");
                Assert.Equal(2, ranking.GetRankingCount());
                Assert.Equal(Player(game).id_user, ranking.GetRankingItem(0).id_user);
                Assert.Equal(0, ranking.position);
                Assert.Equal((string)other["player"]["id_user"], ranking.GetRankingItem(1).id_user);
                Assert.True(ranking.GetRankingItem(0).ranking_score > ranking.GetRankingItem(1).ranking_score);
            }
        }

        /// <summary>
        /// A published message appears both in the region's channel and in GetMessages, and a
        /// second boot on the same folder gets it back at login.
        /// </summary>
        [Fact]
        public void AChatMessagePublishedComesBackToTheChannelAndWithTheNextLogin() {
            string playerPrefs = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            using(BootedGame game = Boot(playerPrefs)) {
                ChatController chat = game.container.Resolve<ChatController>();
                Assert.True(chat.IsConnected);
                Assert.True(chat.PublishMessage("hello market"));
                game.Wait(0.5f);

                // Single requires the channel to hold exactly one message.
                Assert.Contains("hello market", chat.GetChannel(chat.chatRegion).Messages.Select(message => message.ToString()).Single());
                Assert.Equal("hello market", chat.GetMessages().Single().Message.MessageText);
            }
            using(BootedGame game = Boot(playerPrefs)) {
                ChatController chat = game.container.Resolve<ChatController>();
                Assert.Equal("hello market", chat.GetMessages().Single().Message.MessageText);
            }
        }

        /// <summary>
        /// The first boot tries the social sign-in once, logs that it is not signed in, records
        /// HasTriedAuthentication and leaves the user unlinked, with no User/CheckLink call. A
        /// second boot on the same folder does not try again.
        /// </summary>
        [Fact]
        public void TheSocialSignInIsTriedOnceAndNotSignedInTheLoginGoesOnUnlinked() {
            string playerPrefs = Path.Combine(_folder, Guid.NewGuid().ToString("N"));
            using(BootedGame game = Boot(playerPrefs)) {
                Assert.Contains("Social.localUser.Authenticate: not signed in", game.log);
                Assert.True(PlayerPrefsX.GetBool("HasTriedAuthentication", false));
                Assert.False(game.container.ResolveId<UserModel>("localplayer").IsUserModelLinked);
                Assert.DoesNotContain(game.log, line => line.StartsWith("Call ") && line.Contains("User/CheckLink"));
            }
            using(BootedGame game = Boot(playerPrefs)) {
                Assert.DoesNotContain("Social.localUser.Authenticate: not signed in", game.log);
            }
        }

        /// <summary>
        /// Notifying EventRequestToken on the bus must store a push token with the expected prefix
        /// on the server's user record within half a second.
        /// </summary>
        [Fact]
        public void ARequestedPushTokenReachesTheServer() {
            using(BootedGame game = Boot()) {
                game.container.Resolve<IMessageBusGlobalSubscriber>().Notify(new EventRequestToken());
                game.Wait(0.5f);

                Assert.StartsWith("stand-in-", GameServer.Server.Users.Find(Player(game).id_user).push_token);
            }
        }
    }
}
