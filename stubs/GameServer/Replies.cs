// Game server stand-in: the parts of the replies that show a user to the client: "player" (its UserModel) and "dynamicData" (its dynamic model).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static partial class Replies
    {
        // the framework services' parts of the replies (their own file)
        static partial void AddFrameworkLogin(UserRecord user, long now, JObject reply);
        static partial void AddFrameworkDynamicData(UserRecord user, long now, JObject dynamicData);

        // what register and login answer
        public static JObject Login(UserRecord user, long now)
        {
            JObject reply = new JObject
            {
                ["session"] = user.session,
                ["time_reference"] = now,
                ["gameDataBundle"] = new JObject
                {
                    ["bundleName"] = StaticData.BundleName,
                    ["crc"] = Server.Data.Crc
                },
                ["player"] = Player(user),
                ["dynamicData"] = DynamicData(user, now)
            };
            AddFrameworkLogin(user, now, reply);
            return reply;
        }

        public static JObject Player(UserRecord user)
        {
            JObject socialNetworkData = new JObject();
            foreach (KeyValuePair<string, UserRecord.SocialLink> link in user.social_network_data)
            {
                socialNetworkData[link.Key] = JObject.FromObject(link.Value);
            }
            return new JObject
            {
                ["id_user"] = user.id_user,
                ["nick"] = user.nick,
                ["device"] = user.device,
                ["first_session"] = user.first_session,
                ["data_save_time"] = user.data_save_time,
                ["video_reward_time"] = user.video_reward_time,
                ["resources"] = Resources(user),
                ["social_network_data"] = socialNetworkData,
                ["installed_apps"] = new JArray(),
                ["prizes_to_claim"] = 0
            };
        }

        public static JObject Resources(UserRecord user)
        {
            return JObject.FromObject(user.resources);
        }

        public static JObject DynamicData(UserRecord user, long now)
        {
            JObject progress = new JObject();
            foreach (string chapter in user.progress.Keys)
            {
                progress[chapter] = Progress(user, chapter);
            }
            JObject quests = new JObject();
            JObject questGroups = new JObject();
            foreach (JProperty group in Server.Data.Section("questGroups").Properties())
            {
                JArray ids = (JArray)group.Value["quests"] ?? new JArray();
                questGroups[group.Name] = new JObject { ["id"] = group.Name, ["template_id"] = group.Name, ["quests"] = ids };
                foreach (JToken id in ids)
                {
                    quests[(string)id] = Quest(user, (string)id);
                }
            }
            JObject dynamicData = new JObject
            {
                ["progress"] = progress,
                ["quests"] = quests,
                ["questGroups"] = questGroups,
                ["statistics"] = new JObject(),
                ["sales"] = ActiveSales(now),
                ["premiumResearches"] = Commands.MarketCommands.PremiumResearches(user),
                ["zensabex"] = Zensabex()
            };
            AddFrameworkDynamicData(user, now, dynamicData);
            return dynamicData;
        }

        // the cross-promotion campaigns of the static data (gameData.zensabex), their images on this server
        public static JObject Zensabex()
        {
            JObject campaigns = (JObject)Server.Data.Section("zensabex").DeepClone();
            foreach (JProperty campaign in campaigns.Properties())
            {
                campaign.Value["image"] = Server.BaseUrl + (string)campaign.Value["image"];
            }
            return campaigns;
        }

        public static JObject Progress(UserRecord user, string chapter)
        {
            return new JObject { ["id"] = chapter, ["templateId"] = chapter, ["currentLevel"] = user.progress[chapter] };
        }

        public static JObject Quest(UserRecord user, string id)
        {
            JObject template = (JObject)Server.Data.Section("quests")[id];
            int goals = template != null && template["parameter"] is JArray parameters ? parameters.Count : 1;
            JArray progress = new JArray();
            JArray visualProgress = new JArray();
            for (int i = 0; i < goals; i++)
            {
                progress.Add(0);
                visualProgress.Add("");
            }
            bool claimed = user.claimed_quests.Contains(id);
            return new JObject
            {
                ["id"] = id,
                ["template_id"] = id,
                ["progress"] = progress,
                ["visual_progress"] = visualProgress,
                ["completed"] = claimed,
                ["claimed"] = claimed
            };
        }

        // the static sales whose dates hold now
        public static JObject ActiveSales(long now)
        {
            JObject sales = new JObject();
            foreach (JProperty sale in Server.Data.Section("sales").Properties())
            {
                long start = ((DateTimeOffset)(DateTime)sale.Value["date_start"]).ToUnixTimeSeconds();
                long end = ((DateTimeOffset)(DateTime)sale.Value["date_end"]).ToUnixTimeSeconds();
                if (start <= now && now < end)
                {
                    sales[sale.Name] = new JObject { ["id"] = sale.Name, ["in_app"] = sale.Value["in_app"], ["end_time"] = end };
                }
            }
            return sales;
        }
    }
}
