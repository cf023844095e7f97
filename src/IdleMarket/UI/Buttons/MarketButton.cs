using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Buttons
{
    /// <summary>
    /// Button of the market screens. Menus and popups listen to its onClick and turn it on and off
    /// through interactable.
    /// </summary>
    public class MarketButton : Button
    {
    }
}
