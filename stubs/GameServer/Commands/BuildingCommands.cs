// Game server stand-in: the BuildingService (the city builder's buildings, built by the client's rules): which buildings a user has, of which template, and their boosts; and the premium price of resources (User/ConvertResource).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class BuildingCommands
    {
        // buys amount of a resource with the premium one: a premium unit for every units_per_premium (resources section) started
        [Command("User/ConvertResource")]
        private static JObject ConvertResource(CommandContext context)
        {
            string resource = context.String("resource");
            int amount = context.Int("amount");
            JObject resources = Server.Data.Section("resources");
            string premium = resources.Properties().Where(entry => (bool?)entry.Value["premium"] == true).Select(entry => entry.Name).FirstOrDefault();
            int unitsPerPremium = (int?)resources[resource]?["units_per_premium"] ?? 0;
            if (amount <= 0)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            if (premium == null || unitsPerPremium <= 0)
            {
                throw new CommandError(ErrorCode.UserUnknownResource);
            }
            int price = (int)Math.Ceiling((double)amount / unitsPerPremium);
            int held;
            context.User.resources.TryGetValue(premium, out held);
            if (held < price)
            {
                throw new CommandError(ErrorCode.UserFillWarehouseInsufficientPremium);
            }
            context.User.resources[premium] = held - price;
            context.User.resources.TryGetValue(resource, out held);
            context.User.resources[resource] = held + amount;
            return new JObject { ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) } };
        }

        // a building of a template of the static data ("buildings"), under a new id
        [Command("BuildingService/Create")]
        private static JObject Create(CommandContext context)
        {
            string id = context.String("Id");
            string templateId = context.String("templateId");
            if (!(Server.Data.Section("buildings")[templateId] is JObject))
            {
                throw new CommandError(ErrorCode.BuildingsInvalidTemplateId);
            }
            if (context.User.buildings.ContainsKey(id))
            {
                throw new CommandError(ErrorCode.BuildingUsedId);
            }
            context.User.buildings[id] = new UserRecord.BuildingRecord { templateId = templateId, createTime = context.Int("Time") };
            return null;
        }

        // a cancel before the building's first level is built (its template's build_duration[0]) takes the building away
        [Command("BuildingService/CancelLevelUp")]
        private static JObject CancelLevelUp(CommandContext context)
        {
            string id = context.String("Id");
            UserRecord.BuildingRecord building = Find(context.User, id);
            JToken durations = Server.Data.Section("buildings")[building.templateId]?["build_duration"];
            int firstLevelDuration = durations is JArray && durations.HasValues ? (int)durations[0] : 0;
            if (context.Int("Time") < building.createTime + firstLevelDuration)
            {
                context.User.buildings.Remove(id);
            }
            return null;
        }

        [Command("BuildingService/Collect")]
        private static JObject Collect(CommandContext context)
        {
            Find(context.User, context.String("Id"));
            return null;
        }

        [Command("BuildingService/Boost")]
        private static JObject Boost(CommandContext context)
        {
            Find(context.User, context.String("Id")).boostStartTime = context.Int("Time");
            return null;
        }

        private static UserRecord.BuildingRecord Find(UserRecord user, string id)
        {
            UserRecord.BuildingRecord building;
            if (!user.buildings.TryGetValue(id, out building))
            {
                throw new CommandError(ErrorCode.BuildingsInvalidInstanceId);
            }
            return building;
        }
    }
}
