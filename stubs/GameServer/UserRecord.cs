// Game server stand-in: what the server keeps for one user (saved in the users file); a service added later keeps its fields in a part of its own (partial class).
using System.Collections.Generic;

namespace GameServer
{
    public partial class UserRecord
    {
        public string id_user;
        public string nick;
        public string device;
        public string lang;
        public string country;
        public string session;
        public string push_token;
        public long first_session;
        public long last_login;
        public int data_save_time;
        public int pending_drone_gems;
        public Dictionary<string, int> resources = new Dictionary<string, int>();
        public Dictionary<string, SaveRecord> saves = new Dictionary<string, SaveRecord>();
        public Dictionary<string, int> progress = new Dictionary<string, int>();
        public List<string> claimed_quests = new List<string>();
        public Dictionary<string, SocialLink> social_network_data = new Dictionary<string, SocialLink>();

        public class SaveRecord
        {
            public int data_time;
            public string body;
        }

        public class SocialLink
        {
            public string id;
            public string social_network;
            public string real_name;
            public string email;
            public string extra;
        }
    }
}
