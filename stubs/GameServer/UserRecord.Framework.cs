// Game server stand-in: what the server keeps for one user for the framework's services: chests, inbox, friends, inventories and items, chat messages.
using System.Collections.Generic;

namespace GameServer
{
    public partial class UserRecord
    {
        // the chests of server.initial_chests, the inventories of the static data: given once
        public bool framework_content_given;
        public Dictionary<string, ChestRecord> player_chests = new Dictionary<string, ChestRecord>();
        public Dictionary<string, ChestRecord> free_chests = new Dictionary<string, ChestRecord>();
        public Dictionary<string, InboxMessage> inbox = new Dictionary<string, InboxMessage>();
        public List<string> friends = new List<string>();
        // the users whose friend invitation this user has not answered yet
        public List<string> friend_requests = new List<string>();
        public Dictionary<string, InventoryRecord> inventories = new Dictionary<string, InventoryRecord>();
        public Dictionary<string, ItemRecord> items = new Dictionary<string, ItemRecord>();
        public List<ChatLine> chat_messages = new List<ChatLine>();

        public class ChestRecord
        {
            public string id;
            public string templateId;
            public bool isOpening;
            public long startOpenTime;
            public long finishOpenTime;
        }

        public class InboxMessage
        {
            public string id;
            public string type;
            public string sender;
            public string sender_nick;
            public string resource;
            public int amount;
            public long expiration;
        }

        public class InventoryRecord
        {
            public string id;
            public string templateId;
            public int level;
            public List<SlotRecord> slots = new List<SlotRecord>();
        }

        public class SlotRecord
        {
            public int position;
            public string itemId;
        }

        public class ItemRecord
        {
            public string id;
            public string templateId;
            public int quantity;
        }

        public class ChatLine
        {
            public string channel;
            public string message;
            public long time;
        }
    }
}
