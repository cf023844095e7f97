/*
 * Offers a booster that the player accepts by watching a video. SetBoosterType must be called
 * before showing: it reads the booster's static data, rolls the reward amount once, clears the
 * watched flag and fills the texts for Bus, Shops or Checkouts. The watch button passes the type
 * and the rolled amount to the boosters system and hides the popup. Closing without watching
 * dismisses the booster instead.
 */
using System;
using Zaltanix.IdleMarket.Boosters;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Utils;
using Zaltanix.IdleMarket.Utils.Popups;
using TMPro;
using UnityEngine;
using Zenject;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.ui;

namespace Zaltanix.IdleMarket.UI.Popups
{
    public class WatchVideoForBoosterPopup : MarketPopup
    {
        [Inject] protected UISystem UISystem { get; private set; }
        [Inject] protected Boosters.BoostersSystem BoostersSystem { get; private set; }
        [Inject] protected MarketGameStaticModel StaticModel { get; private set; }

        /// <summary>
        /// Set only by SetBoosterType. The watch and close handlers rely on it to name the booster
        /// they act on.
        /// </summary>
        protected Boosters.BoosterType BoosterType { get; private set; }

        [Sirenix.OdinInspector.TabGroup("Buttons")]
        [SerializeField] private MarketButton WatchVideoButton = null;

        [Sirenix.OdinInspector.TabGroup("Labels")]
        [SerializeField] private TextLocalize TitleLabel = null;
        [Sirenix.OdinInspector.TabGroup("Labels")]
        [SerializeField] private TextLocalize DescriptionLabel = null;
        [Sirenix.OdinInspector.TabGroup("Labels")]
        [SerializeField] private TextMeshProUGUI BonusDescriptionLabel = null;

        /// <summary>
        /// Rolled once per SetBoosterType call, so the amount shown in the bus text is the same
        /// amount later sent to WatchVideoForBooster.
        /// </summary>
        private int _rewardAmount;
        private bool _hasWatchedVideo;

        public void SetBoosterType(Boosters.BoosterType boosterType)
        {
            // The static lookup key is the enum name in upper case; Bus, for example, becomes
            // "BUS".
            var booster = StaticModel.GetBooster(boosterType.ToString().ToUpper());

            BoosterType = boosterType;
            _rewardAmount = BoostersSystem.CalculateRandomRewardAmount(boosterType);
            _hasWatchedVideo = false;

            var titleKey = string.Empty;
            var descriptionKey = string.Empty;
            var boostedIconName = string.Empty;
            var bonusDescription = string.Empty;

            // Any other booster type leaves the keys and the bonus text empty.
            switch (boosterType)
            {
                case Boosters.BoosterType.Bus:
                    titleKey = "BUS_BOOSTER_TITLE";
                    descriptionKey = "BUS_BOOSTER_DESCRIPTION";
                    // "N0" formats the amount with no decimals and with group separators from the
                    // current culture; 1500 shows as "1,500" under en-US.
                    bonusDescription = string.Format(Language.Get("BUS_BOOSTER_BONUS_DESCRIPTION", "UI"), _rewardAmount.ToString("N0"));
                    break;

                case Boosters.BoosterType.Shops:
                    titleKey = "SHOPS_BOOSTER_TITLE";
                    descriptionKey = "SHOPS_BOOSTER_DESCRIPTION";
                    // Shops and Checkouts describe their bonus with the booster's min_value shown
                    // as a readable duration, not with the rolled amount.
                    bonusDescription = string.Format(Language.Get("SHOPS_BOOSTER_BONUS_DESCRIPTION", "UI"), booster.min_value.ToLongReadableTime(-1, days: TIME_UNIT.trim));
                    break;

                case Boosters.BoosterType.Checkouts:
                    titleKey = "CHECKOUTS_BOOSTER_TITLE";
                    descriptionKey = "CHECKOUTS_BOOSTER_DESCRIPTION";
                    bonusDescription = string.Format(Language.Get("CHECKOUTS_BOOSTER_BONUS_DESCRIPTION", "UI"), booster.min_value.ToLongReadableTime(-1, days: TIME_UNIT.trim));
                    break;
            }

            TitleLabel.key = titleKey;
            DescriptionLabel.key = descriptionKey;
            BonusDescriptionLabel.text = bonusDescription;

            TitleLabel.Localize();
            DescriptionLabel.Localize();
        }

        protected override void SubscribeToEventsInternal()
        {
            WatchVideoButton.onClick.AddListener(OnWatchVideoButtonClicked);
        }

        protected override void UnSubscribeToEventsInternal()
        {
            WatchVideoButton.onClick.RemoveListener(OnWatchVideoButtonClicked);
        }

        /// <summary>
        /// Dismissal happens only if the watch button was never pressed after the last
        /// SetBoosterType.
        /// </summary>
        protected override void OnCloseButtonClickedInternal()
        {
            if (!_hasWatchedVideo)
            {
                BoostersSystem.DismissBooster(BoosterType);
            }
        }

        /// <summary>
        /// The flag is raised before the popup hides, so the close handler does not dismiss a
        /// booster the player has just accepted.
        /// </summary>
        private void OnWatchVideoButtonClicked()
        {
            _hasWatchedVideo = true;

            BoostersSystem.WatchVideoForBooster(BoosterType, _rewardAmount);

            UISystem.Popups.HideCurrentPopup();
        }
    }
}
