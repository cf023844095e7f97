// Game server stand-in: the Spin service: a spin of the static data costs its cost_resource × cost_amount and gives one of its prizes, drawn by weight.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class SpinCommands
    {
        private static readonly Random Random = new Random();

        [Command("Spin/Launch")]
        private static JObject Launch(CommandContext context)
        {
            JObject spin = Server.Data.Section("spins")[context.String("spin")] as JObject;
            JArray prizes = spin?["prizes"] as JArray;
            if (prizes == null || prizes.Count == 0)
            {
                throw new CommandError(ErrorCode.SpinNotFound);
            }
            string costResource = (string)spin["cost_resource"];
            int cost = (int?)spin["cost_amount"] ?? 0;
            if (cost > 0)
            {
                int amount;
                if (!context.User.resources.TryGetValue(costResource, out amount) || amount < cost)
                {
                    throw new CommandError(ErrorCode.SpinNotEnoughResources);
                }
                context.User.resources[costResource] = amount - cost;
            }

            int draw = Random.Next(prizes.Sum(prize => (int?)prize["weight"] ?? 1));
            JObject drawn = (JObject)prizes.First(prize => (draw -= (int?)prize["weight"] ?? 1) < 0);
            return new JObject
            {
                ["prizes"] = new JArray(Replies.Give(context.User, drawn)),
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) },
                ["dynamicData"] = new JObject { ["inventories"] = Replies.Inventories(context.User), ["items"] = Replies.Items(context.User) }
            };
        }
    }
}
