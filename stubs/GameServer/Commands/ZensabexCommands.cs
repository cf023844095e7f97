// Game server stand-in: the Zensabex service: counts the impressions, clicks and installs of each cross-promotion campaign per user.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class ZensabexCommands
    {
        [Command("Zensabex/RegisterImpression")]
        private static JObject RegisterImpression(CommandContext context)
        {
            return Count(context.User.zensabex_impressions, context);
        }

        [Command("Zensabex/RegisterClick")]
        private static JObject RegisterClick(CommandContext context)
        {
            return Count(context.User.zensabex_clicks, context);
        }

        [Command("Zensabex/RegisterClickInstall")]
        private static JObject RegisterClickInstall(CommandContext context)
        {
            return Count(context.User.zensabex_installs, context);
        }

        private static JObject Count(Dictionary<string, int> counts, CommandContext context)
        {
            string campaign = context.String("campaignId");
            int count;
            counts.TryGetValue(campaign, out count);
            counts[campaign] = count + 1;
            return null;
        }
    }
}
