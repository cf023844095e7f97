namespace Zaltanix.Core.Game.Base.Model.Statistics
{
    /// <summary>
    /// A statistic of the user, counted as a number, with a text for display.
    /// </summary>
    public class StatisticsDynamicModel
    {
        public string id;
        public int int_value;
        public string string_value;
    }
}
