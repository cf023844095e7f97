namespace Zaltanix.IdleMarket.Tutorial
{
    /// <summary>
    /// Tutorials in the order they are played: a tutorial after Basic starts only when those
    /// between Basic and itself are completed. The names are the PlayerPrefs keys and the server
    /// progress ids.
    /// </summary>
    public enum ETutorial
    {
        None,
        Basic,
        UpgradeShop,
        UpgradeParking,
        UpgradeCheckout,
        MoneyVans,
        BuildBackery,
        Evolution
    }
}
