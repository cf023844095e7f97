// Game server stand-in: the Save service: the user's saved games by name.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class SaveCommands
    {
        [Command("Save/SaveData")]
        private static JObject SaveData(CommandContext context)
        {
            int dataTime = context.Int("data_time");
            context.User.saves[context.String("data_name")] = new UserRecord.SaveRecord { data_time = dataTime, body = context.String("body") };
            context.User.data_save_time = dataTime;
            return null;
        }

        // fails with ErrorDownloadingGameData when the user has no save of that name
        [Command("Save/LoadData")]
        private static JObject LoadData(CommandContext context)
        {
            UserRecord.SaveRecord save;
            if (!context.User.saves.TryGetValue(context.String("data_name"), out save))
            {
                throw new CommandError(ErrorCode.ErrorDownloadingGameData);
            }
            return new JObject { ["body"] = save.body };
        }
    }
}
