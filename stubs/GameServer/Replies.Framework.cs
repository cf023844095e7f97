// Game server stand-in: the framework's parts of the replies: chests, inbox, friends, inventories, items and the main character of "dynamicData", and the login's chat history.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static partial class Replies
    {
        static partial void AddFrameworkDynamicData(UserRecord user, long now, JObject dynamicData)
        {
            GiveStartingContent(user);
            dynamicData["playerChests"] = Chests(user.player_chests);
            dynamicData["freeChests"] = Chests(user.free_chests);
            dynamicData["inbox"] = Inbox(user, now);
            dynamicData["friends"] = Friends(user);
            dynamicData["inventories"] = Inventories(user);
            dynamicData["items"] = Items(user);
            dynamicData["characters"] = new JObject { [MainCharacterPrefix + user.id_user] = MainCharacter(user) };
        }

        public const string MainCharacterPrefix = "MAIN_PLAYER-";

        // the user's character in the game (chat messages carry its level): the static MAIN_PLAYER
        private static JObject MainCharacter(UserRecord user)
        {
            return new JObject
            {
                ["id"] = MainCharacterPrefix + user.id_user,
                ["templateId"] = "MAIN_PLAYER",
                ["level"] = 1,
                ["xp"] = 0,
                ["fragments"] = 0,
                ["current_health"] = 1,
                ["equipped_items"] = new JArray(),
                ["inventories"] = new JArray()
            };
        }

        // the last messages of each channel the user wrote in
        static partial void AddFrameworkLogin(UserRecord user, long now, JObject reply)
        {
            JObject history = new JObject();
            foreach (string channel in user.chat_messages.Select(line => line.channel).Distinct())
            {
                history[channel] = ChatHistory(channel);
            }
            reply["chat_history"] = history;
        }

        // the chests of server.initial_chests and initial_free_chests and one inventory of each static inventory, the first time
        public static void GiveStartingContent(UserRecord user)
        {
            if (user.framework_content_given)
            {
                return;
            }
            user.framework_content_given = true;
            foreach (JToken templateId in ServerConfig("initial_chests") as JArray ?? new JArray())
            {
                string id = NewId();
                user.player_chests[id] = new UserRecord.ChestRecord { id = id, templateId = (string)templateId };
            }
            foreach (JToken templateId in ServerConfig("initial_free_chests") as JArray ?? new JArray())
            {
                string id = NewId();
                user.free_chests[id] = new UserRecord.ChestRecord { id = id, templateId = (string)templateId };
            }
            foreach (JProperty inventory in Server.Data.Section("inventories").Properties())
            {
                user.inventories[inventory.Name] = new UserRecord.InventoryRecord { id = inventory.Name, templateId = inventory.Name };
            }
        }

        // a value of the bundle's "server" section (what only the server reads)
        public static JToken ServerConfig(string key)
        {
            return Server.Data.Section("server")[key];
        }

        public static string NewId()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        public static JObject Chests(Dictionary<string, UserRecord.ChestRecord> chests)
        {
            JObject reply = new JObject();
            foreach (UserRecord.ChestRecord chest in chests.Values)
            {
                reply[chest.id] = Chest(chest);
            }
            return reply;
        }

        // the client's ChestDynamicModel: the opening times as UTC dates
        public static JObject Chest(UserRecord.ChestRecord chest)
        {
            return new JObject
            {
                ["id"] = chest.id,
                ["templateId"] = chest.templateId,
                ["isOpening"] = chest.isOpening,
                ["startOpenTime"] = DateTimeOffset.FromUnixTimeSeconds(chest.startOpenTime).UtcDateTime,
                ["finishOpenTime"] = DateTimeOffset.FromUnixTimeSeconds(chest.finishOpenTime).UtcDateTime
            };
        }

        // the messages that have not expired (the expired ones are dropped)
        public static JObject Inbox(UserRecord user, long now)
        {
            foreach (string expired in user.inbox.Values.Where(message => message.expiration <= now).Select(message => message.id).ToList())
            {
                user.inbox.Remove(expired);
            }
            JObject messages = new JObject();
            foreach (UserRecord.InboxMessage message in user.inbox.Values)
            {
                messages[message.id] = JObject.FromObject(message);
            }
            return new JObject { ["messages"] = messages, ["message_count"] = user.inbox.Count };
        }

        public static JObject Friends(UserRecord user)
        {
            JObject friends = new JObject();
            foreach (string id in user.friends)
            {
                UserRecord friend = Server.Users.Find(id);
                if (friend != null)
                {
                    friends[id] = new JObject { ["id_user"] = id, ["nick"] = friend.nick };
                }
            }
            return friends;
        }

        public static JObject Inventories(UserRecord user)
        {
            return JObject.FromObject(user.inventories);
        }

        public static JObject Items(UserRecord user)
        {
            return JObject.FromObject(user.items);
        }

        // the channel's last messages (config.max_history_messages), oldest first, from all users
        public static JArray ChatHistory(string channel)
        {
            int max = (int?)Server.Data.Section("config")["config"]?["max_history_messages"] ?? 20;
            IEnumerable<UserRecord.ChatLine> lines = Server.Users.All.SelectMany(user => user.chat_messages)
                .Where(line => line.channel == channel).OrderBy(line => line.time);
            List<UserRecord.ChatLine> last = lines.ToList();
            return new JArray(last.Skip(Math.Max(0, last.Count - max)).Select(line => line.message));
        }

        // a prize as the client's GachaPrizesModel reads it
        public static JObject Prize(string type, string json, int value, params string[] itemsCreated)
        {
            return new JObject
            {
                ["type"] = type,
                ["json"] = json,
                ["value"] = value,
                ["highlight"] = false,
                ["items_created"] = new JArray(itemsCreated),
                ["characters_created"] = new JArray()
            };
        }

        // adds a resource prize to the user; an item prize goes to the first free slot of the user's inventories
        public static JObject Give(UserRecord user, JObject prize)
        {
            string type = (string)prize["type"] ?? "RESOURCES";
            int amount = (int?)prize["amount"] ?? 0;
            if (type == "ITEMS")
            {
                string templateId = (string)prize["item"];
                string itemId = NewId();
                user.items[itemId] = new UserRecord.ItemRecord { id = itemId, templateId = templateId, quantity = amount };
                PutInFreeSlot(user, itemId);
                return Prize(type, templateId, amount, itemId);
            }
            string resource = (string)prize["resource"];
            int current;
            user.resources.TryGetValue(resource, out current);
            user.resources[resource] = current + amount;
            return Prize("RESOURCES", resource, amount);
        }

        private static void PutInFreeSlot(UserRecord user, string itemId)
        {
            foreach (UserRecord.InventoryRecord inventory in user.inventories.Values)
            {
                JArray sizes = Server.Data.Section("inventories")[inventory.templateId]?["size"] as JArray;
                int size = sizes != null && sizes.Count > inventory.level ? (int)sizes[inventory.level] : 0;
                for (int position = 0; position < size; position++)
                {
                    if (inventory.slots.All(slot => slot.position != position))
                    {
                        inventory.slots.Add(new UserRecord.SlotRecord { position = position, itemId = itemId });
                        return;
                    }
                }
            }
        }
    }
}
