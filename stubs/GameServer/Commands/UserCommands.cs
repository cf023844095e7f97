// Game server stand-in: the User service: register, login, social links, push token and the VIP drone prize.
using System;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class UserCommands
    {
        private static readonly Random Random = new Random();

        // a new user with the starting resources of the static data (resources.<id>.initial_amount), and its first session
        [Command("User/Register", NeedsSession = false)]
        private static JObject Register(CommandContext context)
        {
            UserRecord user = Server.Users.Create();
            user.first_session = context.Now;
            user.last_login = context.Now;
            foreach (JProperty resource in Server.Data.Section("resources").Properties())
            {
                user.resources[resource.Name] = (int)(resource.Value["initial_amount"] ?? 0);
            }
            UpdateDevice(user, context);
            Server.Users.OpenSession(user);
            return Replies.Login(user, context.Now);
        }

        // the user this device registered; a new session ends the one before
        [Command("User/Login", NeedsSession = false)]
        private static JObject Login(CommandContext context)
        {
            UserRecord user = Server.Users.Find(context.OptionalString("id_user"));
            if (user == null)
            {
                throw new CommandError(ErrorCode.UnableToLoadUser);
            }
            bool firstSessionOfDay = context.Now / 86400 != user.last_login / 86400;
            user.last_login = context.Now;
            UpdateDevice(user, context);
            Server.Users.OpenSession(user);
            JObject reply = Replies.Login(user, context.Now);
            reply["player"]["isfirstSessionOfDay"] = firstSessionOfDay;
            return reply;
        }

        private static void UpdateDevice(UserRecord user, CommandContext context)
        {
            user.device = context.OptionalString("device") ?? user.device;
            user.lang = context.OptionalString("lang") ?? user.lang;
            user.country = context.OptionalString("country") ?? user.country;
        }

        // fails with SocialNetworkLinkDoesNotExist when no account is linked to that social id
        [Command("User/CheckLink")]
        private static JObject CheckLink(CommandContext context)
        {
            if (Server.Users.FindBySocialId(context.String("id")) == null)
            {
                throw new CommandError(ErrorCode.SocialNetworkLinkDoesNotExist);
            }
            return new JObject { ["player"] = new JObject { ["social_network_data"] = Replies.Player(context.User)["social_network_data"] } };
        }

        // links the social id to the user; an id linked to another account moves only with forceOverride
        [Command("User/UpdateLink")]
        private static JObject UpdateLink(CommandContext context)
        {
            string socialId = context.String("id");
            string socialNetwork = context.String("socialNetwork");
            UserRecord owner = Server.Users.FindBySocialId(socialId);
            if (owner != null && owner != context.User)
            {
                if (!(bool)(context.Parameters["forceOverride"] ?? false))
                {
                    throw new CommandError(ErrorCode.SocialNetworkLinkAlreadyExists);
                }
                owner.social_network_data.Remove(socialNetwork);
            }
            context.User.social_network_data[socialNetwork] = new UserRecord.SocialLink
            {
                id = socialId,
                social_network = socialNetwork,
                real_name = context.OptionalString("realName"),
                email = context.OptionalString("email"),
                extra = context.OptionalString("extra")
            };
            return new JObject { ["player"] = new JObject { ["social_network_data"] = Replies.Player(context.User)["social_network_data"] } };
        }

        [Command("User/UpdateToken")]
        private static JObject UpdateToken(CommandContext context)
        {
            context.User.push_token = context.String("token");
            context.User.lang = context.OptionalString("language") ?? context.User.lang;
            return null;
        }

        // a VIP drone was shot down: draws its gems prize (bonusCars.VIP min_gems..max_gems), kept until claimed
        [Command("User/DroneKill")]
        private static JObject DroneKill(CommandContext context)
        {
            JObject vip = Server.Data.Section("bonusCars")["VIP"] as JObject ?? new JObject();
            int min = (int)(vip["min_gems"] ?? 0);
            int max = (int)(vip["max_gems"] ?? min);
            context.User.pending_drone_gems = Random.Next(min, max + 1);
            return new JObject { ["prizeGems"] = context.User.pending_drone_gems };
        }

        // adds the drawn drone prize to the user's gems
        [Command("User/DroneClaim")]
        private static JObject DroneClaim(CommandContext context)
        {
            int gems;
            context.User.resources.TryGetValue("gems", out gems);
            context.User.resources["gems"] = gems + context.User.pending_drone_gems;
            context.User.pending_drone_gems = 0;
            return new JObject { ["player"] = new JObject { ["resources"] = Replies.Resources(context.User) } };
        }
    }
}
