/*
 * Holds the local user's profile data as deserialized by Json.NET. Nick, Elo and each resource are
 * wrapped in UniRx reactive properties, so views and subscribers see changes. Several plain fields
 * back properties whose setters do nothing, and the resources setter merges incoming values into
 * the existing dictionary.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;
using zaltanix.json;
using Newtonsoft.Json;
using UniRx;
using Zenject;

namespace zaltanix.corebase.user
{
    public class UserModel : IModel
    {
        [Inject] protected IJsonSystem _jsonSystem;
        
        // Public members.
        public int funnel = -1;
        public string id_user = "";
        [JsonProperty]
        public ReactiveProperty<string> nick = new ReactiveProperty<string>("");
        public string device = "";
        public string data = "";
        public string last_attack_recieved = "";
        public string shield_until = "";
        public string clanId;
        public string clanName;
        public IDictionary<string, string> clanVisuals;
        public int clanLeaveDate;
        public int clanExpelDate;
        public bool isfirstSessionOfDay;
        [JsonIgnore]
        public bool isTutorialRunning;
        [JsonIgnore]
        public string currentTutorialId;
        public int first_session;

        // Resources
        protected Dictionary<string, ReactiveProperty<int>> _resources = new Dictionary<string, ReactiveProperty<int>>();
        /// <summary>
        /// Replace makes Json.NET build a fresh dictionary and pass it to this setter instead of
        /// filling the existing one, so the merge below runs on every deserialization.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ReactiveProperty<int>> resources
        {
            get { return this._resources; }
            set
            {
                // Existing keys keep their ReactiveProperty instance and take only the new Value,
                // so subscriptions stay attached. New keys are added as given, and keys absent
                // from the incoming dictionary are kept.
                foreach (KeyValuePair<string, ReactiveProperty<int>> pair in value)
                {
                    if (this._resources.ContainsKey(pair.Key))
                    {
                        this._resources[pair.Key].Value = pair.Value.Value;
                    }
                    else
                    {
                        this._resources.Add(pair.Key, pair.Value);
                    }
                }
            }
        }

        public ReactiveProperty<int> elo = new ReactiveProperty<int>();
        
        public string Id
        {
            get { return this.id_user; }
            // Assignments are discarded and the value always comes from id_user; the two
            // properties below work the same way with their own fields.
            set { }
        }

        public string LastAttackRecieved
        {
            get { return this.last_attack_recieved; }
            set { }
        }

        public string ShieldUntil
        {
            get { return this.shield_until; }
            set { }
        }

        /// <summary>
        /// With Ignore, a null in the JSON is skipped during deserialization and the field keeps
        /// its previous value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int data_save_time;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int video_reward_time;

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int video_reward_steps;

        public Dictionary<string, SocialNetworkData> social_network_data = new Dictionary<string, SocialNetworkData>();

        public class SocialNetworkData
        {
            public string id;
            public string social_network;
            public string real_name;
            public string email;
            public string extra;
        }
        
        public string arena_rank = "notRanked";

        // ids of the partner games installed on the device, and how many of their prizes wait
        public List<int> installed_apps;
        public int prizes_to_claim;
        
        /// <summary>
        /// True once at least one social network entry is present.
        /// </summary>
        public bool IsUserModelLinked => social_network_data.Values.Count > 0;
    }
}
