// Game server stand-in: what the server keeps for a user's idle-market services (premium research levels, the time of the last video prize).
using System.Collections.Generic;

namespace GameServer
{
    public partial class UserRecord
    {
        public Dictionary<string, int> premium_researches = new Dictionary<string, int>();
        public long video_reward_time;
    }
}
