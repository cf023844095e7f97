// Game server stand-in: the GameData service: the static data, for a client that could not get the bundle.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class GameDataCommands
    {
        [Command("GameData/Refresh")]
        private static JObject Refresh(CommandContext context)
        {
            return new JObject { ["gameData"] = Server.Data.GameData.DeepClone() };
        }
    }
}
