namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A quest of the user: the progress of each goal (0 to 1, and as text) and whether it is
    /// completed and claimed.
    /// </summary>
    public class QuestDynamicModel
    {
        public string id;
        public string template_id;
        public float[] progress = new float[0];
        public string[] visual_progress = new string[0];
        public bool completed;
        public bool claimed;
    }
}
