namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    /// <summary>
    /// How long a season lasts: it starts again each day (UTC), each week (from Monday) or each month.
    /// </summary>
    public enum ESeasonPeriod
    {
        DAILY,
        WEEKLY,
        MONTHLY
    }
}
