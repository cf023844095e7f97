/*
 * Maps a game-side achievement name to the identifier string used for it on the Android platform.
 * It is one of the two lookups the installer can bind to IAchievementsContainer.
 */
using Zaltanix.Frameworks.Achievements.Model;

namespace zaltanix.game.Achievements
{
    public class AndroidAchievementsContainer : IAchievementsContainer
    {
        public string GetAchivementNativeId(string name)
        {
            // The string switch matches ordinally and is case-sensitive, so "evolution_1" falls
            // through to default. A null name matches no case and also reaches default.
            switch(name)
            {
                // The nine EVOLUTION_n entries follow one numbering, so adding a tenth stage needs
                // a new case here, or its lookup returns empty.
                case "EVOLUTION_1":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_1>";
                case "EVOLUTION_2":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_2>";
                case "EVOLUTION_3":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_3>";
                case "EVOLUTION_4":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_4>";
                case "EVOLUTION_5":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_5>";
                case "EVOLUTION_6":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_6>";
                case "EVOLUTION_7":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_7>";
                case "EVOLUTION_8":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_8>";
                case "EVOLUTION_9":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_EVOLUTION_9>";

                // The remaining names are standalone achievements, each mapped one-to-one to its
                // own native id.
                case "BAKERY":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_BAKERY>";
                case "MEAT":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_MEAT>";
                case "CARS":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_CARS>";
                case "CLOTHING":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_CLOTHING>";
                case "ELECTRONICS":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_ELECTRONICS>";
                case "JEWEL":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_JEWEL>";
                case "FRAGANCE":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_FRAGANCE>";
                case "FISH":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_FISH>";
                case "SMARTPHONE":
                    return "<GOOGLE_PLAY_ACHIEVEMENT_ID_SMARTPHONE>";
                // Unknown names give an empty string rather than an exception, so callers must
                // treat empty as "no native achievement".
                default:
                    return string.Empty;
            }
        }
    }
}
