/*
 * Declares a popup type that adds nothing to MarketPopup, so it can be shown and looked up as its
 * own type.
 */
using Zaltanix.IdleMarket.Utils.Popups;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class WaitingServerResponsePopup : MarketPopup
    {
    }
}
