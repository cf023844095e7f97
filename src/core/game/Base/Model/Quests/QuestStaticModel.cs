namespace Zaltanix.Core.Game.Base.Model.Quests
{
    /// <summary>
    /// A quest: for each goal, the statistic it watches (parameter), the value to reach and whether
    /// that value counts from zero or from the quest's start; and its rewards.
    /// </summary>
    public class QuestStaticModel
    {
        public string id;
        public string description;
        public string[] parameter = new string[0];
        public double[] target_value = new double[0];
        public string[] goal_context = new string[0];
        public string[] reward_resource = new string[0];
        public int[] reward_amount = new int[0];
    }
}
