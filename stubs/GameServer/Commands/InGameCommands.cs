// Game server stand-in: in-game purchases (Buy/InGame): an in-game of the static data spends resource × amount and gives result_resource × amount_result.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class InGameCommands
    {
        [Command("Buy/InGame")]
        private static JObject InGame(CommandContext context)
        {
            JObject inGame = Server.Data.Section("inGames")[context.String("inGame")] as JObject;
            if (inGame == null)
            {
                throw new CommandError(ErrorCode.InGameNotFound);
            }
            string resource = (string)inGame["resource"];
            int cost = (int?)inGame["amount"] ?? 0;
            int amount;
            if (!context.User.resources.TryGetValue(resource, out amount) || amount < cost)
            {
                throw new CommandError(ErrorCode.InGameInsufficientResources);
            }
            context.User.resources[resource] = amount - cost;
            JObject prize = Replies.Give(context.User, new JObject { ["resource"] = inGame["result_resource"], ["amount"] = inGame["amount_result"] });
            return new JObject
            {
                ["prizes"] = new JArray(prize),
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) }
            };
        }
    }
}
