namespace Zaltanix.IdleMarket.Boosters
{
    /// <summary>
    /// The upper-case name is the key of the booster in the static data: Bus reads "BUS".
    /// </summary>
    public enum BoosterType
    {
        Bus,
        Shops,
        Checkouts
    }
}
