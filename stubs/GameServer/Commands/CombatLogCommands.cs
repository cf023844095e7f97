// Game server stand-in: the CombatLog service: a refresh of a known user's combat log; this game has no fights, so the log it keeps holds no entries.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class CombatLogCommands
    {
        [Command("CombatLog/RefreshData", NeedsSession = false)]
        private static JObject RefreshData(CommandContext context)
        {
            if (Server.Users.Find(context.String("id_user")) == null)
            {
                throw new CommandError(ErrorCode.UnableToLoadUser);
            }
            context.Int("time");
            return null;
        }
    }
}
