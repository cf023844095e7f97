// Game server stand-in: the idle market's own services: premium research levels bought with the premium resource, booster offers spent after their video, video prizes and multiplied offline earnings, session refresh and in-app claims.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class MarketCommands
    {
        // buys the next level of a premium research with the premium resource; in-app researches are bought with Buy/InApp
        [Command("Premium/LevelUp")]
        private static JObject LevelUpPremium(CommandContext context)
        {
            string id = context.String("template_id");
            JObject research = Server.Data.Section("premiumResearches")[id] as JObject;
            if (research == null || (bool?)research["is_in_app"] == true)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }

            int level;
            context.User.premium_researches.TryGetValue(id, out level);
            if (level >= (int)research["max_level"])
            {
                throw new CommandError(ErrorCode.BadParameters);
            }

            string resource = PremiumResource();
            int price = (int)(double)research["prices"][0][level];
            int owned;
            context.User.resources.TryGetValue(resource, out owned);
            if (owned < price)
            {
                throw new CommandError(ErrorCode.InGameInsufficientResources);
            }

            context.User.resources[resource] = owned - price;
            context.User.premium_researches[id] = level + 1;
            return new JObject
            {
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) },
                ["dynamicData"] = new JObject { ["premiumResearches"] = PremiumResearches(context.User) }
            };
        }

        // spends a booster offer after its video: the amount granted is the one asked, kept inside the booster's values
        [Command("Boosters/Consume")]
        private static JObject ConsumeBoost(CommandContext context)
        {
            JObject booster = Server.Data.Section("boosters")[context.String("boost_id")] as JObject;
            if (booster == null)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            int min = (int)booster["min_value"];
            int max = Math.Max(min, (int)booster["max_value"]);
            return new JObject { ["amount"] = Math.Min(Math.Max(context.Int("amount"), min), max) };
        }

        // the prize of a watched video: the wait for the next one counts from now
        [Command("Video/ClaimPrize")]
        private static JObject ClaimVideoPrize(CommandContext context)
        {
            context.User.video_reward_time = context.Now;
            return new JObject { ["player"] = new JObject { ["video_reward_time"] = context.User.video_reward_time } };
        }

        // the offline earnings multiplied after a video
        [Command("Video/MultiplyEarnings")]
        private static JObject MultiplyEarnings(CommandContext context)
        {
            double earnings;
            if (!double.TryParse(context.String("earnings"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out earnings) || earnings < 0)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            double multiplier = (double?)Server.Data.Section("config")["config"]?["earnings_video_multiplier"] ?? 1d;
            return new JObject { ["multipliedEarnings"] = earnings * multiplier };
        }

        // a new session for a user that comes back; the old one ends
        [Command("User/RefreshSession")]
        private static JObject RefreshSession(CommandContext context)
        {
            Server.Users.OpenSession(context.User);
            return new JObject { ["session"] = context.User.session, ["time_reference"] = context.Now };
        }

        // the rewards of checked in-app purchases not yet given: the store stand-in never pays, so there are none
        [Command("Buy/ClaimInApp")]
        private static JObject ClaimInApp(CommandContext context)
        {
            throw new CommandError(ErrorCode.InAppNotFound);
        }

        // the user's premium research levels as the dynamic data holds them
        public static JObject PremiumResearches(UserRecord user)
        {
            JObject researches = new JObject();
            foreach (KeyValuePair<string, int> research in user.premium_researches)
            {
                researches[research.Key] = new JObject { ["templateId"] = research.Key, ["level"] = research.Value };
            }
            return researches;
        }

        private static string PremiumResource()
        {
            foreach (JProperty resource in Server.Data.Section("resources").Properties())
            {
                if ((bool?)resource.Value["premium"] == true)
                {
                    return resource.Name;
                }
            }
            throw new CommandError(ErrorCode.UserResourcePremiumNotFound);
        }
    }
}
