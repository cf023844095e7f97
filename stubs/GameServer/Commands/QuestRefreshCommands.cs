// Game server stand-in: the Quests service's refresh: the user's quests and quest groups as the login gives them.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class QuestRefreshCommands
    {
        [Command("Quests/Refresh")]
        private static JObject Refresh(CommandContext context)
        {
            JObject dynamicData = Replies.DynamicData(context.User, context.Now);
            return new JObject
            {
                ["dynamicData"] = new JObject { ["quests"] = dynamicData["quests"], ["questGroups"] = dynamicData["questGroups"] }
            };
        }
    }
}
