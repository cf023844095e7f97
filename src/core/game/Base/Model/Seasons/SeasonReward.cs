/*
 * A plain settable implementation of ISeasonReward, its values filled by whoever builds it.
 */
namespace Zaltanix.Core.Game.Base.Model.Seasons
{
    public class SeasonReward : ISeasonReward
    {
        public string Id { get; set; }
        public int MinElo { get; set; }
        public int MaxElo { get; set; }
        public int Position { get; set; }
        public float Percentage { get; set; }
    }
}
