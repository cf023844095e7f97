namespace Zaltanix.Frameworks.Statistics
{
    /// <summary>
    /// The user's statistics by id: a count that grows, and a text.
    /// </summary>
    public interface IStatisticsProvider
    {
        void AddProgress(string statisticId, int amount);
        int GetProgressValue(string statisticId, int defaultvalue = 0);
        string GetProgressValueAsString(string statisticId, string defaultvalue = "none");
        string GetProgressMessage(string statisticId, string defaultvalue = "none");
    }
}
