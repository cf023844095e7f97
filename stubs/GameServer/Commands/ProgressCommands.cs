// Game server stand-in: the Progress service: the level the user reached in each chapter (tutorials).
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class ProgressCommands
    {
        [Command("Progress/Set")]
        private static JObject Set(CommandContext context)
        {
            string chapter = context.String("chapter");
            context.User.progress[chapter] = context.Int("current_level");
            return new JObject
            {
                ["dynamicData"] = new JObject { ["progress"] = new JObject { [chapter] = Replies.Progress(context.User, chapter) } }
            };
        }
    }
}
