// Game server stand-in: the Friends service: invitations (a message in the invited user's inbox), accepting or cancelling them, removing friends and sending them gifts (server.friend_gift).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class FriendsCommands
    {
        public const string InvitationMessage = "FRIEND_INVITATION";
        public const string GiftMessage = "FRIEND_GIFT";

        [Command("Friends/Invite")]
        private static JObject Invite(CommandContext context)
        {
            UserRecord invited = Other(context, context.String("nick"));
            if (invited.friends.Contains(context.User.id_user))
            {
                throw new CommandError(ErrorCode.FriendsUserAlreadyFriend);
            }
            if (invited.friend_requests.Contains(context.User.id_user))
            {
                throw new CommandError(ErrorCode.FriendsUserAlreadyPending);
            }
            invited.friend_requests.Add(context.User.id_user);
            InBoxCommands.Send(invited, context.User, InvitationMessage, null, 0, context.Now);
            return new JObject();
        }

        // the user accepts the invitation of nick: both become friends and the invitation leaves the inbox
        [Command("Friends/Accept")]
        private static JObject Accept(CommandContext context)
        {
            UserRecord inviter = Answer(context);
            context.User.friends.Add(inviter.id_user);
            inviter.friends.Add(context.User.id_user);
            return FriendsReply(context);
        }

        [Command("Friends/Cancel")]
        private static JObject Cancel(CommandContext context)
        {
            Answer(context);
            return FriendsReply(context);
        }

        [Command("Friends/Delete")]
        private static JObject Delete(CommandContext context)
        {
            JArray nicks = context.Parameters["nicks"] as JArray;
            if (nicks == null)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            foreach (JToken nick in nicks)
            {
                UserRecord friend = Friend(context, (string)nick);
                context.User.friends.Remove(friend.id_user);
                friend.friends.Remove(context.User.id_user);
            }
            return FriendsReply(context);
        }

        [Command("Friends/Refresh")]
        private static JObject Refresh(CommandContext context)
        {
            return FriendsReply(context);
        }

        [Command("Friends/SendGift")]
        private static JObject SendGift(CommandContext context)
        {
            UserRecord friend = Friend(context, context.String("nick"));
            JToken gift = Replies.ServerConfig("friend_gift");
            InBoxCommands.Send(friend, context.User, GiftMessage, (string)gift?["resource"] ?? "gems", (int?)gift?["amount"] ?? 1, context.Now);
            return new JObject();
        }

        // another user, by nick
        private static UserRecord Other(CommandContext context, string nick)
        {
            UserRecord other = Server.Users.All.FirstOrDefault(user => user.nick == nick);
            if (other == null || other == context.User)
            {
                throw new CommandError(ErrorCode.FriendsInvalidUser);
            }
            return other;
        }

        private static UserRecord Friend(CommandContext context, string nick)
        {
            UserRecord friend = Other(context, nick);
            if (!context.User.friends.Contains(friend.id_user))
            {
                throw new CommandError(ErrorCode.FriendsNotFriends);
            }
            return friend;
        }

        // the pending invitation of nick, answered: it leaves the requests and the inbox
        private static UserRecord Answer(CommandContext context)
        {
            UserRecord inviter = Other(context, context.String("nick"));
            if (!context.User.friend_requests.Remove(inviter.id_user))
            {
                throw new CommandError(ErrorCode.FriendsUserNotPending);
            }
            foreach (UserRecord.InboxMessage message in context.User.inbox.Values
                .Where(message => message.type == InvitationMessage && message.sender == inviter.id_user).ToList())
            {
                context.User.inbox.Remove(message.id);
            }
            return inviter;
        }

        private static JObject FriendsReply(CommandContext context)
        {
            return new JObject
            {
                ["dynamicData"] = new JObject
                {
                    ["friends"] = Replies.Friends(context.User),
                    ["inbox"] = Replies.Inbox(context.User, context.Now)
                }
            };
        }
    }
}
