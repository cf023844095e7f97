namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    /// <summary>
    /// A reward of a season, for the users whose ranking score lies in [MinElo, MaxElo) (no upper
    /// bound when MaxElo is 0), or who end up to Position, or in the top Percentage of a ranking.
    /// </summary>
    public interface ISeasonReward
    {
        string Id { get; }
        int MinElo { get; }
        int MaxElo { get; }
        int Position { get; }
        float Percentage { get; }
    }
}
