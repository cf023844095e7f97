// Game server stand-in: the Quests service: claiming a quest of a group gives its rewards of the static data.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class QuestCommands
    {
        // the rewards in resources the server keeps (gems) go to the user; the others (the market's
        // gold) are the client's to add
        [Command("Quests/Claim")]
        private static JObject Claim(CommandContext context)
        {
            string questId = context.String("quest_id");
            JObject group = Server.Data.Section("questGroups")[context.String("quest_group")] as JObject;
            JObject quest = Server.Data.Section("quests")[questId] as JObject;
            if (group == null || quest == null || !((JArray)group["quests"]).ToObject<string[]>().Contains(questId))
            {
                throw new CommandError(ErrorCode.QuestsNotFound);
            }
            if (context.User.claimed_quests.Contains(questId))
            {
                throw new CommandError(ErrorCode.QuestsAlreadyClaimed);
            }
            context.User.claimed_quests.Add(questId);

            string[] rewardResources = quest["reward_resource"]?.ToObject<string[]>() ?? new string[0];
            int[] rewardAmounts = quest["reward_amount"]?.ToObject<int[]>() ?? new int[0];
            for (int i = 0; i < rewardResources.Length && i < rewardAmounts.Length; i++)
            {
                int amount;
                if (context.User.resources.TryGetValue(rewardResources[i], out amount))
                {
                    context.User.resources[rewardResources[i]] = amount + rewardAmounts[i];
                }
            }
            return new JObject
            {
                ["questGachaReward"] = new JObject { ["gacha"] = new JArray() },
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) },
                ["dynamicData"] = new JObject { ["quests"] = new JObject { [questId] = Replies.Quest(context.User, questId) } }
            };
        }
    }
}
