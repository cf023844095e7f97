namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A group of quests, in the order they are played.
    /// </summary>
    public class QuestGroupStaticModel
    {
        public string id;
        public string[] quests = new string[0];
    }
}
