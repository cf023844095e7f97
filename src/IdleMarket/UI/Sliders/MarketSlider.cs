using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Sliders
{
    /// <summary>
    /// Progress bar of the market screens; displayers set its value between 0 and 1.
    /// </summary>
    public class MarketSlider : Slider
    {
    }
}
