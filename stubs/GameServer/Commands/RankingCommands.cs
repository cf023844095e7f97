// Game server stand-in: the Ranking service: a ranking is named after a resource and orders every user by their amount of it (ties by id); it holds for server.ranking_seconds.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class RankingCommands
    {
        [Command("Ranking/Refresh")]
        private static JObject Refresh(CommandContext context)
        {
            string rankingId = context.String("ranking_id");
            if (Server.Data.Section("resources")[rankingId] == null)
            {
                throw new CommandError(ErrorCode.BadParameters);
            }
            List<UserRecord> users = Server.Users.All.OrderByDescending(user => Score(user, rankingId)).ThenBy(user => user.id_user).ToList();
            JArray ranking = new JArray();
            foreach (UserRecord user in users)
            {
                ranking.Add(new JObject { ["id_user"] = user.id_user, ["nick"] = user.nick, ["ranking_score"] = Score(user, rankingId) });
            }
            int seconds = (int?)Replies.ServerConfig("ranking_seconds") ?? 3600;
            return new JObject
            {
                ["rankingData"] = new JObject
                {
                    ["rankings"] = new JObject
                    {
                        [rankingId] = new JObject
                        {
                            ["ranking"] = ranking,
                            ["position"] = users.IndexOf(context.User),
                            ["expiration"] = context.Now + seconds
                        }
                    }
                }
            };
        }

        private static int Score(UserRecord user, string rankingId)
        {
            int score;
            user.resources.TryGetValue(rankingId, out score);
            return score;
        }
    }
}
