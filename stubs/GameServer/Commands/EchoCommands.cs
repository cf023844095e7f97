// Game server stand-in: the Test service's echo, which the client's debug menu sends to check the way to the server: it answers the text it got.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class EchoCommands
    {
        [Command("Test/Echo", NeedsSession = false)]
        private static JObject Echo(CommandContext context)
        {
            return new JObject { ["echo"] = context.String("voice") };
        }
    }
}
