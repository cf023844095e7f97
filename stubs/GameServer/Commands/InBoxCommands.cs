// Game server stand-in: the InBox service: the user's messages (friend invitations, gifts); claiming a gift gives its resource and removes it.
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class InBoxCommands
    {
        [Command("InBox/Refresh")]
        private static JObject Refresh(CommandContext context)
        {
            return InboxReply(context, null);
        }

        [Command("InBox/Claim")]
        private static JObject Claim(CommandContext context)
        {
            UserRecord.InboxMessage message = Find(context);
            if (string.IsNullOrEmpty(message.resource))
            {
                throw new CommandError(ErrorCode.InBoxMessageHasNoRewards);
            }
            context.User.inbox.Remove(message.id);
            JObject prize = Replies.Give(context.User, new JObject { ["resource"] = message.resource, ["amount"] = message.amount });
            return InboxReply(context, new JArray(prize));
        }

        [Command("InBox/Delete")]
        private static JObject Delete(CommandContext context)
        {
            context.User.inbox.Remove(Find(context).id);
            return InboxReply(context, null);
        }

        // a message that has expired is no longer there
        private static UserRecord.InboxMessage Find(CommandContext context)
        {
            Replies.Inbox(context.User, context.Now);
            UserRecord.InboxMessage message;
            if (!context.User.inbox.TryGetValue(context.String("message_id"), out message))
            {
                throw new CommandError(ErrorCode.InBoxMessageNotFound);
            }
            return message;
        }

        private static JObject InboxReply(CommandContext context, JArray prizes)
        {
            JObject reply = new JObject
            {
                ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) },
                ["dynamicData"] = new JObject { ["inbox"] = Replies.Inbox(context.User, context.Now) }
            };
            if (prizes != null)
            {
                reply["prizes"] = prizes;
            }
            return reply;
        }

        // a message to the user, for the days of server.inbox_message_days
        public static void Send(UserRecord user, UserRecord sender, string type, string resource, int amount, long now)
        {
            int days = (int?)Replies.ServerConfig("inbox_message_days") ?? 7;
            string id = Replies.NewId();
            user.inbox[id] = new UserRecord.InboxMessage
            {
                id = id,
                type = type,
                sender = sender.id_user,
                sender_nick = sender.nick,
                resource = resource,
                amount = amount,
                expiration = now + days * 86400L
            };
        }
    }
}
