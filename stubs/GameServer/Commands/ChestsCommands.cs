// Game server stand-in: the ChestsService: a chest takes its template's time_to_open from StartOpen; finished (or paid for in the premium resource, a unit for every resources.time.units_per_premium seconds started) it gives its template's prizes and is gone.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class ChestsCommands
    {
        [Command("ChestsService/StartOpen")]
        private static JObject StartOpen(CommandContext context)
        {
            bool free;
            UserRecord.ChestRecord chest = Find(context, out free);
            if (chest.isOpening)
            {
                throw new CommandError(ErrorCode.ChestsInvalidState);
            }
            chest.isOpening = true;
            chest.startOpenTime = context.Now;
            chest.finishOpenTime = context.Now + ((int?)Template(chest)["time_to_open"] ?? 0);
            return new JObject
            {
                ["dynamicData"] = new JObject { [free ? "freeChests" : "playerChests"] = new JObject { [chest.id] = Replies.Chest(chest) } }
            };
        }

        [Command("ChestsService/FinishOpen")]
        private static JObject FinishOpen(CommandContext context)
        {
            bool free;
            UserRecord.ChestRecord chest = Find(context, out free);
            CheckOpened(context, chest);
            return Open(context, chest, free, 0);
        }

        // the free chests have a service of their own for finishing
        [Command("FreeChestsService/FinishOpen")]
        private static JObject FinishOpenFree(CommandContext context)
        {
            bool free;
            UserRecord.ChestRecord chest = Find(context, out free);
            if (!free)
            {
                throw new CommandError(ErrorCode.ChestsInvalidInstanceId);
            }
            CheckOpened(context, chest);
            return Open(context, chest, free, 0);
        }

        // a chest that has not started opening, for its whole time in the premium resource
        [Command("ChestsService/OpenInstantly")]
        private static JObject OpenInstantly(CommandContext context)
        {
            bool free;
            UserRecord.ChestRecord chest = Find(context, out free);
            if (chest.isOpening)
            {
                throw new CommandError(ErrorCode.ChestsInvalidState);
            }
            return Open(context, chest, free, PremiumCost((int?)Template(chest)["time_to_open"] ?? 0));
        }

        // a chest that is opening, for the time it still needs
        [Command("ChestsService/FinishOpenInstantly")]
        private static JObject FinishOpenInstantly(CommandContext context)
        {
            bool free;
            UserRecord.ChestRecord chest = Find(context, out free);
            if (!chest.isOpening)
            {
                throw new CommandError(ErrorCode.ChestsInvalidState);
            }
            if (context.Now >= chest.finishOpenTime)
            {
                throw new CommandError(ErrorCode.ChestsInvalidTime);
            }
            return Open(context, chest, free, PremiumCost(chest.finishOpenTime - context.Now));
        }

        private static UserRecord.ChestRecord Find(CommandContext context, out bool free)
        {
            string id = context.String("id");
            UserRecord.ChestRecord chest;
            free = context.User.free_chests.TryGetValue(id, out chest);
            if (!free && !context.User.player_chests.TryGetValue(id, out chest))
            {
                throw new CommandError(ErrorCode.ChestsInvalidInstanceId);
            }
            return chest;
        }

        private static void CheckOpened(CommandContext context, UserRecord.ChestRecord chest)
        {
            if (!chest.isOpening)
            {
                throw new CommandError(ErrorCode.ChestsInvalidState);
            }
            if (context.Now < chest.finishOpenTime)
            {
                throw new CommandError(ErrorCode.ChestsInvalidTime);
            }
        }

        private static JObject Template(UserRecord.ChestRecord chest)
        {
            return Server.Data.Section("chests")[chest.templateId] as JObject ?? new JObject();
        }

        private static int PremiumCost(long seconds)
        {
            int secondsPerPremium = Math.Max(1, (int?)Server.Data.Section("resources")["time"]?["units_per_premium"] ?? 60);
            return (int)Math.Ceiling(seconds / (double)secondsPerPremium);
        }

        // pays the cost in the premium resource, then gives every prize of the chest's template and removes it
        private static JObject Open(CommandContext context, UserRecord.ChestRecord chest, bool free, int cost)
        {
            string premium = Server.Data.Section("resources").Properties()
                .Where(resource => (bool?)resource.Value["premium"] == true).Select(resource => resource.Name).FirstOrDefault();
            if (cost > 0)
            {
                int amount;
                if (premium == null || !context.User.resources.TryGetValue(premium, out amount) || amount < cost)
                {
                    throw new CommandError(ErrorCode.ChestsNotEnoughResources);
                }
                context.User.resources[premium] = amount - cost;
            }
            (free ? context.User.free_chests : context.User.player_chests).Remove(chest.id);

            JArray prizes = new JArray();
            foreach (JObject prize in Template(chest)["prizes"] as JArray ?? new JArray())
            {
                prizes.Add(Replies.Give(context.User, prize));
            }
            return new JObject
            {
                ["prizes"] = prizes,
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) },
                ["dynamicData"] = new JObject { ["inventories"] = Replies.Inventories(context.User), ["items"] = Replies.Items(context.User) }
            };
        }
    }
}
