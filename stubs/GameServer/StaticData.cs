// Game server stand-in: the static data bundle it shares with the client (Resources/Bundles/gamedata.json), its name and its MD5 (the crc of the login reply).
using System.IO;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class StaticData
    {
        public const string BundleName = "gamedata";

        public readonly string Text;
        public readonly string Crc;
        // the "gameData" object: the sections the client's static model reads
        public readonly JObject GameData;

        public StaticData(string bundlesPath)
        {
            Text = File.ReadAllText(Path.Combine(bundlesPath, BundleName + ".json"));
            Crc = Server.Md5(Text);
            GameData = (JObject)JObject.Parse(Text)["gameData"];
        }

        // a section of gameData ("quests", "resources", …); empty when the bundle has none
        public JObject Section(string name)
        {
            return GameData[name] as JObject ?? new JObject();
        }
    }
}
