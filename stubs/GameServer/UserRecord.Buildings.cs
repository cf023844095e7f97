// Game server stand-in: the BuildingService's part of a user: the buildings the user created (the city builder's).
using System.Collections.Generic;

namespace GameServer
{
    public partial class UserRecord
    {
        public Dictionary<string, BuildingRecord> buildings = new Dictionary<string, BuildingRecord>();

        public class BuildingRecord
        {
            public string templateId;
            public int createTime;
            public int boostStartTime;
        }
    }
}
