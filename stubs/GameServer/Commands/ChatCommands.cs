// Game server stand-in: the ChatService: the messages published to a channel are kept with their sender, and a channel's last ones are its history.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class ChatCommands
    {
        private const int MaxMessagesPerUser = 100;

        [Command("ChatService/AddMessage")]
        private static JObject AddMessage(CommandContext context)
        {
            context.User.chat_messages.Add(new UserRecord.ChatLine
            {
                channel = context.String("channel"),
                message = context.String("message"),
                time = context.Now
            });
            if (context.User.chat_messages.Count > MaxMessagesPerUser)
            {
                context.User.chat_messages.RemoveAt(0);
            }
            return new JObject();
        }

        [Command("ChatService/GetHistory")]
        private static JObject GetHistory(CommandContext context)
        {
            return new JObject { ["chat_history"] = Replies.ChatHistory(context.String("channel")) };
        }
    }
}
