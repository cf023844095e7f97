/*
 * A popup with no behaviour beyond its base, except a flag stored in PlayerPrefs that records
 * whether it has been shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

using zaltanix.corebase.user;
using zaltanix.ui;
using Zaltanix.IdleMarket.UI.Buttons;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class QuantitiesPopup : MarketPopup
    {
        public bool HasBeenShownBefore
        {
            get => PlayerPrefs.GetInt("QUANTITIES_POPUP_SHOWN") == 1;
            // Any assigned value stores 1, so from then on the getter returns true.
            set => PlayerPrefs.SetInt("QUANTITIES_POPUP_SHOWN", 1);
        }
    }
}
