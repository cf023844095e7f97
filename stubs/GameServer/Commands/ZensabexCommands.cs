// Game server stand-in: the Zensabex service: takes the impressions and clicks of the cross-promotion campaigns (nothing the client reads counts them).
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class ZensabexCommands
    {
        [Command("Zensabex/RegisterImpression")]
        private static JObject RegisterImpression(CommandContext context)
        {
            return null;
        }

        [Command("Zensabex/RegisterClick")]
        private static JObject RegisterClick(CommandContext context)
        {
            return null;
        }
    }
}
