/*
 * Data for one advertised game. Among its other checks, ZensabexSystem shows the game only when
 * show is set and game_id is not in the user's installed apps, and it uses a video when one is
 * present.
 */
namespace Zaltanix.Zensabex
{
    public class ZensabexGameDynamicModel
    {
        public bool show;
        public int game_id;
        public int reward;
        public string image;
        public string store_ios;
        public string store_android;
        public string video;

        public string game_name;

        public bool HasVideo()
        {
            return !string.IsNullOrEmpty(video);
        }
    }
}
