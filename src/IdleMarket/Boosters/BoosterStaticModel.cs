namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// Static data of one booster. Delays and show time are seconds. For the bus the values are
    /// the customers it brings; for shops and checkouts min_value is the boost duration in seconds.
    /// </summary>
    public class BoosterStaticModel
    {
        public float min_delay;
        public float max_delay;
        public float show_time;
        public int min_value;
        public int max_value;
    }
}
